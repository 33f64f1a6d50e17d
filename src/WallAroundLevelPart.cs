/*
 * Spins a wall part about its own vertical axis in step with the current capsule, and plays its
 * animation on PlayBlock.
 */
using UnityEngine;

public class WallAroundLevelPart : MonoBehaviour
{
    [SerializeField] private Animation _animation;
    
    private float _speed => SingletonMonobeh<GameManager>.Instance.Config.game_settings.wall_rotation_speed;
    
    public void PlayBlock()
    {
        _animation.Play();
    }

    void Update()
    {
        ObjectSequenceRotator core =  SingletonMonobeh<GameLevelObject>.Instance.CurrentCapsule;
        // The part stays still while there is no current capsule.
        if (core == null)
            return;
        // The rate is -3 times the wall speed, the capsule rotationSpeed, the global
        // rotation_speed, the capsule speed multiplier and the continue multiplier, so positive
        // factors turn it the opposite way.
        transform.RotateAround(transform.position, Vector3.up, (-3.0f * _speed)
                                                               * Time.deltaTime * core.rotationSpeed
                                                               * SingletonMonobeh<GameManager>.Instance.Config
                                                                   .game_settings.rotation_speed
                                                               * core.CurrentSpeedMultiplier
                                                               * SingletonMonobeh<GameManager>.Instance.ContinueMultiplier);
    }
}
