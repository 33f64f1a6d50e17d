/*
 * Keeps the alternate colour scheme. The flag is stored in PlayerPrefs under AlterColor as 1 or 0,
 * and each switch of the flag swaps the dark and light UI colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorsManager : SingletonMonobeh<ColorsManager>
{
    public static RuntimeTestConfig runtimeTestConfig = new RuntimeTestConfig();

    [SerializeField] private Text[] _darkTexts;
    [SerializeField] private Text[] _lightTexts;
    [SerializeField] private Image[] _lightImages;
    [SerializeField] private LevelProgressView _levelProgressView;

    private bool _inverted = false;
    private bool _alterStyle = false;
    public bool AlterStyle { get { return _alterStyle; } }
    public void SwitchAlterStyle()
    {
        _alterStyle = !_alterStyle;
        Invert();
        PlayerPrefs.SetInt("AlterColor",_alterStyle ? 1 : 0);
    }

    private void Awake()
    {
        // A stored 1 flips the flag from false to true, which also inverts the colours and writes
        // 1 back.
        if (System.Convert.ToBoolean(PlayerPrefs.GetInt("AlterColor",0)))
        {
            SwitchAlterStyle();
        }
    }

    /// <summary>
    /// Swaps the colours using the first dark text and the first light text as references, so both
    /// arrays need at least one entry. A second call undoes the first, because after one call the
    /// first dark text holds the light colour and the first light text holds the dark one.
    /// </summary>
    public void Invert()
    {
        Color dark = _darkTexts[0].color;
        Color light = _lightTexts[0].color;
        foreach (Image item in _lightImages)
        {
            item.color = dark;
        }
        foreach (Text item in _lightTexts)
        {
            item.color = dark;
        }

        foreach (Text item in _darkTexts)
        {
            item.color = light;
        }
        _levelProgressView.SetColor(dark);
    }
}
