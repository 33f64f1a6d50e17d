/*
 * One entry in the level select list: it shows an index and the level set's name, and on click
 * starts that level through the phases manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelSelectButton : MonoBehaviour
{
    [SerializeField]
    private Button _button;
    [SerializeField]
    private Text _label;
    [SerializeField]
    private Text _descr;

    private LevelSet _set;
    private int _levelIndex;

    public void Init(int index, LevelSet set)
    {
        _label.text = index.ToString();
        _descr.text = set.name;
        _levelIndex = index;
        _set = set;
    }

    void OnClick()
    {
        // Passes the index as the first two arguments and the index plus one as the third; for
        // button 3 the arguments are 3, 3 and 4.
        SingletonMonobeh<PhasesManager>.Instance.StartSpecialLevel(_levelIndex, _levelIndex, _levelIndex + 1, true);
    }

    private void Awake()
    {
        _button.onClick.AddListener(OnClick);
    }
}
