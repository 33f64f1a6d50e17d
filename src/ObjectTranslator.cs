/*
 * Moves a transform between marker transforms. Show and ShowFlashed snap it to _base or
 * _baseFlashed and activate it. Hide either snaps it to _hided at once or slides it there over
 * _timeToSlide seconds along the _hide curve. Every call stops any slide in progress, and the hide
 * callback is extended so the object is deactivated at the end.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObjectTranslator : MonoBehaviour
{
    [SerializeField] private AnimationCurve _show;
    [SerializeField] private AnimationCurve _hide;
    [SerializeField] private Transform _hided;
    [SerializeField] private Transform _base;
    [SerializeField] private Transform _baseFlashed;
    [SerializeField] private float _timeToSlide = 0.5f;

    /// <summary>
    /// Normalized progress toward an end time; with length 0.5 and 0.2 s left it gives 1 - 0.4 =
    /// 0.6.
    /// </summary>
    private float Way(float whenEnd, float length)
    {
        return 1f - (whenEnd - Time.time) / length;
    }

    private IEnumerator MoveNext(float time, Transform tr, Transform start, Transform end,
        AnimationCurve curve, Action callback)
    {
        var timeToEnd = Time.time + time;

        while (timeToEnd > Time.time)
        {
            var way = Way(timeToEnd, time);

            if (curve != null)
            {
                way = curve.Evaluate(way);
            }

            // The markers' positions are read again each frame, so the slide follows them if they
            // move.
            tr.position = Vector3.Lerp(start.position, end.position, way);
            yield return null;
        }

        callback?.Invoke();
    }

    public void ShowFlashed(Transform tr, bool instant = false, Action action = null)
    {
        StopAllCoroutines();
        tr.position = _baseFlashed.position;
        tr.gameObject.SetActive(true);
    }

    public void Show(Transform tr, bool instant = false, Action action = null)
    {
        StopAllCoroutines();
        tr.position = _base.position;
        tr.gameObject.SetActive(true);
    }

    public void Hide(Transform tr, bool instant = false, Action action = null)
    {
        StopAllCoroutines();
        // The deactivation is appended after the caller's callback, so it runs second on both
        // paths and still works when action is null.
        action += () => { tr.gameObject.SetActive(false); };

        // Instant hide moves the object to the hidden point and runs the callback at once.
        if (instant)
        {
            tr.position = _hided.position;
            action();
            return;
        }

        StartCoroutine(MoveNext(_timeToSlide, tr, _base, _hided, _hide, action));
    }
}
