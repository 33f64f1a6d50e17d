/*
 * Countdown display: StartTimer cancels any running countdown, activates the lose screen and this
 * object, then drains the fill image and shows the whole seconds left before invoking the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerCircle : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Text _text;

    [SerializeField] private LoseScreen _loseScreen;
    
    public void StartTimer(float timer, Action callback)
    {
        StopAllCoroutines();
        _loseScreen.gameObject.SetActive(true);
        gameObject.SetActive(true);
        StartCoroutine(TimerCoroutine(timer, callback));
    }

    /// <summary>
    /// Fill runs from 1 to 0 and the text truncates, so 2.7 s left shows 2. A timer of zero or less
    /// skips the loop and calls back during StartTimer.
    /// </summary>
    IEnumerator TimerCoroutine(float timer, Action callback)
    {
        var timeToEnd = Time.time + timer;
        while (timeToEnd > Time.time)
        {
            _image.fillAmount = (timeToEnd - Time.time) / timer;
            _text.text = ((int) (timeToEnd - Time.time)).ToString();
            yield return null;
        }
        callback();
    }
}
