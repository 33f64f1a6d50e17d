/*
 * Converts colors to and from hex text: TryParse adds a missing '#' and does not report a parse
 * failure, and ToHex gives RRGGBB without '#'.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ColorExtention
{
    public static Color TryParse(string hexString)
    {
        if (!hexString.Contains("#"))
        {
            hexString = "#" + hexString;
        }
        Color color;
        ColorUtility.TryParseHtmlString(hexString, out color);
        return color;
    }

    public static string ToHex(this Color color)
    {
        return ColorUtility.ToHtmlStringRGB(color);
    }
}
