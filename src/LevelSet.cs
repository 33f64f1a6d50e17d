/*
 * Asset for one level: a view, the ordered parts to colorize, rotation sequence options and a
 * tutorial flag; callers read parts by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSet : ScriptableObject
{
    [SerializeField] private string _sysName;
    [SerializeField] private LevelView _levelView;
    [SerializeField] private List<LevelPartObject> _objectsToColorize = new List<LevelPartObject>();
    [SerializeField] private bool _infinityInc;
    [SerializeField] private bool _withCustomSequence;
    [SerializeField] private bool _isTutorial;
    [SerializeField] private RotationSequence _customSequence;
    
    /// <summary>
    /// The list indexer throws ArgumentOutOfRangeException when index is out of range.
    /// </summary>
    public LevelPartObject GetByIndex(int index)
    {
        return _objectsToColorize[index];
    }

    public LevelView View => _levelView;
    public int PartsCount => _objectsToColorize.Count;
    public bool InfinityInc => true;
    public bool WithCustomSequence => _withCustomSequence;
    public bool WithHelpTrajectory => _infinityInc;
    public RotationSequence CustomSequence => _customSequence;
    public bool IsTutorial => _isTutorial;

    public LevelPartObject TryGetPart(int index)
    {
        // An index at or past the count returns null instead of throwing.
        if (_objectsToColorize.Count <= index)
        {
            return null;
        }
        return _objectsToColorize[index];
    }
}
