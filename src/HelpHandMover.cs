/*
 * Sweeps a hand pointer from the input manager's top screen point to its bottom point as a hint.
 * While enabled, a new one-second sweep starts every second, and each sweep reads both points when
 * it begins. Stop hides the pointer and halts all coroutines, the repeating loop included. Play
 * shows the pointer and runs one sweep.
 */
using UnityEngine;
using System.Collections;
public class HelpHandMover : MonoBehaviour
{
    [SerializeField] RectTransform _handPointer;
    float _time = 1f;
    private Vector2 StartPosition {get{ return SingletonMonobeh<InputManager>.Instance.TopPosOnScreen;}}
    private Vector2 EndPosition {get{ return SingletonMonobeh<InputManager>.Instance.BotPosOnScreen;}}

    public void Stop()
    {
        _handPointer.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    public void Play()
    {
        _handPointer.gameObject.SetActive(true);
        StartCoroutine(Translate());
    }

    void OnEnable()
    {
        StartCoroutine(PlayAllTime());
    }

    IEnumerator PlayAllTime()
    {
        while (true)
        {
            StartCoroutine(Translate());
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator Translate()
    {
        Vector2 start = StartPosition;
        Vector2 end = EndPosition;

        float whenFinish = Time.time + _time;
        while (whenFinish > Time.time)
        {
            // With _time at 1, a frame 0.25 s into the sweep gives t = 0.25.
            float t = 1 - (whenFinish - Time.time) / _time;

            Vector2 currentPosition = Vector2.LerpUnclamped(start,end,t);
            _handPointer.position = currentPosition;

            yield return null;
        }
        yield return null;
    }
}
