/*
 * Shows and stores the player's coin total, saving it to PlayerPrefs under "Coins" on every
 * change. A change of exactly one coin updates the text at once with a pulse. Larger changes run
 * ChangeCount, which saves the new total immediately and then counts the displayed number toward
 * it over _time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class CoinsCountView : MonoBehaviour
{
    private int _count;
    [SerializeField] private Text _coinsCount;
    public int Count { get { return _count; } }

    [SerializeField] private Animation _pulse;

    public void LoadCoinsCount()
    {
       // 11111111 is the value used when no saved total exists.
       _count = PlayerPrefs.GetInt("Coins", 11111111);
        UpdateView();
    }

    private System.Collections.IEnumerator ChangeCount(int countFrom, int count, float time = 1f)
    {
        float endTime = Time.time + time;
        _count += count;
        UpdateSave();
        while (endTime >= Time.time)
        {
            if (!_pulse.isPlaying) _pulse.Play();
            // Affects the display only: starting from 100 with count 50 and time 1, after 0.4 s
            // the text shows 100 + 50 * 0.4 = 120, without digit grouping.
            _coinsCount.text = ((int)(countFrom + count * (1 - (endTime - Time.time)/time))).ToString();
            yield return null;
        }
        // Ends on the exact saved total, shown in the grouped ru-RU format.
        UpdateView();
    }

    private void UpdateView()
    {
        _coinsCount.text = _count.ToString("N0",CultureInfo.GetCultureInfo("ru-RU"));
    }

    private float _time = 1f;
    public void AddCoins(int count)
    {
        if (count == 1) {
            _pulse.Play();
            _count++;
            UpdateSave();
            UpdateView(); return;
        }
        StartCoroutine(ChangeCount(_count, count, _time));
    }

    private void UpdateSave()
    {
        PlayerPrefs.SetInt("Coins", _count);
    }

    public void RemoveCoins(int count)
    {
        if (count == 1) {
            _pulse.Play();
            _count--;
            UpdateSave();
            UpdateView(); return;
        }
        // A negative count makes ChangeCount count down.
        StartCoroutine(ChangeCount(_count, -count, _time));
    }
}
