/// <summary>
/// Pairs a number with a count; value is their ratio, e.g. 3 of 4 gives 0.75, and 0 when count is
/// 0.
/// </summary>
public struct PartCountInfo
{
    public int number;
    public int count;
    public bool show;

    public PartCountInfo(int number, int count, bool show)
    {
        this.number = number;
        this.count = count;
        this.show = show;
    }

    public float value => count == 0 ? 0 : number * 1f / count;
}
