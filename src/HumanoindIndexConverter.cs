/*
 * Extension method that adds the player's absolute level from PhasesManager to a DevToDev custom
 * event.
 */
using UnityEngine;
using DevToDev;

public static class HumanoindIndexConverter
{
    public static void AddCommonParams (this CustomEventParams customEventParams)
    {
        int absoluteLevel = SingletonMonobeh<PhasesManager>.Instance.AbsoluteLevel ();
        customEventParams.AddParam ("absolute_level", absoluteLevel);
    }
}
