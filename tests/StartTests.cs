/*
 * Checks launch and the start of play: the pre-level screen of the saved level and SDK start-up,
 * downloading the game config with a cached copy and a built-in default as fallbacks, the level's
 * parts and walls, throws and misses, held throws in alternative controls, and how the scan picks
 * a side. Tests set the saved level through the AtLevel template and count the ball icons with
 * BallsShown. Serve runs a local HTTP listener for the config download.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Launch, game config, tap to play, aim and throw.</summary>
public class StartTests
{
    /// <summary>
    /// Doubled braces survive string.Format as literal braces. For example, AtLevel with 1 gives
    /// {"Progress":"{\"_currentlevel\":1}"}, a progress JSON string nested in the prefs JSON.
    /// </summary>
    public const string AtLevel = "{{\"Progress\":\"{{\\\"_currentlevel\\\":{0}}}\"}}";

    /// <summary>
    /// The "Balls" container itself is left out of the count.
    /// </summary>
    public static int BallsShown() =>
        Resources.FindObjectsOfTypeAll<RectTransform>().Count(r => r.name.StartsWith("Ball") && r.name != "Balls" && r.gameObject.activeSelf);

    [Fact]
    public void LaunchShowsThePreLevelScreenOfTheSavedLevel()
    {
        using var run = new Run(prefsJson: string.Format(AtLevel, 1));

        // Saved level 1 is the level shown as 2 on the pre-level screen.
        Assert.StartsWith("state PreLevel level 2 ", run.State);
        Assert.Contains("TapToPlay", run.State);
        Assert.Contains("LevelView", run.State);
        Assert.Equal("2", Host.Find<Text>("LevelNumber").text);
        Assert.Contains("[IronSource] init rewardedvideo,banner,interstitial", run.Log);
        Assert.Contains("[IronSource] displayBanner", run.Log);
        Assert.Contains("[DevToDev] Initialize", run.Log);
        Assert.Contains(AppsFlyer.Calls, c => c.StartsWith("init "));
        Assert.True(run.Events("Open_Game").Single().Params.ContainsKey("absolute_level"));
    }

    /// <summary>
    /// Tries ports from 18080 upward until a listener starts, since a busy port throws
    /// HttpListenerException. A background thread then answers one request with the body and a
    /// cookie.
    /// </summary>
    private static HttpListener Serve(string body, out string url, out string[] seenUserAgent)
    {
        var listener = new HttpListener();
        // A one-element array is used because a lambda cannot capture an out parameter. The caller
        // reads the joined User-Agent and Accept-Encoding from it after the request.
        var seen = new string[1];
        for (int port = 18080; ; port++)
        {
            try
            {
                listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                url = $"http://127.0.0.1:{port}/config.json";
                break;
            }
            catch (HttpListenerException) { }
        }
        new Thread(() =>
        {
            var context = listener.GetContext();
            seen[0] = context.Request.Headers["User-Agent"] + "|" + context.Request.Headers["Accept-Encoding"];
            var bytes = System.Text.Encoding.UTF8.GetBytes(body);
            context.Response.Cookies.Add(new Cookie("session", "1"));
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }) { IsBackground = true }.Start();
        seenUserAgent = seen;
        return listener;
    }

    [Fact]
    public void ConfigIsDownloadedCachedThenFallsBackToCacheAndDefault()
    {
        string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameConfig.json"));
        // Only the reward differs, 7 instead of 5, which shows which source the config came from.
        string served = shipped.Replace("\"reward_for_amazing\": 5", "\"reward_for_amazing\": 7");
        string prefs;
        using (var listener = Serve(served, out var url, out var seen))
        using (var run = new Run(new Options { ConfigUrl = url }))
        {
            Assert.Equal(7, GameManager.Instance.Config.game_settings.reward_for_amazing);
            // The downloaded text is expected to be cached in the JsonSettings pref.
            Assert.Equal(served, PlayerPrefs.GetString("JsonSettings"));
            Assert.StartsWith("Mozilla/5.0", seen[0]);
            Assert.EndsWith("|deflate", seen[0]);
            run.Do("quit");
            prefs = File.ReadAllText(run.Prefs);
        }

        // Port 1 is unreachable, so a warning is logged and the config cached by the previous run
        // is used, with reward 7.
        using (var cached = new Run(new Options { ConfigUrl = "http://127.0.0.1:1/config.json" }, prefs))
        {
            Assert.Contains("Warning: http://127.0.0.1:1/config.json", cached.Log);
            Assert.Equal(7, GameManager.Instance.Config.game_settings.reward_for_amazing);
        }

        using (var fresh = new Run(new Options { ConfigUrl = "http://127.0.0.1:1/config.json" }))
        {
            // With neither a download nor a cache, the shipped default of 5 applies. SaveToJson is
            // given no extension, and the file appears with ".json" added.
            Assert.Equal(5, GameManager.Instance.Config.game_settings.reward_for_amazing);
            var path = Path.Combine(Path.GetTempPath(), "paint-config-" + Guid.NewGuid());
            GameManager.Instance.Config.SaveToJson(path);
            Assert.Equal(5, JsonUtility.FromJson<GameConfig>(File.ReadAllText(path + ".json")).game_settings.reward_for_amazing);
            File.Delete(path + ".json");
        }
    }

    [Fact]
    public void TapToPlayStartsTheLevelWithItsPartAndWalls()
    {
        using var run = new Run(prefsJson: string.Format(AtLevel, 2));
        run.Do("tap TapToPlayButton");

        // Saved level 2 is level 3, whose first part the counter labels "Level 1".
        Assert.StartsWith("state MiniLevel level 3 part 1/2", run.State);
        Assert.Equal("Level 1", Host.Find<Text>("PartCounter").text);
        Assert.Single(run.Events("Level_Start"));
        Assert.Equal(1, run.Events("Mini_Level_Start").Single().Params["step"]);
        Assert.Contains("\"levelNumber\":2", PlayerPrefs.GetString("Difficulty"));

        run.Do("wait 1.5");
        var capsule = GameLevelObject.Instance.CurrentCapsule;
        Assert.Equal(Vector3.zero, capsule.transform.position);
        var parts = capsule.GetComponentsInChildren<LevelPartObject>();
        Assert.Equal(2, parts.Length);
        // One of the two parts is expected on the prediction layer.
        Assert.Contains(parts, p => p.gameObject.layer == GlobalConstants.PredictionLayer);
        Assert.Contains(Resources.FindObjectsOfTypeAll<WallBlock>(), w => w.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ThrowColoursASideAndAMissIsReported()
    {
        using var run = new Run();
        run.Do("tap TapToPlayButton", "wait 1.5");
        int coins = GameManager.Instance.CoinsCollected;
        var results = new System.Collections.Generic.List<bool>();
        GameManager.Instance.OnProjectileAchieve += results.Add;

        // A pull at 0.5 colours a side and gives a medium haptic impact. Its coin arrives only
        // after another second.
        run.Do("pull 0.5", "wait 0.7");
        Assert.Contains(" sides 1/2 ", run.State);
        Assert.Contains(TapticPlugin.ImpactFeedback.Medium, TapticPlugin.TapticManager.Impacts);
        Assert.Equal(coins, GameManager.Instance.CoinsCollected);
        run.Do("wait 1");
        Assert.Equal(coins + 1, GameManager.Instance.CoinsCollected);

        run.Do("pull 1", "wait 1.5");
        // The second throw, at 1, misses, so the results are one hit followed by one miss.
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void HoldingShootsRepeatedlyInAlternativeControls()
    {
        using var run = new Run(new Options { AlternativeControls = true });
        run.Do("tap TapToPlayButton", "wait 1.5");
        int throws = 0;
        GameManager.Instance.OnProjectileAchieve += _ => throws++;

        run.Do("hold 1", "wait 1");

        // Holding for one second in alternative controls is expected to fire at least three
        // throws.
        Assert.True(throws >= 3, "throws " + throws);
        Assert.Contains(" sides 1/2 ", run.State);
    }

    [Fact]
    public void ScanPicksAnUncolouredSideAndShotsArePaintTimesMultiplierRoundedUp()
    {
        using var run = new Run(prefsJson: string.Format(AtLevel, 1));
        run.Do("tap TapToPlayButton", "wait 1.5");
        // Level 2 starts with five balls shown.
        Assert.Equal(5, BallsShown());

        run.Do("pull 0.5", "wait 1", "pull 0.5", "wait 1");

        // Two equal pulls colour two different sides, so the second throw was aimed at an
        // uncoloured side.
        Assert.Contains(" sides 2/3 ", run.State);
    }
}
