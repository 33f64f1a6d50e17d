/*
 * Shows the level view with GameManager's fully colorized state, the same view steps PhasesManager
 * performs when a level finishes.
 */
using UnityEngine;

public class ShowFullColorized : MonoBehaviour
{
    public void ShowFullyColorizedAfterWin()
    {
        var fullyColorized = SingletonMonobeh<GameManager>.Instance.GetFullyColorizedState();
        SingletonMonobeh<LevelViewManager>.Instance.SetLevelViewProgress(fullyColorized, true);
        SingletonMonobeh<LevelViewManager>.Instance.Show(false);
    }
}
