/*
 * Text component that registers itself with the language manager on enable, once translations are
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using nl.DTT.LanguageManager.Behaviours;
using nl.DTT.LanguageManager.Managers;

public class TranslatedText : AbstractTranslatedText
{
    public bool needsRename = false;

    private void OnEnable()
    {
        // Guards against registering twice when the object is re-enabled.
        if (AbstractLanguageManager.IsLoaded() && !IsRegistered)
        {
            Register();
        }
    }

    void Start()
    {
    }
}
