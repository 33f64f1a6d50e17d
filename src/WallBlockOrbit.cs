/*
 * Sets up walls orbiting a rotator. Init applies a scenario's rotation sequence and places one
 * rotor per wall evenly around a circle of radius _range, while a null scenario clears all rotors.
 * Stopping and resuming rotation go to the rotator.
 */
using System;
using UnityEngine;

public class WallBlockOrbit : MonoBehaviour
{
    [SerializeField] private float _range;
    [SerializeField] private ObjectSequenceRotator _rotator;

    [SerializeField] private WallsData _wallsProvider;

    [SerializeField] private MultipleSimilarRotors _rotors = new MultipleSimilarRotors();

    public void Activate(bool val)
    {
        _rotors.ActivateRoot(val);
    }
    public void Init(OrbitScenario scenario)
    {
        if (scenario == null)
        {
            _rotors.SetCount(0);
            return;
        }

        Init(scenario.Walls, scenario.Sequence);
    }

    public void StopRotateCurrent()
    {
        _rotator.StopRotation(SingletonMonobeh<GameManager>.Instance.Config.game_settings.time_to_change_speed);
    }

    public void ContinueRotate()
    {
        _rotator.Continue();
    }

    private void Init(BlockWallType[] walls, RotationSequence sequence)
    {
        _rotator.SetRotationSequence(sequence);
        // The rotor count is set before Items is read, so the list has one entry per wall.
        _rotors.SetCount(walls.Length);
        var list = _rotors.Items;
        // Walls are spread evenly from a random start angle: three walls starting at 100 degrees
        // sit at 100, 220 and 340.
        float startAngle = UnityEngine.Random.value * 360;
        float step = 360.0f / walls.Length;
        for (int i = 0; i < walls.Length; i++)
        {
            var type = walls[i];
            list[i].SetWall(_range, startAngle + i * step, type, _wallsProvider);
        }
    }
}
