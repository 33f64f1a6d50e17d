/// <summary>
/// What the player chose on the lose screen; sent by name.
/// </summary>
public enum OutOfPaintAction
{
    Replay,
    WatchAds,
    Coins,
}
