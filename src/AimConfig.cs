/// <summary>
/// Random scale and offsets for one bonus target.
/// </summary>
public struct AimConfig
{
    public float scale;
    public float paddingY;
    public float paddingZ;
}
