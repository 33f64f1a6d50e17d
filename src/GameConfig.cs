/*
 * Holds the game settings, wall block settings and rotation sequence sets loaded from JSON, and
 * maps a level number to one set of rotation sequences. FillListWithIdsOfSequences writes random
 * sequence ids into a DifficultySetup, and GetSequenceByIndex later resolves such an id for the
 * same level.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;

[Serializable]
[DataContract]
public class GameConfig
{
    [DataMember]
    public GameSettings game_settings = new GameSettings();

    [DataMember]
    [SerializeField]
    private WallBlocksConfig wall_blocks_config = new WallBlocksConfig();

    [DataMember]
    [SerializeField]
    private List<RotationSequencesSet> rotation_scenarios_sets = new List<RotationSequencesSet>();

    public string JsonTextData
    {
        get
        {
            // Pretty-printed JsonUtility output of the serialized fields.
            return JsonUtility.ToJson(this, true);
        }
    }

    public WallBlocksConfig WallBlocksConfig
    {
        get
        {
            return wall_blocks_config;
        }
    }

    public void SaveToJson(string path)
    {
        string jsonText = JsonTextData;
        // The extension is appended, so path is passed without it.
        string pathToSave = path + ".json";
        Debug.Log(pathToSave);
        using (StreamWriter file = File.CreateText(pathToSave))
        {
            file.WriteLine(jsonText);
        }
    }

    public void FillListWithIdsOfSequences(int level, int count, DifficultySetup difficultySetup)
    {
        // Read before clearing, so the first new id differs from the previous run's last id.
        int lastId = difficultySetup.LastId;
        List<int> list = difficultySetup.indicesSequence;
        list.Clear();
        int setIndex = GetSeqIndexByLevel(level);
        difficultySetup.difficultyLevel = setIndex;

        RotationSequencesSet set = rotation_scenarios_sets[setIndex];

        // Each id differs from the one before it; with fewer than two sequences every id is 0.
        for (int i = 0; i < count; i++)
        {
            lastId = set.GetRandomIndex(lastId);
            list.Add(lastId);
        }
    }

    private int GetSeqIndexByLevel(int level)
    {
        int setIndex = 0;
        for (int i = 0; i < rotation_scenarios_sets.Count; i++)
        {
            // Picks the first set whose step ends above the level, e.g. with ends 5 and 10, level
            // 7 gives set 1; a level past every end falls back to set 0.
            if (rotation_scenarios_sets[i].difficultyStep.end > level)
            {
                setIndex = i;
                break;
            }
        }
        return setIndex;
    }

    public RotationSequence GetSequenceByIndex(int level, int id)
    {
        int setIndex = GetSeqIndexByLevel(level);
        List<RotationSequence> list = rotation_scenarios_sets[setIndex].rotation_scenarios;
        // Ids wrap around the list length, e.g. id 7 with 3 sequences gives index 1.
        return list[id % list.Count];
    }
}

[Serializable]
[DataContract]
public class GameSettings
{
    [DataMember]
    public float rotation_speed;
    [DataMember]
    public float fly_time;
    [DataMember]
    public float color_multiplicator;
    [DataMember]
    public float game_over_delay;
    [DataMember]
    public float delay_before_shooting;
    [DataMember]
    public float success_show_range_z;
    [DataMember]
    public float success_show_range_y;
    [DataMember]
    public float time_to_change_speed;
    [DataMember]
    public float time_to_wait;
    [DataMember]
    public int start_buyout;
    [DataMember]
    public int reward_for_amazing;
    [DataMember]
    public float topTarget;
    [DataMember]
    public float botTarget;
    [DataMember]
    public float springStartTarget;
    [DataMember]
    public float springEndTarget;
    [DataMember]
    public float label_show_delay;
    [DataMember]
    public float restart_show_delay;
    [DataMember]
    public float speed_change_after_buyout;
    [DataMember]
    public float scan_height;

    [DataMember]
    public float wall_rotation_speed = 0.5f;

    [DataMember]
    public int[] coins_per_ring_from_center = new int[10];

    
    public int GetCoinsCountForRing(int indexOfScoreInConfig)
    {
        // Indices past the configured rings earn no coins.
        if (indexOfScoreInConfig >= coins_per_ring_from_center.Length)
        {
            return 0;
        }
        return coins_per_ring_from_center[indexOfScoreInConfig];
    }
}

[Serializable]
public class RotationSequencesSet
{
    [DataMember]
    [SerializeField]
    public DifficultyStep difficultyStep;

    [DataMember]
    [SerializeField]
    public List<RotationSequence> rotation_scenarios = new List<RotationSequence>();

    public int GetRandomIndex(int excludeIndex)
    {
        if (rotation_scenarios.Count < 2)
        {
            return 0;
        }
        // The int overload excludes the maximum, so results are valid indices; rerolls continue
        // until the excluded index is avoided.
        int result = UnityEngine.Random.Range(0, rotation_scenarios.Count);
        while (result == excludeIndex)
        {
            result = UnityEngine.Random.Range(0, rotation_scenarios.Count);
        }
        return result;
    }
}
