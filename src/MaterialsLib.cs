/*
 * Asset listing MaterialSettings entries, read by index and by count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class MaterialsLib : ScriptableObject
{
    [SerializeField] private List<MaterialSettings> _lib = new List<MaterialSettings>();

    public MaterialSettings GetMaterialByIndex(int index)
    {
        // The list indexer throws when the index is out of range.
        return _lib[index];
    }
    public int Count => _lib.Count;
}
