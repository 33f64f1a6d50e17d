/*
 * Serialized data for one orbit: which wall types it holds and the rotation sequence it plays.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbitScenario
{
    [SerializeField] private BlockWallType[] _walls;
    [SerializeField] private RotationSequence _sequence = new RotationSequence();

    public BlockWallType[] Walls => _walls;
    public RotationSequence Sequence => _sequence;
}
