// Stand-in for the DTT language manager (nl.DTT.LanguageManager.Managers.AbstractLanguageManager,
// nl.DTT.LanguageManager.Behaviours.AbstractTranslatedText, nl.DTT.Utils.Behaviours): the manager
// loads the key/text pairs it is given in the scene; a translated text registers with it and shows
// its key's text on its Text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace nl.DTT.Utils.Behaviours
{
    public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        private static T _instance;
        public static T Instance => _instance != null ? _instance : (_instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault());
    }
}

namespace nl.DTT.LanguageManager.Managers
{
    [Serializable]
    public class Translation
    {
        public string key, text;
    }

    public abstract class AbstractLanguageManager : Utils.Behaviours.SingletonBehaviour<AbstractLanguageManager>
    {
        [SerializeField] private List<Translation> _translations = new List<Translation>();
        private Dictionary<string, string> _texts;

        protected virtual void Awake()
        {
            _texts = _translations.ToDictionary(t => t.key, t => t.text);
            Debug.Log($"[LanguageManager] loaded {_texts.Count} texts");
        }

        public static bool IsLoaded() => Instance != null && Instance._texts != null;

        /// <summary>The key itself when it has no text.</summary>
        public static string GetTranslation(string key) =>
            IsLoaded() && Instance._texts.TryGetValue(key, out var text) ? text : key;
    }
}

namespace nl.DTT.LanguageManager.Behaviours
{
    public abstract class AbstractTranslatedText : MonoBehaviour
    {
        [SerializeField] private string _key;
        protected bool IsRegistered { get; private set; }

        protected void Register()
        {
            IsRegistered = true;
            GetComponent<Text>().text = Managers.AbstractLanguageManager.GetTranslation(_key);
        }
    }
}
