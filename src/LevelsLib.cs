/*
 * Numbers every part of every level with consecutive absolute levels starting at 1, tutorial sets
 * first, then regular sets. The table is built lazily on first use. Level indices past the end
 * wrap over the regular sets, and each wrap adds the regular part count, so the numbers keep
 * rising.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelsLib : ScriptableObject
{
    Dictionary<int, int> _absoluteLevels;
    private int _tutorialPartsCount;
    [SerializeField] private LevelSet[] _tutorialSets;
    [SerializeField] private LevelSet[] _sets;

    private void CacheLevels()
    {
        if (_absoluteLevels == null)
        {
            _absoluteLevels = new Dictionary<int, int>();
            int absoluteLevel = 1;
            for (int i = 0; i < _tutorialSets.Length; i++)
            {
                LevelSet set = _tutorialSets[i];

                for (int j = 0; j < set.PartsCount; j++)
                {
                    _absoluteLevels.Add(AbsoluteLevelCode(i, j), absoluteLevel);
                    absoluteLevel++;
                }
            }
            // Example: tutorial sets with 3 and 2 parts take absolute levels 1 to 5, so the count
            // is 5 and the first regular part is 6.
            _tutorialPartsCount = absoluteLevel - 1;
            // Each set is keyed by its level index: the tutorial count plus its place in _sets.
            for (int i = 0; i < _sets.Length; i++)
            {
                LevelSet set = _sets[i];

                for (int j = 0; j < set.PartsCount; j++)
                {
                    _absoluteLevels.Add(AbsoluteLevelCode(_tutorialSets.Length + i, j), absoluteLevel);
                    absoluteLevel++;
                }
            }
        }
    }
    
    private int AbsoluteLevelCode(int level, int part)
    {
        // The level goes in the bits above 8 and the part in the low 8 bits, e.g. level 2 part 3
        // gives 515; a part index of 256 or more gives the next level's code, and Dictionary.Add
        // throws on a repeated key.
        return  ((level << 8) + part);
    }

    public int Count => _tutorialSets.Length + _sets.Length;

    public LevelSet GetLevel(int index)
    {
        // Example: with 2 tutorial and 3 regular sets, index 7 becomes 5, then 5 % 3 = 2, so
        // _sets[2] is returned.
        if (index > _tutorialSets.Length - 1)
        {
            index -= _tutorialSets.Length;
            if (_sets.Length <= index)
            {
                index %= _sets.Length;
            }
            return _sets[index];
        }
        return _tutorialSets[index];
    }

    /// <summary>
    /// If the part is not found, falls back to the previous part. The result adds one cycle of the
    /// numbered parts of _sets per wrap over _sets.
    /// </summary>
    public int AbsoluteLevel(int level, int miniLevel)
    {
        CacheLevels();
        int result;
        if (!_absoluteLevels.TryGetValue(AbsoluteLevelCode(level, miniLevel), out result))
        {
            _absoluteLevels.TryGetValue(AbsoluteLevelCode(level, miniLevel - 1), out result);
        }
        // Example: with 2 tutorial and 3 regular sets, level 7 gives (7-2)/3 = 1 wrap and is
        // looked up as level 4.
        int wraps = level < _tutorialSets.Length ? 0 : (level - _tutorialSets.Length) / _sets.Length;
        level -= wraps * _sets.Length;
        if (!_absoluteLevels.TryGetValue(AbsoluteLevelCode(level, miniLevel), out result))
        {
            // When the part is still missing, result stays 0 from the failed TryGetValue.
            _absoluteLevels.TryGetValue(AbsoluteLevelCode(level, miniLevel - 1), out result);
        }
        // The dictionary count minus the tutorial parts is the total number of regular parts; e.g.
        // 4 regular parts and one wrap add 4.
        result = result + (_absoluteLevels.Count - _tutorialPartsCount) * wraps;
        
        return result;
    }
}
