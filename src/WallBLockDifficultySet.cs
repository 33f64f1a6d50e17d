/*
 * Pairs a difficulty step with the scenarios to pick from; each pick logs a warning.
 */
using System;
using UnityEngine;

[Serializable]
public class WallBLockDifficultySet
{
    public DifficultyStep DifficultyStep => _difficultyStep;

    [SerializeField] private DifficultyStep _difficultyStep;

    [SerializeField] private ScenarioInfo[] _scenarios;

    public ScenarioInfo GetRandomScenarioInfo(out int randomIndex)
    {
        randomIndex = GetRandomIndex();
        Debug.LogWarning($"{randomIndex} public ScenarioInfo GetRandomScenarioInfo()");
        if(randomIndex < _scenarios.Length)
            return _scenarios[randomIndex];
        return null;
    }
    
    public int GetRandomIndex()
    {
        // Fewer than two scenarios gives 0, so an empty array makes GetRandomScenarioInfo return
        // null; otherwise the index is uniform below the length.
        if ( _scenarios.Length < 2)
            return 0;
        return UnityEngine.Random.Range(0, _scenarios.Length);
    }
}
