/*
 * Plays the game through scripted taps, pulls and waits, then checks what follows a finished part
 * or level: coin rewards, analytics events, the progress icons, the coloured level and its
 * overlay, the bonus round, the interstitial cooldown, coins kept across runs, and the bonus
 * meter. Each test owns one Run in a using block, so the scene, the prefs file and the captured
 * log are reset when it ends. Results are read from the run.State text, from Host.Find lookups and
 * from singletons such as GameManager.Instance.
 */
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Part and level finished, bonus round, coins, bonus meter.</summary>
public class FlowTests
{
    /// <summary>
    /// Takes the sprite name of each active LevelIcon whose direct parent is named "Progress".
    /// Tests compare the result with ordered arrays such as {"current", "off"}, so they depend on
    /// the order this lookup yields.
    /// </summary>
    private static string[] Icons() =>
        Resources.FindObjectsOfTypeAll<LevelIcon>().Where(i => i.gameObject.activeSelf && i.transform.parent.name == "Progress")
            .Select(i => i.Image.sprite.name).ToArray();

    [Fact]
    public void FinishedPartGivesTheFlawlessRewardAndTapToNextPlacesTheNext()
    {
        using var run = new Run();
        run.Do("tap TapToPlayButton", "wait 1.5");
        // The baseline is read after the part has started, so the later check counts only the
        // rewards from this part's throws.
        int coins = GameManager.Instance.CoinsCollected;
        Assert.Equal(new[] { "current", "off" }, Icons());

        // Skip(2) drops the tap and wait already done above, which leaves the two throws that
        // colour both sides of the first part.
        run.Do(Plays.FirstTutorialPart.Skip(2).ToArray());

        Assert.StartsWith("state BetweenMiniLevels level 1 part 1/2 sides 2/2", run.State);
        Assert.Contains("TapToNext", run.State);
        Assert.Contains("Amazing", run.State);
        // This expects one coin for each of the two coloured sides plus 5 for the flawless finish.
        // The 5 matches the shipped reward_for_amazing default that StartTests reads.
        Assert.Equal(coins + 2 + 5, GameManager.Instance.CoinsCollected);
        Assert.Equal(1, run.Events("Mini_Level_End").Single().Params["step"]);
        Assert.Single(run.Events("Tutorial_Step_Completed"));

        run.Do("tap TapToNextButton", "wait 1.5");
        // The second part of the tutorial level has three sides, so it starts at 0/3.
        Assert.StartsWith("state MiniLevel level 1 part 2/2 sides 0/3", run.State);
        Assert.Equal("Level 2", Host.Find<Text>("PartCounter").text);
        // The first icon turns "on" for the finished part, and the second becomes "current".
        Assert.Equal(new[] { "on", "current" }, Icons());
    }

    [Fact]
    public void AMissOnAPartLosesTheFlawlessReward()
    {
        using var run = new Run();
        // The first pull at 1 misses, as StartTests shows. The pulls at 0.5 and 0.3 then colour
        // both sides, so the part still ends, but without the "Amazing" reward.
        run.Do("tap TapToPlayButton", "wait 1.5", "pull 1", "wait 1.5", "pull 0.5", "wait 1", "pull 0.3", "wait 2.5");

        Assert.StartsWith("state BetweenMiniLevels", run.State);
        Assert.DoesNotContain("Amazing", run.State);
    }

    [Fact]
    public void FinishedLevelShowsItColouredSavesItAndTheOverlayStartsTheBonus()
    {
        using var run = new Run();
        // The 30-second wait lets the interstitial cooldown pass, so the single interstitial
        // expected at the level end can show.
        run.Do(Plays.FirstTutorialPart).Do("wait 30").Do(Plays.SecondTutorialPart).Do("tap TapToNextButton", "wait 1.5");

        Assert.StartsWith("state Colorized level 1", run.State);
        Assert.Contains("ColorizedOverlay", run.State);
        Assert.Single(run.Events("Level_End"));
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        var view = Host.Find<Transform>("LevelView").GetComponentInChildren<LevelView>();
        var sides = view.GetComponentsInChildren<ColorizableSide>();
        // Five sides are the two of the first part plus the three of the second.
        Assert.Equal(5, sides.Length);
        Assert.All(sides, s => Assert.Equal(1f, s.GetComponent<Renderer>().material.GetFloat("_ColorSwitch")));

        run.Do("tap ColorizedOverlayButton", "wait 1");
        Assert.StartsWith("state BonusLevel level 2", run.State);
        // Progress is stored as a JSON string nested in the prefs JSON, so its quotes arrive
        // escaped. Spaces are removed so that the file's formatting does not matter. A saved
        // _currentlevel of 1 corresponds to the level shown as 2.
        Assert.Contains("\\\"_currentlevel\\\":1", System.IO.File.ReadAllText(run.Prefs).Replace(" ", ""));
    }

    [Fact]
    public void InterstitialWaitsForItsCooldown()
    {
        using var run = new Run();
        // There are three Show calls, at about 31, 51 and 62 seconds. Only one display may come
        // from the first two, and the third, 31 seconds after the first, adds the second display.
        run.Do("wait 31");
        IronSourceInterstitialManager.Instance.Show();
        run.Do("wait 20");
        IronSourceInterstitialManager.Instance.Show();
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        run.Do("wait 11");
        IronSourceInterstitialManager.Instance.Show();
        Assert.Equal(2, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void BonusRoundGivesRingCoinsMovesOnAndEndsAtTheNextLevel()
    {
        using var run = new Run();
        // The two waits let the overlay close and the bonus round settle before the coin baseline
        // is read.
        run.FinishTutorialLevel().Do("tap ColorizedOverlayButton", "wait 1", "wait 2");
        int coins = GameManager.Instance.CoinsCollected;

        run.Do("pull 0.5", "wait 0.7");
        var hit = run.Events("Tutorial_Bonus").Single();
        int ring = (int)hit.Params["coins_get"];
        // A hit ring pays one of the coins_per_ring_from_center values, which the shipped config
        // gives as {10, 5, 2}.
        Assert.Contains(ring, new[] { 10, 5, 2 });
        run.Do("wait 2");
        // The ring's coins are only counted after the extra two-second wait.
        Assert.Equal(coins + ring, GameManager.Instance.CoinsCollected);

        run.Do("pull 1", "wait 1.2");
        // A pull at 1 misses every ring, so the second Tutorial_Bonus event reports 0 coins.
        Assert.Equal(0, run.Events("Tutorial_Bonus")[1].Params["coins_get"]);
        run.Do("pull 1", "wait 1.5");
        Assert.Single(run.Events("Tutorial_End"));
        run.Do("wait 1");
        Assert.StartsWith("state PreLevel level 2", run.State);
        Assert.Contains("NextLevel", run.State);

        run.Do("tap NextLevelButton", "wait 1.5");
        // Level 2 is made of three parts.
        Assert.StartsWith("state MiniLevel level 2 part 1/3", run.State);
    }

    [Fact]
    public void CoinsAreKeptForTheNextRun()
    {
        string prefs;
        int coins;
        using (var run = new Run())
        {
            // "quit" comes before the prefs file is read, so the coins earned from the one hit are
            // there to carry over.
            run.Do("tap TapToPlayButton", "wait 1.5", "pull 0.5", "wait 2", "quit");
            coins = GameManager.Instance.CoinsCollected;
            prefs = System.IO.File.ReadAllText(run.Prefs);
        }
        // The second Run writes the first run's prefs text into its own new file.
        using (new Run(prefsJson: prefs))
        {
            Assert.Equal(coins, GameManager.Instance.CoinsCollected);
            // The coin label is expected in N0 format with the ru-RU culture's group separator.
            Assert.Equal(coins.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")), Host.Find<Text>("CoinsText").text);
        }
    }

    [Fact]
    public void ThreeHitsFillTheBonusMeterWhoseButtonBurstsCoinsAgainOnALaterPart()
    {
        // Saved level 1 is the level shown as 2, which has three parts and no tutorial.
        using var run = new Run(prefsJson: string.Format(StartTests.AtLevel, 1));
        Assert.False(Host.Shown("BonusBackground"));
        run.Do("tap TapToPlayButton", "wait 1.5", "tap BonusButton");
        var capsule = GameLevelObject.Instance.CurrentCapsule.transform;
        int before = capsule.GetComponentsInChildren<Coin>().Length;
        // A tap on BonusButton before the meter is full is expected to add no coin burst.
        Assert.InRange(before, 0, 1);

        run.Do("pull 0.5", "wait 1", "pull 0.3", "wait 1");
        Assert.True(Host.Find<Slider>("BonusSlider").value < 1f);
        run.Do("pull 0.8", "wait 0.5");
        // The third hit fills the meter, but filling it alone still adds no coins to the capsule.
        Assert.InRange(capsule.GetComponentsInChildren<Coin>().Length, 0, 1);
        Assert.Equal(1f, Host.Find<Slider>("BonusSlider").value);

        run.Do("tap BonusButton");
        // Only a tap on a full meter bursts the coins, giving at least nine in the capsule.
        Assert.True(capsule.GetComponentsInChildren<Coin>().Length >= 9);
        Assert.True(Host.Shown("BonusBackground"));

        // The next part ends the burst; two hits there and one on the third part fill it again.
        run.Do("tap TapToNextButton", "wait 1.5");
        Assert.Equal(0f, Host.Find<Slider>("BonusSlider").value);
        Assert.False(Host.Shown("BonusBackground"));
        run.Do("pull 0.5", "wait 1", "pull 0.3", "wait 2.5", "tap TapToNextButton", "wait 1.5", "pull 0.5", "wait 1");
        Assert.StartsWith("state MiniLevel level 2 part 3/3", run.State);
        Assert.Equal(1f, Host.Find<Slider>("BonusSlider").value);
        run.Do("tap BonusButton");
        // The capsule is looked up again because the part has changed since it was first read.
        Assert.True(GameLevelObject.Instance.CurrentCapsule.GetComponentsInChildren<Coin>().Length >= 9);
        Assert.True(Host.Shown("BonusBackground"));
    }
}
