/*
 * Covers losing by hitting a wall on saved level 2 (shown as level 3): the lose window and its
 * restart timer, the Restart button, coin buyout and its doubling price, a buyout with too few
 * coins, and continuing through a rewarded video or through an interstitial. StartWithWalls starts
 * the level, turns the walls aside with WallsAt(90) and lands one throw, so each test begins with
 * one of two sides coloured. HitAWall then turns the walls into the throw's path and throws again.
 * OrbitSpeed reads the big orbit's speed multiplier to tell whether play is paused.
 */
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Losing on a wall, buyout, continue by ad.</summary>
public class LoseTests
{
    private static readonly string WithWalls = string.Format(StartTests.AtLevel, 2);

    /// <summary>
    /// The Run is returned undisposed, and each caller holds it in a using declaration.
    /// </summary>
    private static Run StartWithWalls(Options options = null, string prefs = null)
    {
        var run = new Run(options, prefs ?? WithWalls);
        run.Do("tap TapToPlayButton", "wait 1.5");
        // With the walls turned to 90 degrees, this first throw reaches a side and colours it.
        return run.WallsAt(90).Do("pull 0.5", "wait 1");
    }

    private static float OrbitSpeed() => Host.Find<ObjectSequenceRotator>("BigOrbit").CurrentSpeedMultiplier;

    [Fact]
    public void WallHitShowsTheLoseWindowWhoseTimerRestartsTheLevel()
    {
        using var run = StartWithWalls();
        Assert.Contains(" sides 1/2 ", run.State);

        run.HitAWall();
        Assert.Contains("WALL! BO-o-OM!", run.Log);
        Assert.Contains(Resources.FindObjectsOfTypeAll<WallBlock>(), w => w.GetComponent<Animation>().isPlaying);
        Assert.StartsWith("state LoseScreen", run.State);
        // Right after the hit the state is already LoseScreen, but the panel and the Game_Over
        // event both come one second later.
        Assert.DoesNotContain("LosePanel", run.State);
        Assert.Empty(run.Events("Game_Over"));

        run.Do("wait 1");
        Assert.Contains("LosePanel", run.State);
        Assert.Equal("10", Host.Find<Text>("Price").text);
        Assert.Single(run.Events("Game_Over"));
        run.Do("wait 0.6");
        // 0.6 seconds after the panel appears, the orbits are expected to have nearly stopped.
        Assert.InRange(OrbitSpeed(), 0f, 0.05f);

        // This is 15 seconds after the panel appeared (0.6 + 14.4). The timer then restarts the
        // level with no sides coloured, which gives a second Level_Start.
        run.Do("wait 14.4");
        Assert.StartsWith("state MiniLevel level 3 part 1/2 sides 0/2", run.State);
        Assert.Equal(2, run.Events("Level_Start").Length);
    }

    [Fact]
    public void RestartButtonRestartsAtOnce()
    {
        using var run = StartWithWalls();
        // The 1.5-second wait covers the one second before the panel and its button appear.
        run.HitAWall().Do("wait 1.5", "tap RestartButton");

        Assert.StartsWith("state MiniLevel level 3 part 1/2 sides 0/2", run.State);
        Assert.Equal("Replay", run.Events("Out_Of_Paint_Action").Single().Params["out_of_paint_action"]);
    }

    [Fact]
    public void BuyoutTakesThePriceDoubledWithinAPartAndGoesOn()
    {
        // A seed that picks scenario 1-1, whose small orbit has no walls and no sequence.
        Random.InitState(3);
        using var run = StartWithWalls();
        Assert.Equal("1-1", run.Events("Mini_Level_Start").Single().Params["scenario"]);
        run.HitAWall().Do("wait 1.5");
        int coins = GameManager.Instance.CoinsCollected;

        run.Do("tap BuyoutButton", "wait 1.2");
        Assert.Equal(coins - 10, GameManager.Instance.CoinsCollected);
        Assert.DoesNotContain("Error", run.Log);
        // After the buyout the part goes on where it was, keeping its one coloured side.
        Assert.DoesNotContain("LosePanel", run.Do("wait 0.5").State);
        Assert.Contains(" part 1/2 sides 1/2 ", run.State);
        Assert.Equal(10, run.Events("Out_Of_Paint_Action").Single().Params["coins_cost"]);

        run.HitAWall().Do("wait 1.5");
        // A second loss in the same part doubles the price to 20, so 30 coins have been spent in
        // all.
        Assert.Equal("20", Host.Find<Text>("Price").text);
        run.Do("tap BuyoutButton", "wait 1.2");
        Assert.Equal(coins - 30, GameManager.Instance.CoinsCollected);
    }

    [Fact]
    public void BuyoutWithTooFewCoinsDoesNothing()
    {
        // The prefs hold 5 coins and saved level 2, fewer coins than the 10 the buyout costs.
        using var run = StartWithWalls(prefs: "{\"Coins\":5,\"Progress\":\"{\\\"_currentlevel\\\":2}\"}");
        run.HitAWall().Do("wait 1.5", "tap BuyoutButton", "wait 1.5");

        // The single coin is from the side coloured in StartWithWalls; the buyout takes nothing.
        Assert.Equal(5 + 1, GameManager.Instance.CoinsCollected);
        Assert.Contains("LosePanel", run.State);
        Assert.Empty(run.Events("Out_Of_Paint_Action"));
    }

    [Fact]
    public void ContinueByVideoResumesThePartWithPaintLeftPlusTwo()
    {
        using var run = StartWithWalls();
        // Offline, no Continue is offered. The level is then restarted online and replayed to the
        // same point before the second loss.
        run.Do("online no").HitAWall().Do("wait 1.5");
        Assert.DoesNotContain("Continue", run.State);
        run.Do("tap RestartButton", "wait 1.5", "online yes").WallsAt(90).Do("pull 0.5", "wait 1");

        run.HitAWall().Do("wait 1.5");
        Assert.Contains("Continue", run.State);
        run.Do("tap ContinueButton", "wait 1");

        Assert.Equal("WatchAds", run.Events("Out_Of_Paint_Action").Last().Params["out_of_paint_action"]);
        Assert.DoesNotContain("LosePanel", run.State);
        Assert.Contains(" part 1/2 sides 1/2 ", run.State);
        // Paint left plus two, and the ball still in hand from before the wall hit.
        Assert.Equal(1 + 2 + 1, StartTests.BallsShown());
        Assert.True(OrbitSpeed() > 0f);
        // A moving orbit and a time scale of 1 show that play has resumed.
        Assert.Equal(1f, Time.timeScale);

        // 16 seconds is longer than the lose window's 15-second restart timer, yet the part is
        // expected to stay as it was.
        run.Do("wait 16");
        Assert.Contains(" part 1/2 sides 1/2 ", run.State);
    }

    [Fact]
    public void ContinueByInterstitialInInterstitialMode()
    {
        using var run = StartWithWalls(new Options { InterstitialRewarded = true });
        // Past the cooldown, the lose window's own interstitial shows first; closing it is no continue.
        run.Do("wait 30").HitAWall().Do("wait 1.5");
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.Contains("LosePanel", run.State);
        Assert.Empty(run.Events("Out_Of_Paint_Action"));
        run.Do("tap ContinueButton", "wait 1");

        Assert.Equal("WatchAds", run.Events("Out_Of_Paint_Action").Single().Params["out_of_paint_action"]);
        // The continue shows a second interstitial, which is counted together with the lose
        // window's own.
        Assert.Equal(2, IronSource.Agent.InterstitialsShown);
        Assert.Contains(" part 1/2 sides 1/2 ", run.State);
    }
}
