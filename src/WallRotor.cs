/*
 * Places one wall on a rotor: it swaps the prefab under the root, turns the rotor to the given
 * angle and sets the wall _range units back along local Z.
 */
using UnityEngine;

public class WallRotor : MonoBehaviour
{
    [SerializeField] private Transform _rotorWallRoot;

    private WallBlock _currentWallBlock;

    public void SetWall(float range, float addonDegree, BlockWallType type, WallsData wallsProvider)
    {
        var wallPrefab = wallsProvider.GetWallPrefabBySize(type);
        // A type with no prefab leaves the rotor and its current wall as they were.
        if (wallPrefab == null)
            return;
        transform.localRotation = Quaternion.Euler(0, addonDegree, 0);
        if (_rotorWallRoot.childCount > 0)
        {
            // Only the first child is destroyed, and Destroy takes effect at the end of the frame.
            Destroy(_rotorWallRoot.GetChild(0).gameObject);
            _currentWallBlock = null;
        }

        _currentWallBlock = Instantiate(wallPrefab, _rotorWallRoot);
        _rotorWallRoot.localRotation = Quaternion.identity;
        _rotorWallRoot.localPosition = new Vector3(0, 0, -range);
    }
}
