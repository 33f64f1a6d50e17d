/*
 * Fills the level select list with one button per entry in the phases manager's library each time
 * it is enabled. Extra buttons are instantiated under the parent only when there are too few
 * existing child buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour
{
    [SerializeField] private LevelSelectButton _levelSelectButtonToInstantiate;
    [SerializeField] private RectTransform _parent;
    private List<LevelSelectButton> _buttons = new List<LevelSelectButton>();
    private void Awake()
    {
    }
    private void OnEnable()
    {
        var lib = SingletonMonobeh<PhasesManager>.Instance.Lib;
        GetComponentsInChildren<LevelSelectButton>(_buttons);
        if(_buttons.Count < lib.Count)
        {
            var count = lib.Count - _buttons.Count;
            for (int i = 0; i < count; i++)
            {
                var button = Instantiate(_levelSelectButtonToInstantiate, _parent);
                _buttons.Add(button);
            }
        }
        // Buttons beyond the library count are not reinitialized; with 5 buttons and 3 levels,
        // buttons 3 and 4 keep their earlier contents.
        for (int i = 0; i < lib.Count; i++)
        {
            _buttons[i].Init(i, lib.GetLevel(i));
        }
    }
}
