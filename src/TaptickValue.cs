/// <summary>
/// Haptic impacts that TapticBroker maps to the plugin.
/// </summary>
public enum TaptickValue
{
    ImpactLight,
    ImpactMedium,
    ImpactHeavy,
}
