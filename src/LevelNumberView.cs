/*
 * Shows the current level number from the phases manager each time the object is enabled, and lets
 * other code set the number directly.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelNumberView : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    void OnEnable()
    {
        // While progress is null the update is skipped and the previous text stays.
        if(SingletonMonobeh<PhasesManager>.Instance.Progress != null)
            SetLevel(SingletonMonobeh<PhasesManager>.Instance.Progress.CurrentLevelForView);
    }
    public void SetLevel(int level)
    {
        _text.text = level.ToString();
    }
}
