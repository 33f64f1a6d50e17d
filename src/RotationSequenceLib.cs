/*
 * ScriptableObject asset holding rotation sequences that are fetched by list index; an index
 * outside the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationSequenceLib : ScriptableObject {
    [SerializeField]
    private List<RotationSequence> _sequences = new List<RotationSequence>();

    public RotationSequence GetByIndex(int index) {
        return _sequences[index];
    }
}
