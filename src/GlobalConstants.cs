/*
 * Fixed layer indices shared across the game, plus a mask built from two named colorizable layers.
 */
using UnityEngine;

public class GlobalConstants
{
    public static int CoinLayer
    {
        get => 20;
    }

    public static int AimLayer
    {
        get => 12;
    }

    public static int LevelPartLayer
    {
        get => 14;
    }

    public static int PredictionLayer
    {
        get => 16;
    }

    public static int WallLayer
    {
        get => 26;
    }

    private static string [] _colorizableLayers =  new string[] { "ObjectForColoring", "ColorizedObject" };
    /// <summary>
    /// Computed through LayerMask.GetMask on every read rather than cached.
    /// </summary>
    public static int ColorizableMask
    {
        get
        {
            return LayerMask.GetMask(_colorizableLayers);
        }
    }
}
