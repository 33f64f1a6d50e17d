/*
 * Spins its transform about world up at its own position by multiplier × SpeedCoef × deltaTime
 * each frame. A coroutine drives the multiplier through a RotationSequence: ramp up over
 * time_to_change_speed, hold for the phase time, ramp down, wait time_to_wait, then the next
 * phase, forever. StopRotation ramps from the current multiplier to zero. Each start stops the
 * running coroutine first, so a single coroutine drives the multiplier.
 */
using System.Collections;
using UnityEngine;

public class ObjectSequenceRotator : MonoBehaviour
{
    public float rotationSpeed = 30f;
    private RotationSequence _lastRotationSequence;
    float _currentSpeedMultiplier = 0;

    public float CurrentSpeedMultiplier => _currentSpeedMultiplier;

    public void SetRotationSequence(RotationSequence sequence)
    {
        // Timings are read from the game config at call time; the sequence is stored for Continue.
        _lastRotationSequence = sequence;
        float timeChangeSpeed = SingletonMonobeh<GameManager>.Instance.Config.game_settings.time_to_change_speed;
        float timeToWait = SingletonMonobeh<GameManager>.Instance.Config.game_settings.time_to_wait;
        SetRotationSequence(sequence, timeChangeSpeed, timeToWait);
    }

    public void Continue()
    {
        // Restarts the stored sequence: the multiplier drops to 0 and the counter starts again at
        // 0.
        SetRotationSequence(_lastRotationSequence);
    }

    private void SetRotationSequence(RotationSequence sequence, float timeToChangeSpeed, float timeToWait)
    {
        StopAllCoroutines();
        StartCoroutine(StartSequence(sequence, timeToChangeSpeed, timeToWait));
    }

    public void StopRotation(float time)
    {
        StopAllCoroutines();
        StartCoroutine(StopRotationSequence(time));
    }

    IEnumerator StopRotationSequence(float time)
    {
        float timeToChangeSpeed = time;
        float timeToNextChange = Time.time + timeToChangeSpeed;
        float currentSpeed = _currentSpeedMultiplier;
        while (Time.time < timeToNextChange)
        {
            // The factor goes from 0 to 1; e.g. time 1 and multiplier 2 give 1 halfway through.
            _currentSpeedMultiplier = Mathf.Lerp(currentSpeed, 0, 1f - (timeToNextChange - Time.time) / timeToChangeSpeed);
            yield return null;
        }
    }
    private IEnumerator StartSequence(RotationSequence sequence, float timeToChangeSpeed, float timeToWait)
    {
        int counter = 0;

        RotationPhase phase = sequence.GetNextPhase(ref counter);
        _currentSpeedMultiplier = 0;

        // A phase with zero time sets its speed at once and ends the coroutine, which leaves a
        // constant spin with no ramps.
        if (System.Math.Abs(phase.time) < float.Epsilon)
        {
            _currentSpeedMultiplier = phase.speed;
            yield return null;
            yield break;
        }

        while (true)
        {
            float timeToNextChange = Time.time + timeToChangeSpeed;
            while (Time.time < timeToNextChange)
            {
                // Ramp up from 0 to the phase speed; counter is carried by ref across GetNextPhase
                // calls.
                _currentSpeedMultiplier = Mathf.Lerp(0, phase.speed, 1f - (timeToNextChange - Time.time) / timeToChangeSpeed);
                yield return null;
            }
            timeToNextChange = Time.time + phase.time;
            _currentSpeedMultiplier = phase.speed;
            while (timeToNextChange > Time.time)
            {
                yield return null;
            }
            // Ramp down to 0 over the same change time.
            timeToNextChange = Time.time + timeToChangeSpeed;
            while (Time.time < timeToNextChange)
            {
                _currentSpeedMultiplier = Mathf.Lerp(phase.speed, 0, 1f - (timeToNextChange - Time.time) / timeToChangeSpeed);
                yield return null;
            }
            phase = sequence.GetNextPhase(ref counter);
            // Stays near zero for time_to_wait before the next phase's ramp.
            timeToNextChange = Time.time + timeToWait;
            while (Time.time < timeToNextChange)
            {
                yield return null;
            }
        }
    }

    private float Degree => _currentSpeedMultiplier * Time.deltaTime * SpeedCoef;
    /// <summary>
    /// Example: rotationSpeed 30, config rotation_speed 1 and ContinueMultiplier 1 give 90, so
    /// multiplier 1 at 60 fps turns 1.5 degrees per frame.
    /// </summary>
    public float SpeedCoef => 3f * rotationSpeed * SingletonMonobeh<GameManager>.Instance.Config.game_settings.rotation_speed * SingletonMonobeh<GameManager>.Instance.ContinueMultiplier;

    private void Update()
    {
        // Rotating about its own position changes only the rotation, never the position.
        transform.RotateAround(transform.position, Vector3.up, Degree);
    }
}
