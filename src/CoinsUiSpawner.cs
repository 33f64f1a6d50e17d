/*
 * Flies coin images across the UI canvas. SpawnCoins starts count staggered coroutines; each one
 * spawns a coin at a random point in the spawn zone and moves it to the target rect over
 * _timeToSlide. The callback receives 1 as each coin arrives, so it runs count times in total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsUiSpawner : SingletonMonobeh<CoinsUiSpawner>
{
    [SerializeField] private RectTransform _coinsSpawnZone;
    [SerializeField] private RectTransform _toInstantiate;
    [SerializeField] private Canvas _canvas;
    [SerializeField] private RectTransform _targetRect;
    [SerializeField] private AnimationCurve _animationCurve;
    [SerializeField] private float _timeToSlide = 0.93f;

    public void SpawnCoins(int count, System.Action<int> callback)
    {
        // Spreads the start times over one slide time: count 3 with 0.93 s starts the coins at 0,
        // 0.31 and 0.62 s. With count 0 the loop never runs.
        float delay = _timeToSlide / count;
        for (int i = 0; i < count; i++)
        {
            StartCoroutine(MoveCoin(_timeToSlide,delay*i, callback));
        }
    }

    private IEnumerator MoveCoin(float time, float delayTime, System.Action<int> callback)
    {
        yield return new WaitForSeconds(delayTime);
        Vector2 min = _coinsSpawnZone.rect.min + _coinsSpawnZone.anchoredPosition;
        Vector2 max = _coinsSpawnZone.rect.max + _coinsSpawnZone.anchoredPosition;
        float x = Random.Range(min.x, max.x);
        float y = Random.Range(min.y, max.y);
        RectTransform coin = Instantiate(_toInstantiate, _canvas.transform);
        coin.anchoredPosition = new Vector3(x, y, 0);
        Vector3 coinStart = coin.position;
        float whenFinish = Time.time + time;
        // The target is read once, so each coin flies to where the target was when that coin
        // spawned.
        Vector3 target = _targetRect.position;
        while (whenFinish>Time.time)
        {
            float way = 1-(whenFinish - Time.time) / time;
            float upWay = Mathf.LerpUnclamped(coinStart.y, target.y, way);
            // Height moves linearly while the horizontal position follows the curve, so the curve
            // bends the path sideways; the unclamped lerp lets curve values outside 0..1
            // overshoot.
            float sideWay = Mathf.LerpUnclamped(coinStart.x, target.x, _animationCurve.Evaluate(way));
            coin.position = new Vector2(sideWay, upWay);
            yield return null;
        }
        if (callback !=null) callback(1);
        Destroy(coin.gameObject);
    }
}
