/*
 * Looks up a wall prefab by the block type's byte value and returns null when that value is out of
 * range.
 */
using UnityEngine;

public class WallsData : ScriptableObject
{
    [SerializeField] private WallBlock[] _blocks;

    public WallBlock GetWallPrefabBySize(BlockWallType type)
    {
        return (byte) type < _blocks.Length ? _blocks[(byte) type] : null;
    }
}
