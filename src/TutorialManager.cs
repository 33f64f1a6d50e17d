/*
 * Shows tutorial hints on tutorial levels. The component follows PhasesManager's game state and
 * enables itself only in the MiniLevel and BonusLevel states when the current level set is a
 * tutorial. SetState then chooses whether the hand or the trajectory object is visible. When
 * GameManager's DebugTrajectoryOn is set, the trajectory stays visible and the hand hidden, and
 * the other methods return early.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : SingletonMonobeh<TutorialManager> {

    [SerializeField]
    private RectTransform _hand;

    [SerializeField]
    private Transform _trajectory;

    void Awake() {
        if (SingletonMonobeh<GameManager>.Instance.DebugTrajectoryOn == true) {
            _trajectory.gameObject.SetActive(true);
            _hand.gameObject.SetActive(false);
        } else {
            SingletonMonobeh<PhasesManager>.Instance.OnStateUpdated += UpdateState;
            // Applies the current state at once, because state changes before this subscription
            // were not received.
            UpdateState(SingletonMonobeh<PhasesManager>.Instance.GameState);
        }
    }

    void SwitchOff() {
        if (SingletonMonobeh<GameManager>.Instance.DebugTrajectoryOn == true)
            return;
        
        // Turning off disables the component and hides both hint objects.
        if (enabled) {
            enabled = false;
            _hand.gameObject.SetActive(false);
            _trajectory.gameObject.SetActive(false);
        }
    }

    void SwitchOn() {
        if (SingletonMonobeh<GameManager>.Instance.DebugTrajectoryOn == true)
            return;
        
        // Turning on only re-enables the component; both hints stay hidden until SetState picks
        // one.
        if (!enabled) {
            enabled = true;
        }
    }

    private void UpdateState(GameState gameState)
    {
        // With no level set, or a non-tutorial level, hints are switched off whatever the state.
        if (SingletonMonobeh<GameManager>.Instance.CurrentLevelSet == null ||
            SingletonMonobeh<GameManager>.Instance.CurrentLevelSet.IsTutorial == false) {
            SwitchOff();
            return;
        }

        switch(gameState)
        {
            // None and Undefined leave the component as it is.
            case GameState.None:break;
            case GameState.Undefined:break;
            case GameState.PreLevel: 
                SwitchOff();
            break;
            case GameState.MiniLevel:
                SwitchOn();
            break;
            case GameState.BetweenMiniLevels:
                SwitchOff();
                break;
            case GameState.LoseScreen:
                SwitchOff();
                break;
            case GameState.WinScreen:
                SwitchOff();
                break;
            case GameState.Colorized:
                SwitchOff();
                break;
            case GameState.BonusLevel:
                SwitchOn();
                break;
        }
    }

    public void SetState(TutorialState state)
    {
        if (SingletonMonobeh<GameManager>.Instance.DebugTrajectoryOn == true)
            return;

        // A disabled component ignores SetState, so hints can appear only after a MiniLevel or
        // BonusLevel state.
        if (enabled == false)
            return;

        switch (state)
        {
            case TutorialState.Trajectory:
                _hand.gameObject.SetActive(false);
                _trajectory.gameObject.SetActive(true);
                break;
            case TutorialState.Hand:
                _hand.gameObject.SetActive(true);
                _trajectory.gameObject.SetActive(false);
                break;
        }        
        
    }
}
