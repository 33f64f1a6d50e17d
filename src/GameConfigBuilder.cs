/*
 * Fetches the game config JSON from the URL held by GameManager with a blocking download. On any
 * failure it falls back to the last JSON stored in PlayerPrefs or, if none, to the given default
 * config.
 */
using System;
using System.Net;
using UnityEngine;

public class GameConfigBuilder
{
    private static WebClientEx GetWebClient()
    {
        WebClientEx client = new WebClientEx(new CookieContainer());

        client.Headers.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:22.0) Gecko/20100101 Firefox/22.0");
        client.Headers.Add("DNT", "1");
        client.Headers.Add("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8");
        client.Headers.Add("Accept-Encoding", "deflate");
        client.Headers.Add("Accept-Language", "en-US,en;q=0.5");
        return client;
    }

    public static GameConfig InitFromWebJson(GameConfig defaultConfig)
    {
        string url = GameManager.Instance.PathsAndUrls.jsonUrl;
        WebClientEx webClient = GetWebClient();
        try
        {
            string jsonFromServer = webClient.DownloadString(url);
            GameConfig newConfig = JsonUtility.FromJson<GameConfig>(jsonFromServer);
            // Cached only after parsing succeeded, so text that fails to parse never replaces the
            // stored copy.
            PlayerPrefs.SetString("JsonSettings", jsonFromServer);
            return newConfig;
        }
        catch (Exception e)
        {
            Debug.LogWarning(url + "\n" + e);
            if (defaultConfig != null)
            {
                return Default(defaultConfig);
            }
            else
            {
                // With no default there is nothing to fall back on, so the original exception
                // propagates.
                throw;
            }            
        }
    }

    private static GameConfig Default(GameConfig defaultConfig)
    {
        // The default config's JSON is used only when nothing is stored yet, and is then stored.
        string jsonFromLocal = PlayerPrefs.GetString("JsonSettings", defaultConfig.JsonTextData);
        GameConfig newConfig = JsonUtility.FromJson<GameConfig>(jsonFromLocal);
        PlayerPrefs.SetString("JsonSettings", jsonFromLocal);
        return newConfig;
    }
}
