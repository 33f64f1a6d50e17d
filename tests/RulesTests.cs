/*
 * Checks game rules without playing: a JSON round trip of the shipped GameConfig.json, how
 * sequence ids are filled, the choice of wall scenario by level, and how LevelsLib wraps levels
 * and numbers them. It also checks how ScanInfo and ColorizableSide sort. Level data is built with
 * ScriptableObject.CreateInstance or new GameObject, and private fields are filled by name through
 * the Set helper. Tests that create scene objects call Engine.Reset before and after.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Reads the GameConfig.json that sits in the test assembly's base directory.
    /// </summary>
    private static GameConfig ShippedConfig() =>
        JsonUtility.FromJson<GameConfig>(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "GameConfig.json")));

    [Fact]
    public void ConfigJsonRoundTripKeepsEverySection()
    {
        var config = ShippedConfig();
        string text = config.JsonTextData;
        var again = JsonUtility.FromJson<GameConfig>(text);

        // Parsing the serialised text and serialising again must give the same text, so no section
        // is lost or changed.
        Assert.Equal(text, again.JsonTextData);
        Assert.Contains("\"wall_blocks_config\"", text);
        Assert.Equal(0.5f, again.game_settings.fly_time);
        Assert.Equal(new[] { 10, 5, 2 }, again.game_settings.coins_per_ring_from_center);
        Assert.StartsWith("1-", again.WallBlocksConfig.GetRandomScenarioInfoForLevel(5).ToString());
        Assert.NotNull(again.GetSequenceByIndex(5, 2));
    }

    [Fact]
    public void SequenceIdsNeverRepeatBackToBack()
    {
        var config = ShippedConfig();
        var setup = new DifficultySetup();
        setup.indicesSequence.Add(1);
        // The list starts with id 1 and is filled for level 5 with 60 ids.
        config.FillListWithIdsOfSequences(5, 60, setup);

        Assert.Equal(60, setup.indicesSequence.Count);
        Assert.Equal(1, setup.difficultyLevel);
        // The list ends with exactly 60 ids, and its first is not the 1 placed there beforehand.
        Assert.NotEqual(1, setup.indicesSequence[0]);
        for (int i = 1; i < setup.indicesSequence.Count; i++)
            Assert.NotEqual(setup.indicesSequence[i - 1], setup.indicesSequence[i]);
    }

    [Fact]
    public void WallSetIsChosenByLevelAndFallsBackToTheLast()
    {
        var walls = ShippedConfig().WallBlocksConfig;

        // Level 1 gets scenario "0-0", and level 2 starts the "1-" set. A level far past the
        // table, 5000, still gets a "1-" scenario from the last set.
        Assert.Equal("0-0", walls.GetRandomScenarioInfoForLevel(1).ToString());
        Assert.StartsWith("1-", walls.GetRandomScenarioInfoForLevel(2).ToString());
        Assert.StartsWith("1-", walls.GetRandomScenarioInfoForLevel(5000).ToString());
    }

    [Fact]
    public void LevelsWrapPastTheTutorialSets()
    {
        LevelSet Set(string name) { var s = ScriptableObject.CreateInstance<LevelSet>(); s.name = name; return s; }
        var tutorial = Set("tutorial");
        var a = Set("a");
        var b = Set("b");
        var lib = ScriptableObject.CreateInstance<LevelsLib>()
            .Set("_tutorialSets", new[] { tutorial })
            .Set("_sets", new[] { a, b });

        // Index 0 is the tutorial set, and later indices cycle through the other sets. For
        // example, index 3 minus one tutorial set is 2, and 2 mod 2 sets is 0, which gives a.
        Assert.Same(tutorial, lib.GetLevel(0));
        Assert.Same(a, lib.GetLevel(1));
        Assert.Same(b, lib.GetLevel(2));
        Assert.Same(a, lib.GetLevel(3));
        Assert.Same(b, lib.GetLevel(4));
    }

    [Fact]
    public void AbsoluteLevelNumbersEveryPartInOrderAndAddsACyclePerWrap()
    {
        // Each set holds that many null parts, since only the count matters here.
        LevelSet Set(int parts) => ScriptableObject.CreateInstance<LevelSet>().Set("_objectsToColorize", new List<LevelPartObject>(new LevelPartObject[parts]));
        var lib = ScriptableObject.CreateInstance<LevelsLib>()
            .Set("_tutorialSets", new[] { Set(2) })
            .Set("_sets", new[] { Set(3), Set(2) });

        // The tutorial's two parts are 1 and 2. The three-part set is 3 to 5, and part index 3,
        // past its end, stays at 5.
        Assert.Equal(new[] { 1, 2 }, new[] { lib.AbsoluteLevel(0, 0), lib.AbsoluteLevel(0, 1) });
        Assert.Equal(new[] { 3, 4, 5, 5 }, Enumerable.Range(0, 4).Select(part => lib.AbsoluteLevel(1, part)));
        Assert.Equal(6, lib.AbsoluteLevel(2, 0));
        // A cycle of the two sets is 3 + 2 = 5 parts. Index 3 wraps to the three-part set, so it
        // gives 3 + 5 = 8, and index 4 gives 6 + 5 = 11.
        Assert.Equal(8, lib.AbsoluteLevel(3, 0));
        Assert.Equal(5 + 6, lib.AbsoluteLevel(4, 0));
    }

    [Fact]
    public void ScanPrefersSidesThenUncolouredThenNearer()
    {
        Engine.Reset();
        ColorizableSide Side(bool colorized) =>
            new GameObject("side").AddComponent<ColorizableSide>().Set("_colorized", colorized);
        var plain = Side(false);
        var plain2 = Side(false);
        var coloured = Side(true);
        var infos = new List<ScanInfo>
        {
            new ScanInfo(0, Vector3.zero, null),
            new ScanInfo(1, Vector3.zero, coloured),
            new ScanInfo(3, Vector3.zero, plain2),
            new ScanInfo(2, Vector3.zero, plain),
        };
        // All positions are zero. The expected order puts the two uncoloured sides first, with the
        // lower iteration leading, then the coloured side, then the entry with no side.
        infos.Sort();

        Assert.Equal(new[] { 2, 3, 1, 0 }, infos.Select(i => i.iteration));
        Engine.Reset();
    }

    [Fact]
    public void SidesColouredInOneStepStartFromTheRightmostCenterOfTheirRenderers()
    {
        Engine.Reset();
        ColorizableSide Side(params float[] xs) =>
            new GameObject("side").AddComponent<ColorizableSide>().Set("_renderers",
                xs.Select(x => (Renderer)new GameObject("r") { transform = { position = new Vector3(x, 0, 0) } }.AddComponent<MeshRenderer>()).ToArray());
        var wide = Side(5, 6);
        var single = Side(5.8f);
        var sides = new List<ColorizableSide> { wide, single };
        sides.Sort();

        // Sorting uses the rightmost renderer centre, 6 for wide and 5.8 for single, so single
        // comes first.
        Assert.Equal(new[] { single, wide }, sides);
        Assert.Equal(0, wide.CompareTo(wide));
        Engine.Reset();
    }
}
