/// <summary>
/// Which tutorial hint is shown: the hand at rest or the trajectory while pulling.
/// </summary>
public enum TutorialState
{
    Hand,
    Trajectory,
}
