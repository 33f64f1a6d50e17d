/*
 * Asset holding shared animation curves, exposed read-only; the Flashing curve drives the flash a
 * ColorizableSide plays when it is painted again.
 */
using UnityEngine;

public class AnimationCurvesSet : ScriptableObject
{
    [SerializeField] private AnimationCurve _rotateWithInertia;
    [SerializeField] private AnimationCurve _bounce;
    [SerializeField] private AnimationCurve _flashing;
    public AnimationCurve Flashing { get { return _flashing; } }
    public AnimationCurve Bounce { get { return _bounce; } }
    public AnimationCurve RotateWithInertia { get { return _rotateWithInertia; } }
    [SerializeField] private float bounceTime;
}
