/*
 * Serializable zero-based level counter that also exposes one-based numbers for display.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
[Serializable]
public class PlayerProgress
{
    [DataMember] [SerializeField] private int _currentlevel;

    public void SetSpecialLevelForDebug(int level)
    {
        _currentlevel = level;
    }
    
    public void SetNextLevel()
    {
        _currentlevel++;
    }

    public void Add50Levels()
    {
        _currentlevel += 50;
    }

    public int Currentlevel => _currentlevel;
    /// <summary>
    /// Display values are shifted by one, so internal level 0 shows as level 1 and its next as 2.
    /// </summary>
    public int CurrentLevelForView => _currentlevel + 1;
    public int NextLevelForView => _currentlevel + 2;
}
