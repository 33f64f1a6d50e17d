/*
 * Stores a difficulty set index and the rotation sequence ids chosen for a level's parts, reusing
 * ids cyclically when parts outnumber them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
[DataContract]
public class DifficultySetup
{
    [DataMember]
    public int difficultyLevel;
    [DataMember]
    public int levelNumber = -1;
    [DataMember]
    public List<int> indicesSequence = new List<int>();

    public string ToString(int partIndex)
    {
        return string.Format("{0}-{1}", difficultyLevel.ToString(), GetSeqIndex(partIndex).ToString());
    }

    public int GetSeqIndex(int partIndex)
    {
        // E.g. part 5 with 3 ids reads index 2; an empty list makes the modulo throw.
        return indicesSequence[partIndex % indicesSequence.Count];
    }

    public int LastId
    {
        get
        {
            if (indicesSequence.Count == 0)
            {
                return 0;
            }
            return indicesSequence[indicesSequence.Count - 1];
        }
    }
}
