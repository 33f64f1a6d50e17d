/*
 * Turns its transform about the Y axis with an eased 0.8 s coroutine. TurnFront and TurnBack work
 * out the turn that reaches 360 or 180 degrees, and each new turn stops the one in progress. With
 * _debugAnimate set, Start repeats a fixed _degreeToRotate turn every 1.5 s.
 */
using System.Collections;
using UnityEngine;

public class RotationTranslator : MonoBehaviour
{
    private float _time = 0.8f;
    [SerializeField] private float _degreeToRotate = 180;
    [SerializeField] private AnimationCurve _animationCurve;
    [SerializeField] private bool _debugAnimate;

    private float _frontDegree = 360;
    private float _backDegree = 180;

    /// <summary>
    /// Turns by the difference to 360, so from 180 it rotates +180 to face front; from 0 it stays.
    /// </summary>
    public void TurnFront()
    {
        var currentDegree = transform.rotation.eulerAngles.y;
        var toTurn = (_frontDegree - currentDegree) % 360;
        StopAllCoroutines();
        StartCoroutine(RotateTo(toTurn));
    }

    public void TurnBack()
    {
        var currentDegree = transform.rotation.eulerAngles.y;
        var toTurn = _backDegree - currentDegree;

        // Wraps a negative difference into a forward turn; at 270 degrees, 180 - 270 = -90 becomes
        // 270.
        if (toTurn < 0)
        {
            toTurn = 360 + toTurn;
        }
        
        StopAllCoroutines();
        StartCoroutine(RotateTo(toTurn));
    }

    private IEnumerator RotateTo(float degree)
    {
        var rotation = transform.rotation.eulerAngles;
        var nextRotation = rotation;
        // The turn is added to the raw Euler angles, so the lerp sweeps the full amount; from 90
        // by 270 it passes through 180 and 270.
        nextRotation.y += degree;

        var startTime = Time.time;

        while (Time.time < _time + startTime)
        {
            var way = (Time.time - startTime) / _time;
            var point = Vector3.LerpUnclamped(rotation, nextRotation, _animationCurve.Evaluate(way));
            transform.rotation = Quaternion.Euler(point);

            yield return null;
        }

        // Snaps to the exact target, because the last frame inside the loop has progress below 1.
        transform.rotation = Quaternion.Euler(nextRotation);
    }

    private IEnumerator Rotate()
    {
        var rotation = transform.rotation.eulerAngles;
        var nextRotation = rotation;
        nextRotation.y += _degreeToRotate;

        var startTime = Time.time;

        while (Time.time < _time + startTime)
        {
            var way = (Time.time - startTime) / _time;
            var point = Vector3.LerpUnclamped(rotation, nextRotation, _animationCurve.Evaluate(way));
            transform.rotation = Quaternion.Euler(point);

            yield return null;
        }

        transform.rotation = Quaternion.Euler(nextRotation);
    }

    private IEnumerator Start()
    {
        if (!_debugAnimate)
        {
            yield return null;
        }
        else
        {
            Debug.Log("START");

            while (true)
            {
                yield return new WaitForSeconds(1.5f);
                // Each turn starts without stopping earlier ones; the 1.5 s gap is longer than the
                // 0.8 s turn, so the turns do not overlap.
                StartCoroutine(Rotate());
            }
        }
    }
}
