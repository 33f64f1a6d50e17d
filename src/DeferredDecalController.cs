/// <summary>
/// Static entry that registers decals with the shared holder.
/// </summary>
public static class DeferredDecalController
{
    public static void AddDecal(Decal decal)
    {
        DeferredDecalHolder.instance.AddDecal(decal);
    }

    public static void RemoveDecal(Decal decal)
    {
        DeferredDecalHolder.instance.RemoveDecal(decal);
    }
}
