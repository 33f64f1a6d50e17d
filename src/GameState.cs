/// <summary>
/// Phases of the game flow that PhasesManager reports to its listeners.
/// </summary>
public enum GameState
{
    None,
    Undefined,
    PreLevel,
    MiniLevel,
    BetweenMiniLevels,
    LoseScreen,
    WinScreen,
    Colorized,
    BonusLevel,
}
