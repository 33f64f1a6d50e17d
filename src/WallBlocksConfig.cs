/*
 * Picks a random scenario for a level from the difficulty set that covers it, tagging the scenario
 * with both indices.
 */
using System;
using UnityEngine;

[Serializable]
public class WallBlocksConfig
{
    [SerializeField] private WallBLockDifficultySet[] _difficultySets;

    public ScenarioInfo GetRandomScenarioInfoForLevel(int level)
    {
        int difIndex = GetDifficultyIndexByLevel(level);
        if (difIndex < _difficultySets.Length)
        {
            var scenario = _difficultySets[difIndex].GetRandomScenarioInfo(out int randomIndex);
            if(scenario!=null)
                scenario.SetInfo(difIndex, randomIndex);
            return scenario;
        }
        return null;
    }
    
    
    private int GetDifficultyIndexByLevel(int level)
    {
        // Defaults to the last set. With no sets, -1 is raised to 0, and the caller then returns
        // null.
        int maxIndex = _difficultySets.Length - 1;
        if (maxIndex <= 0)
            maxIndex = 0;
        for (int i = 0; i < _difficultySets.Length; i++)
        {
            // The first set whose end reaches the level wins, so order matters: with ends 5, 10
            // and 20, level 7 picks index 1.
            if (_difficultySets[i].DifficultyStep.end >= level)
            {
                maxIndex = i;
                break;
            }
        }

        return maxIndex;
    }
}
