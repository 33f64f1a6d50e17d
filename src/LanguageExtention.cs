/*
 * Lets a key string fetch its translation directly, as in key.Translate().
 */
using UnityEngine;
using nl.DTT.LanguageManager.Managers;

public static class LanguageExtention
{
    public static string Translate (this string key)
    {
        return AbstractLanguageManager.GetTranslation (key);
    }
}
