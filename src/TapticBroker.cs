/*
 * Maps a TaptickValue to a light, medium or heavy TapticManager impact; any other value produces
 * no vibration.
 */
using TapticPlugin;
using UnityEngine;

public class TapticBroker
{
    public static  void Vibrate(TaptickValue value)
    {
        switch (value)
        {
            case TaptickValue.ImpactLight:
                TapticManager.Impact(ImpactFeedback.Light);
                break;
            case TaptickValue.ImpactMedium:
                TapticManager.Impact(ImpactFeedback.Medium);
                break;
            case TaptickValue.ImpactHeavy:
                TapticManager.Impact(ImpactFeedback.Heavy);
                break;
        }
    }
}
