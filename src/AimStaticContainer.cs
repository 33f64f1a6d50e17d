/*
 * Positions and animates an aim target. Init places the movable container from an AimConfig,
 * scales the scalable container and parks _aimRoot on it. Show slides _aimRoot to the hit position
 * over _time and then fires the Moved trigger; Hide stops any slide and moves it back. Hitted
 * plays the hit trigger together with a medium haptic pulse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AimStaticContainer : MonoBehaviour
{
    [SerializeField] private Transform _movableContainer;
    [SerializeField] private Transform _scalableContainer;
    [SerializeField] private Transform _onHitPosition;
    [SerializeField] private Transform _aimRoot;
    [SerializeField] private float _time = .3f;
    [SerializeField] private Animator _animator;
    [SerializeField] private ScoreField[] _scoreFields;
    public ScoreField[] ScoreFields { get { return _scoreFields; } }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("AIM HITTED");
    }

    public void ClearLight()
    {
        foreach (ScoreField item in _scoreFields)
        {
            item.ClearLight();
        }
    }

    #region Animation
    private void Moved()
    {
        // Each trigger resets the other one first, so a trigger set earlier cannot fire after this
        // one.
        _animator.ResetTrigger("Hitted");
        _animator.SetTrigger("Moved");
    }

    public void Hitted()
    {
        TapticBroker.Vibrate(TaptickValue.ImpactMedium);
        _animator.ResetTrigger("Moved");
        _animator.SetTrigger("Hitted");
    }
    #endregion

    public void Init(AimConfig config)
    {
        _movableContainer.localPosition = new Vector3(0, config.paddingY, config.paddingZ);
        _scalableContainer.localScale = Vector3.one * config.scale;
        ClearLight();
        // Runs after the position and scale change, so _aimRoot starts on the container's new
        // world position.
        _aimRoot.position = _scalableContainer.position;
    }

    public void Show()
    {
        StartCoroutine(MoveNext(_time, _aimRoot, _scalableContainer, _onHitPosition, null,
            () =>
            {
                Moved();
            }));
    }

    public void Hide()
    {
        StopAllCoroutines();
        // StartCoroutine fails on an inactive object, so the return slide is skipped when this
        // object or a parent is off.
        if (gameObject.activeInHierarchy)
            StartCoroutine(MoveNext(_time, _aimRoot, _onHitPosition, _scalableContainer, null, null));
    }

    private float Way(float whenEnd, float length)
    {
        // Returns the fraction of the span already elapsed: with length 0.3 and 0.2 s left, 1 -
        // 0.2/0.3 = 0.33.
        return 1 - (whenEnd - Time.time) / length;
    }

    private IEnumerator MoveNext(float time, Transform tr, Transform start, Transform end, AnimationCurve curve, Action callback)
    {
        float timeToEnd = Time.time + time;
        while (timeToEnd > Time.time)
        {
            float way = Way(timeToEnd, time);
            if (curve != null)
                way = curve.Evaluate(way);

            // Start and end positions are read every frame, so the slide follows them if they move
            // during it.
            tr.position = Vector3.Lerp(start.position, end.position, way);
            yield return null;
        }
        // The loop exits before way reaches 1, so the end point is set here.
        tr.position = end.position;
        if (callback != null) callback();
    }
}
