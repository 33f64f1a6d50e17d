/*
 * Spins its transform about world up at its own position with the same speed formula as
 * ObjectSequenceRotator, scaled by a multiplier. StopRotation eases the multiplier from its
 * current value to zero over the given seconds; a new call stops the previous ramp.
 */
using System.Collections;
using UnityEngine;

public class ObjectSpeedRotator : MonoBehaviour
{
    public float rotationSpeed = 30f;
    float _currentSpeedMultiplier = 0;
    float _constantSpeed;

    void Update()
    {
        // RotateAround takes degrees; e.g. rotationSpeed 30, config speed 1, multiplier 1 and
        // ContinueMultiplier 1 give 90 degrees per second.
        transform.RotateAround(transform.position, Vector3.up, 3f * Time.deltaTime * rotationSpeed * SingletonMonobeh<GameManager>.Instance.Config.game_settings.rotation_speed * _currentSpeedMultiplier * SingletonMonobeh<GameManager>.Instance.ContinueMultiplier);
    }

    public float CurrentSpeedMultiplier => _currentSpeedMultiplier;

    public void StopRotation(float time)
    {
        StopAllCoroutines();
        StartCoroutine(StopRotationSequence(time));
    }

    public void StartRotation(float time)
    {
        StopAllCoroutines();
    }

    public void InitWithSpeed(float speed)
    {
        _constantSpeed = speed;
    }

    IEnumerator StartRotationSequence(float time)
    {
        float timeToChangeSpeed = time;
        float timeToNextChange = Time.time + timeToChangeSpeed;
        float currentSpeed = _currentSpeedMultiplier;
        while (Time.time < timeToNextChange)
        {
            _currentSpeedMultiplier = Mathf.Lerp(0, currentSpeed, 1f - (timeToNextChange - Time.time) / timeToChangeSpeed);
            yield return null;
        }
        yield break;
    }

    IEnumerator StopRotationSequence(float time)
    {
        float timeToChangeSpeed = time;
        float timeToNextChange = Time.time + timeToChangeSpeed;
        float currentSpeed = _currentSpeedMultiplier;
        while (Time.time < timeToNextChange)
        {
            // The factor goes 0 to 1 over time; e.g. from 2 over 1 second, the multiplier is 1
            // after half a second.
            _currentSpeedMultiplier = Mathf.Lerp(currentSpeed, 0, 1f - (timeToNextChange - Time.time) / timeToChangeSpeed);
            yield return null;
        }
    }
}
