/*
 * Tracks a streak of projectile hits on a slider. Once the streak is complete, a button can spend
 * it to spawn coins around the current capsule. The state goes from None to Achieved on the third
 * hit, then to OnBurst on click, and back to None when the burst is deactivated or reset.
 * GameManager events drive hits, misses and part changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class BonusLevel : MonoBehaviour
{
    /// <summary>
    /// A miss resets progress only in None, so a completed streak or a running burst survives
    /// misses.
    /// </summary>
    public void OnProjectileResult(bool hit)
    {
        if (hit)
        {
            AddProgress();
        }
        else
        {
            if (_state == BonusLevelState.None)
            {
                ClearProgress();
            }
        }
    }

    /// <summary>
    /// Dropping Achieved to None first lets the final check clear the streak; during a burst,
    /// Deactivate already returns to None and clears.
    /// </summary>
    public void TotalClear()
    {
        if (_state == BonusLevelState.Achieved)
        {
            _state = BonusLevelState.None;
        }
        Deactivate();
        if (_state == BonusLevelState.None)
        {
            ClearProgress();
        }
    }

    /// <summary>
    /// Acts only during a burst; coins that compare equal to null, as destroyed Unity objects do,
    /// are skipped.
    /// </summary>
    public void Deactivate()
    {
        if (_state == BonusLevelState.OnBurst)
        {
            _state = BonusLevelState.None;
            foreach (var c in _coins)
            {
                if (!c.Equals(null))
                {
                    c.Deactivate();
                }
            }
            _coins.Clear();
            ClearProgress();
        }
    }

    public bool OnBurst
    {
        get
        {
            return _state == BonusLevelState.OnBurst;
        }
    }

    [SerializeField] private Coin _coinToSpawn;
    [SerializeField] private Slider _slider;
    [SerializeField] private Button _button;
    [SerializeField] private RectTransform _bg;
    [SerializeField] private BonusLevelState _state;

    List<Coin> _coins = new List<Coin>();

    enum BonusLevelState
    {
        None,
        Achieved,
        OnBurst,
    }

    private void OnClick()
    {
        Debug.Log("CLICK BONUS");
        bool canWork = TryActivate();
        if (canWork)
        {
            // Shown after TryActivate, because the ClearProgress call inside it hides the
            // background.
            _bg.gameObject.SetActive(true);
            SpawnCoins();            
        }
    }

    private bool TryActivate()
    {
        if (CanBeActivated())
        {
            _state = BonusLevelState.OnBurst;
            ClearProgress();
            return true;
        }
        return false;
    }

    private void SpawnCoins()
    {
        // Ten positions are requested, but one coin is spawned per position actually returned.
        int count = 10;
        bool mainCoin = GameManager.Instance.CurrentCoin != null;

        var positions = SphereDrawer.Instance.PositionsToSpawn(count, GameLevelObject.Instance.CurrentCapsule.transform, mainCoin);
        for (int i = 0; i < positions.Count; i++)
        {
            // Parented to the capsule so the coins follow its movement and rotation.
            var coin = Instantiate(_coinToSpawn, positions[i], Quaternion.identity, GameLevelObject.Instance.CurrentCapsule.transform);
            AddCoin(coin); 
        }
    }

    private void Awake()
    {
        _button.onClick.AddListener(OnClick);
        GameManager.Instance.OnProjectileAchieve += OnProjectileResult;
        // Showing a new part ends only a running burst and keeps the streak; otherwise everything
        // is reset.
        GameManager.Instance.OnPartChanged += info => { if (info.show) Deactivate(); else TotalClear(); };
    }

    private void OnDestroy()
    {
        _button.onClick.RemoveAllListeners();
    }

    private void UpdateSlider()
    {
        // Fraction of the streak filled, e.g. 2 hits of 3 gives about 0.67.
        _slider.value = (float)_currentProgress / AchieveCountTarget;
    }

    private int AchieveCountTarget
    {
        get
        {
            int result = 3;
            if (result == 0)
            {
                result = 1;
            }
            return result;
        }
    }

    private void AddProgress()
    {
        if (_state == BonusLevelState.None)
        {
            _currentProgress++;
            UpdateSlider();
            if (_currentProgress == AchieveCountTarget)
            {
                _state = BonusLevelState.Achieved;
            }
        }
    }

    private bool CanBeActivated()
    {
        return _currentProgress >= AchieveCountTarget;
    }


    int _currentProgress;

    private void ClearProgress()
    {
        _bg.gameObject.SetActive(false);
        _currentProgress = 0;
        UpdateSlider();
    }

    private void AddCoin(Coin coin)
    {
        _coins.Add(coin);
    }
}
