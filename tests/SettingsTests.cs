/*
 * Checks the tutorial hints, the saved settings (trajectory toggle, alternate style, colour
 * palette, speed slider), level select, the debug buttons, the translated texts and the level
 * view's slide on start. Settings are kept by running once, quitting, and then starting a new Run
 * from the saved prefs text. Field reads a private instance field by name through reflection, for
 * state that has no public member.
 */
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Tutorial, settings, level select, texts, and the level view's slide.</summary>
public class SettingsTests
{
    private static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    [Fact]
    public void TutorialShowsTheHandAtRestAndTheTrajectoryWhilePulling()
    {
        using var run = new Run();
        Assert.DoesNotContain("Hand", run.State);
        run.Do("tap TapToPlayButton", "wait 1.5");
        Assert.Contains("Hand", run.State);
        Assert.DoesNotContain("Trajectory", run.State);
        Assert.Single(run.Events("Tutorial_Start"));

        // Drag events are sent straight to InputManager, so aiming can be checked without a throw.
        var pointer = new PointerEventData(null);
        InputManager.Instance.OnBeginDrag(pointer);
        run.Do("wait 0.1");
        Assert.Contains("Trajectory", run.State);
        Assert.DoesNotContain("Hand", run.State);
        InputManager.Instance.OnEndDrag(pointer);
        run.Do("wait 0.1");
        Assert.Contains("Hand", run.State);

        run.Do(Plays.FirstTutorialPart.Skip(2).ToArray());
        // Once the first part is finished, the hand is no longer shown.
        Assert.DoesNotContain("Hand", run.State);
    }

    [Fact]
    public void NoTutorialHintOnOtherLevels()
    {
        // Saved level 1 is past the tutorial, so no hand and no Tutorial_Start are expected.
        using var run = new Run(prefsJson: string.Format(StartTests.AtLevel, 1));
        run.Do("tap TapToPlayButton", "wait 1.5");
        Assert.DoesNotContain("Hand", run.State);
        Assert.Empty(run.Events("Tutorial_Start"));
    }

    [Fact]
    public void SavedTrajectoryToggleShowsTheTrajectoryAndNoHand()
    {
        string prefs;
        using (var run = new Run())
        {
            run.Do("toggle TrajectoryToggle", "quit");
            prefs = System.IO.File.ReadAllText(run.Prefs);
        }
        using (var run = new Run(prefsJson: prefs))
        {
            Assert.True(Host.Find<Toggle>("TrajectoryToggle").isOn);
            // With the toggle saved on, the trajectory is expected even after a throw, and the
            // hand never appears.
            run.Do("tap TapToPlayButton", "wait 1.5", "pull 0.5", "wait 1");
            Assert.Contains("Trajectory", run.State);
            Assert.DoesNotContain("Hand", run.State);
        }
    }

    [Fact]
    public void AlternateStyleRecoloursAndIsKept()
    {
        string prefs;
        using (var run = new Run())
        {
            Assert.Equal(Color.black, Host.Find<Text>("CoinsText").color);
            run.Do("tap SwitchStyle");
            Assert.Equal(Color.white, Host.Find<Text>("CoinsText").color);
            // Only some texts change with the style: the level label and the icon stay black.
            Assert.Equal(Color.black, Host.Find<Text>("CurrentLevel").color);
            Assert.Equal(Color.black, Host.Find<LevelIcon>("Icon").Image.color);
            run.Do("quit");
            prefs = System.IO.File.ReadAllText(run.Prefs);
        }
        using (new Run(prefsJson: prefs))
        {
            Assert.Equal(Color.white, Host.Find<Text>("CoinsText").color);
            Assert.True(ColorsManager.Instance.AlterStyle);
        }
    }

    [Fact]
    public void GreenTogglePaletteAndSpeedSlider()
    {
        using var run = new Run();
        var green = Host.Find<Renderer>("Green");
        Assert.True(green.enabled);
        run.Do("toggle GreenToggle");
        Assert.False(green.enabled);
        // The palette choice is expected in the prefs file at once, without a quit.
        Assert.Contains("\"Green\": 0", System.IO.File.ReadAllText(run.Prefs));

        run.Do("toggle ColorToggle(Clone)#2");
        // The "#2" suffix picks a clone among the same-named toggles, and it is expected to set
        // colour index 2. Exactly one visible toggle may stay on afterwards.
        Assert.Equal(2, Field<int>(GameManager.Instance, "_currentColorIndex"));
        Assert.Single(Resources.FindObjectsOfTypeAll<ColorToggle>(), t => t.gameObject.activeInHierarchy && t.GetComponent<Toggle>().isOn);

        run.Do("slide SpeedSlider 1.5");
        // A slider value of 1.5 gives an animator speed of 2.25, which is 1.5 squared. The label
        // shows the raw value.
        Assert.Equal(2.25f, Host.Find<Animator>("Character").GetFloat("Speed"));
        Assert.Equal("1.5", Host.Find<Text>("SpeedLabel").text);
    }

    [Fact]
    public void LevelSelectListsEveryLevelAndStartsThePickedOne()
    {
        using var run = new Run();
        run.Do("tap OpenLevelSelect");
        var buttons = Resources.FindObjectsOfTypeAll<LevelSelectButton>().Where(b => b.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(3, buttons.Length);

        // Button "2" starts the level shown as 3, so the button names count from zero.
        run.Do("tap 2");
        Assert.StartsWith("state PreLevel level 3", run.State);
        run.Do("tap TapToPlayButton");
        Assert.StartsWith("state MiniLevel level 3 part 1/2", run.State);
    }

    [Fact]
    public void DebugButtonsMoveProgressDeleteTheSequenceAndClearEverything()
    {
        using var run = new Run();
        // One throw is made so that the Difficulty key exists before DeleteSequence removes it.
        run.Do("tap TapToPlayButton", "wait 1.5", "pull 0.5", "wait 2");
        Assert.True(PlayerPrefs.HasKey("Difficulty"));
        run.Do("tap DeleteSequence");
        Assert.False(PlayerPrefs.HasKey("Difficulty"));

        run.Do("tap Add50Levels");
        // From saved level 0, adding 50 gives level 51.
        Assert.StartsWith("state PreLevel level 51", run.State);

        // The log length is noted so that only the lines written after ClearProgress are searched.
        int logged = run.Log.Length;
        run.Do("tap ClearProgress", "wait 0.1");
        Assert.StartsWith("state PreLevel level 1 ", run.State);
        Assert.Single(run.Log.Substring(logged).Split('\n'), line => line == "BannerAdLoadedEvent");
        // After clearing, the coins are expected to be exactly 11111111.
        Assert.Equal(11111111, GameManager.Instance.CoinsCollected);
        Assert.Contains("TapToPlay", run.State);
    }

    [Fact]
    public void TranslatedTextsShowTheirKeysText()
    {
        using var run = new Run();
        Assert.Equal("Tap to play", Host.Find<Text>("TapToPlayButtonLabel").text);
        Assert.Equal("", Host.Find<Text>("AmazingText").text);
        run.Do(Plays.FirstTutorialPart);
        Assert.Equal("Amazing!", Host.Find<Text>("AmazingText").text);
    }

    [Fact]
    public void LevelViewSlidesToItsHiddenPlaceBeforeItIsSwitchedOff()
    {
        using var run = new Run();
        var view = Host.Find<Transform>("LevelView");
        Assert.Equal(0f, view.position.y);

        run.Do("tap TapToPlayButton", "wait 0.2");
        // 0.2 seconds after the tap, the view is partway down its slide and still active. It is
        // switched off only by 0.7 seconds.
        Assert.InRange(view.position.y, -9.9f, -0.1f);
        Assert.True(view.gameObject.activeSelf);
        run.Do("wait 0.5");
        Assert.False(view.gameObject.activeSelf);
    }
}
