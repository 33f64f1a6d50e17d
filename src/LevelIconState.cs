/// <summary>
/// Look of a part icon in the level progress row.
/// </summary>
public enum LevelIconState
{
    Off,
    On,
    Current,
}
