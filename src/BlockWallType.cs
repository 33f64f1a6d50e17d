/// <summary>
/// Wall block sizes; the byte value indexes the prefabs in WallsData.
/// </summary>
public enum BlockWallType : byte
{
    Small,
    Medium,
    Big,
}
