/// <summary>
/// Which ad grants a continue.
/// </summary>
public enum RewardedType
{
    RewardedVideo,
    Interstitial,
}
