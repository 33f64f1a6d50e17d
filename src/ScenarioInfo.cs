/*
 * Holds the orbit scenarios for one difficulty level and number, giving the first entry as the big
 * orbit and the second as the small one, and null for an entry that is absent.
 */
using System;
using UnityEngine;

[Serializable]
public class ScenarioInfo
{
    private int _difficultyLevel;
    private int _number;
    [SerializeField] private OrbitScenario[] _orbits;

    public override string ToString()
    {
        // Formats as difficulty-number, for example 3-7.
        return $"{_difficultyLevel.ToString()}-{_number.ToString()}";
    }

    public void SetInfo(int difficultyLevel, int number)
    {
        _difficultyLevel = difficultyLevel;
        _number = number;
    }

    public int OrbitsCount => _orbits.Length;

    public OrbitScenario BigOrbitScenario
    {
        get
        {
            if (_orbits == null || _orbits.Length == 0)
            {
                return null;
            }

            return _orbits[0];
        }
    }

    public OrbitScenario SmallOrbitScenario
    {
        get
        {
            if (_orbits == null || _orbits.Length < 2)
            {
                return null;
            }

            return _orbits[1];
        }
    }
}
