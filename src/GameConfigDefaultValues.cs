/*
 * Asset holding the built-in default GameConfig, an alternative color and flags about loading the
 * config over the network.
 */
using UnityEngine;

public class GameConfigDefaultValues : ScriptableObject
{
    [SerializeField] private Color _uncolorizedAlternativeColor;
    [SerializeField] private bool _loadFromInternet;
    [SerializeField] private bool _noLoadFromInternetAnyway;
    [SerializeField] private GameConfig defaultGameDefaultConfig;

    public GameConfig DefaultConfig
    {
        get
        {
            return defaultGameDefaultConfig;
        }
    }

    public bool LoadFromInternet
    {
        get
        {
            // Loading is allowed unless _noLoadFromInternetAnyway is set.
            if (_noLoadFromInternetAnyway)
            {
                return false;
            }
            return true;
        }
    }

    public Color UncolorizedAlternativeColor
    {
        get
        {
            return _uncolorizedAlternativeColor;
        }
    }
}
