/*
 * Runs a level as a sequence of parts. LevelStart(LevelSet) stores the set and its part count,
 * resets per-level state and calls TryChangePart, which loads the next part, picks a wall
 * scenario, places the part with a rotation sequence and refills the shot count. Each frame Update
 * calls TrySpawn, which creates a waiting projectile; ThrowWithPower launches it, and hits or
 * misses come back through OnProjectileResult. A finished part goes through OnFinishPart and
 * OnFinish and then waits for a tap; running out of shots leads through OnFinishGameLose to the
 * GameOver coroutine, which a rewarded continue or a coin buyout can undo. The _inTransition and
 * _lost flags keep finishing, losing and spawning from overlapping, and SetIncCount clears both.
 */
using nl.DTT.LanguageManager.Managers;
using nl.DTT.Utils.Behaviours;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : SingletonMonobeh<GameManager>
{
    [SerializeField] private AnimationCurvesSet _set;
    [SerializeField] private PrefabsLib _prefabsLib;
    [SerializeField] private GameConfigDefaultValues _defaultValues;
    private LevelSet _levelSet;
    [SerializeField] private LoseScreen _loseWindow;
    [SerializeField] private TimerCircle _timerCircle;
    [SerializeField] private JsonPathsAndUrls pathsAndUrls;
    /// <summary>
    /// Index of the next part to load. Once a part is loaded it is one past the part in play,
    /// because TryChangePart post-increments it.
    /// </summary>
    private int _currentPartIndex = 0;
    [SerializeField] private UnityStandardAssets.ImageEffects.BlurOptimized _blurOptimized;
    private Coin _currentCoin;
    [SerializeField] private Coin _coinToSpawn;
    [SerializeField] private Toggle _trajectoryToggle;
    /// <summary>
    /// Stays null until DebugTrajectoryOn first reads the saved value from PlayerPrefs.
    /// </summary>
    private bool? _debugTrajectoryOn;
    private GameConfig _config = new GameConfig();
    private System.Random _colorsRandom = new System.Random();
    private string _currentScenarioSequenceText = "";
    [SerializeField] private OrbitsController _orbitsController;

    #region Button Events

    /// <summary>
    /// Restarts through PhasesManager rather than calling LevelStart directly, and logs the replay
    /// choice from the out-of-paint screen.
    /// </summary>
    public void LevelRestartButton()
    {
        PhasesManager.Instance.StartLevel();
        AnalyticsBroker.OutOfPaintAction(OutOfPaintAction.Replay);
    }

    /// <summary>
    /// Resets per-level state before loading part zero: turns blur off, sets the counters to 0,
    /// stops pending coroutines such as a waiting GameOver, hides the lose window and destroys the
    /// level object's current part. TryChangePart then raises _partCounter to 1 and loads index 0.
    /// </summary>
    public void LevelStart()
    {
        TurnOffBlur();
        _partCounter = 0;
        _tapToNextPartActivatables.Disable();
        StopAllCoroutines();

        _loseWindow.Hide();

        _currentPartIndex = 0;

        SingletonMonobeh<GameLevelObject>.Instance.DestroyCurrent();

        TryChangePart();
    }

    /// <summary>
    /// MergeScenes moves the LanguageManager's scene objects into this scene, so the LoadScene
    /// reload that follows replaces them along with everything else.
    /// </summary>
    public void RestartGame()
    {
        SceneManager.MergeScenes(LanguageManager.Instance.gameObject.scene, gameObject.scene);

        SceneManager.LoadScene(gameObject.scene.name);
    }

    /// <summary>
    /// Wipes every PlayerPrefs key, including the saved Trajectory toggle, before reloading.
    /// </summary>
    public void ClearAllProgress()
    {
        PlayerPrefs.DeleteAll();
        RestartGame();
    }

    /// <summary>
    /// A set with infinite shots hides the projectile counter. PartsCount becomes the target
    /// reported in part-change events.
    /// </summary>
    public void LevelStart(LevelSet levelSet)
    {
        if (levelSet.InfinityInc)
        {
            ProjectilesCountActivatable.Disable();
        }
        else
        {
            ProjectilesCountActivatable.Enable();
        }
        _levelSet = levelSet;
        _targetParts = levelSet.PartsCount;
        LevelStart();
    }
    #endregion

    private void TurnOnBlur()
    {
        _blurOptimized.enabled = true;
    }

    private void TurnOffBlur()
    {
        _blurOptimized.enabled = false;
    }

    /// <summary>
    /// The field is nulled after Destroy so that SpawnCoin's null check allows a new coin.
    /// </summary>
    public void DestroyCurrentCoin()
    {
        if (_currentCoin != null)
        {
            Destroy(_currentCoin.gameObject);

            _currentCoin = null;
        }
    }

    public void SpawnCoin()
    {
        // At most one coin a part, placed by the sphere drawer on the capsule so it turns with it.
        if (_currentCoin == null && _currentPart.CanSpawnCoin())
        {
            Transform capsule = SingletonMonobeh<GameLevelObject>.Instance.CurrentCapsule.transform;
            _currentCoin = Instantiate(_coinToSpawn, SingletonMonobeh<SphereDrawer>.Instance.GetNextRandomPosition(capsule), Quaternion.identity, capsule);
        }
    }

    public GameConfig Config
    {
        get
        {
            return _config;
        }
    }

    /// <summary>
    /// Called from Awake. The web path passes DefaultConfig to InitFromWebJson; the other path uses
    /// the default asset as it is.
    /// </summary>
    public void UpdateByConfig()
    {
        if (_defaultValues.LoadFromInternet)
        {
            _config = GameConfigBuilder.InitFromWebJson(_defaultValues.DefaultConfig);
        }
        else
        {
            _config = _defaultValues.DefaultConfig;
        }
    }



    /// <summary>
    /// Coins and config are loaded first because later code such as SetIncCount and spawning reads
    /// _config. The tap-to-next listener added here is removed in OnDestroy.
    /// </summary>
    private void Awake()
    {
        LoadCoinsCount();
        UpdateByConfig();
        _tapToNext.onClick.AddListener(OnTapToNext);
        TurnOffBlur();
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Saves the toggle as 0 or 1 under "Trajectory" and mirrors it into the cached flag.
    /// </summary>
    private void OnChangeTrajectory(bool val)
    {
        PlayerPrefs.SetInt("Trajectory", Convert.ToInt32(val));
        _trajectoryToggle.isOn = val;
        _debugTrajectoryOn = val;
    }

    /// <summary>
    /// Initialises lazily on first read: it loads the saved value (default 0, off), subscribes to
    /// the toggle, then syncs the toggle. Because the listener is added before isOn is set, a
    /// changed isOn fires OnChangeTrajectory, which writes the same value back. The result is not
    /// null after the first read.
    /// </summary>
    public bool? DebugTrajectoryOn
    {
        get
        {
            if (_debugTrajectoryOn == null)
            {
                _debugTrajectoryOn = Convert.ToBoolean(PlayerPrefs.GetInt("Trajectory", 0));
                _trajectoryToggle.onValueChanged.AddListener(OnChangeTrajectory);
                _trajectoryToggle.isOn = _debugTrajectoryOn.Value;
            }
            return _debugTrajectoryOn;
        }
    }

    private void OnDestroy()
    {
        _tapToNext.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Ignored during a transition, so a part cannot finish twice or finish after a loss has begun.
    /// Index 0 means no part has loaded yet. Otherwise _currentPartIndex - 1 is the finished part,
    /// because TryChangePart post-increments the index.
    /// </summary>
    public void OnFinishPart()
    {
        if (_inTransition)
        {
            return;
        }

        if (_currentPartIndex != 0)
        {
            if (_levelSet.IsTutorial)
            {
                AnalyticsBroker.TutorialStepCompleted(_currentPartIndex - 1);
            }
            AnalyticsBroker.MiniLevelEnd(PhasesManager.Instance.Progress.Currentlevel, (_currentPartIndex - 1), _currentScenarioSequenceText);
        }
        _tapToNextPartActivatables.Enable();
        OnFinish();
    }

    /// <summary>
    /// Stops coroutines, including a pending GameOver, and sets _inTransition. That flag blocks
    /// TrySpawn and further finish or lose calls until SetIncCount or ClearTransition clears it.
    /// The amazing reward is paid only when no throw in this part missed and the call did not come
    /// from a bonus. The projectile waiting to be thrown is destroyed.
    /// </summary>
    public void OnFinish(bool fromBonus = false)
    {
        StopAllCoroutines();
        _inTransition = true;
        SingletonMonobeh<GameLevelObject>.Instance.StopRotateCurrent();
        _orbitsController.StopRotateCurrent();

        if (!fromBonus && !_missedThisTime)
        {
            _amazingDialog.Show(_config.game_settings.reward_for_amazing);
            AddCoinsCount(_config.game_settings.reward_for_amazing);
        }
        DestroyCurrent();
        RemoveCurrentProjectile();
        PhasesManager.Instance.SetState(GameState.BetweenMiniLevels);
    }

    public void PlayConfetti()
    {
        _confetti.Play();
    }

    /// <summary>
    /// Number of parts loaded this level; it is 1-based after the first TryChangePart. It drives
    /// the "Level N" label and gives GetColorizedState the current part's position.
    /// </summary>
    private int _partCounter = 0;

    private void DestroyCurrent()
    {
        if (_current != null)
        {
            Destroy(_current.gameObject);
            _current = null;
        }
    }

    /// <summary>
    /// Hides the tap-to-next UI and loads the next part; the button listener for this method is
    /// added in Awake.
    /// </summary>
    private void OnTapToNext()
    {
        _tapToNextPartActivatables.Disable();
        TryChangePart();
    }

    private void OnFinishGameWin()
    {
        TurnOnBlur();
        PhasesManager.Instance.SetState(GameState.WinScreen);
    }

    public void OnFinishGameLose()
    {
        if (_inTransition)
        {
            return;
        }
        // _lost keeps repeated empty-ammo checks from starting a second GameOver; SetIncCount
        // resets it.
        if (!_lost)
        {
            SetColoredState();
            StartCoroutine(GameOver());

            // Sends listeners a zero, inactive part count.
            OnPartChanged?.Invoke(new PartCountInfo(0, 0, false));
            _lost = true;
        }
    }

    /// <summary>
    /// Reset to 0 for each new part by ClearContinueCounter and incremented on each continue.
    /// </summary>
    private int _continuePressedCount = 0;

    /// <summary>
    /// Equals 1 before any continue in this part and 1 + speed_change_after_buyout after one or
    /// more. For example, with 0.2 configured it becomes 1.2 no matter how many continues follow.
    /// </summary>
    public float ContinueMultiplier
    {
        get
        {
            return 1 + (_continuePressedCount > 0 ? _config.game_settings.speed_change_after_buyout : 0);
        }
    }

    /// <summary>
    /// Only shows a rewarded ad; the resuming happens in OnContinueSuccess, not here.
    /// </summary>
    public void ContinueButton()
    {
        IronSourceRewarded.Instance.ShowRewarded();
    }

    public void OnContinueSuccess()
    {
        AnalyticsBroker.OutOfPaintAction(OutOfPaintAction.WatchAds);
        ContinueGameFromLastStarted();
    }

    /// <summary>
    /// Undoes what GameOver did: camera to the front, input shown, counter shown for finite sets,
    /// level object shown again, blur off. StopAllCoroutines cancels a GameOver that is still in
    /// its delay. _buyOutTimes++ doubles the next BuyoutPrice. UpdateColorizeCountContinue refills
    /// the shots and, through SetIncCount, clears _lost and _inTransition so spawning resumes. The
    /// event reports _currentPartIndex - 1, the part in play.
    /// </summary>
    public void ContinueGameFromLastStarted()
    {
        _continuePressedCount++;
        PhasesManager.Instance.RotateCameraFront();

        InputManager.Instance.Show();

        if (!_levelSet.InfinityInc)
        {
            GameManager.Instance.ProjectilesCountActivatable.Enable();
        }
        _buyOutTimes++;
        SingletonMonobeh<GameLevelObject>.Instance.JustShowHided();
        SingletonMonobeh<LevelViewManager>.Instance.Hide();
        TurnOffBlur();
        _tapToNextPartActivatables.Disable();
        StopAllCoroutines();

        _loseWindow.Hide();
        SingletonMonobeh<GameLevelObject>.Instance.ContinueCurrentSequence();

        _orbitsController.ContinueRotate();
        UpdateColorizeCountContinue();

        OnPartChanged?.Invoke(new PartCountInfo(_currentPartIndex - 1, _targetParts, true));
    }

    /// <summary>
    /// Sets the LoseScreen state and _inTransition at once so spawning and finishing stop. After
    /// game_over_delay seconds it shows the lose window, logs analytics and hides the level. It
    /// then starts a 15-second timer whose callback restarts the level.
    /// </summary>
    private IEnumerator GameOver()
    {
        PhasesManager.Instance.SetState(GameState.LoseScreen);
        _inTransition = true;
        yield return new WaitForSeconds(_config.game_settings.game_over_delay);
        InputManager.Instance.Hide();
        GameManager.Instance.ProjectilesCountActivatable.Disable();
        _loseWindow.Show();
        AnalyticsBroker.GameOver(PhasesManager.Instance.Progress.Currentlevel, _partCounter, _currentScenarioSequenceText);
        SingletonMonobeh<GameLevelObject>.Instance.StopRotateCurrent();
        _orbitsController.StopRotateCurrent();
        SingletonMonobeh<GameLevelObject>.Instance.JustHide();
        _timerCircle.StartTimer(15f, () =>
        {
            PhasesManager.Instance.StartLevel();
        });
    }

    private void SetColoredState()
    {
        List<PartProgress> colorizedState = GetColorizedState();
        SingletonMonobeh<LevelViewManager>.Instance.SetLevelViewProgress(colorizedState);
        SingletonMonobeh<LevelViewManager>.Instance.ShowFlashed();
        PhasesManager.Instance.RotateCameraBack();
    }

    /// <summary>
    /// Buffer shared by GetColorizedState and GetFullyColorizedState. Each call clears it, so the
    /// next call overwrites a list returned earlier.
    /// </summary>
    private List<PartProgress> _progresses = new List<PartProgress>();



    private int _targetParts;

    [SerializeField] private RotationSequence _rotationSequence;
    [SerializeField] private UnityEngine.UI.Text _difficultyWallText;

    public GameConfigDefaultValues DefaultValuesConfig
    {
        get
        {
            return _defaultValues;
        }
    }


    private int _countOfInc;
    private int _currentColorIndex;

    [SerializeField] private AmazingDialog _amazingDialog;

    private bool CheckWin()
    {
        return false;
    }

    /// <summary>
    /// Uses up one shot. At 0 it shows an empty slider and fails. Otherwise it shows the count and
    /// then decrements it. For example, after SetIncCount(3), successive calls show 3, 2 and 1 and
    /// return true; the fourth shows 0 and returns false.
    /// </summary>
    private bool TryGetInc()
    {
        if (_countOfInc == 0)
        {
            _projectilesCountSlider.SetCount(0, _maxCountOfInc);
            return false;
        }
        else
        {
            _projectilesCountSlider.SetCount(_countOfInc, _maxCountOfInc);
            _countOfInc--;
            return true;
        }
    }

    public event Action<PartCountInfo> OnPartChanged;

    /// <summary>
    /// Runs at the top of every TryChangePart, before the null-set check and before the end-of-set
    /// check. _partCounter therefore also counts the final attempt that ends the level. The event
    /// reports the index of the part being loaded, before it is incremented.
    /// </summary>
    private void UpdatePartCounter()
    {
        _partCounter++;
        OnPartChanged?.Invoke(new PartCountInfo(_currentPartIndex, _targetParts, true));

        _partCounterText.text = "Level " + _partCounter.ToString();
    }

    public event Action OnFinishLevel;

    private LevelPartObject _currentPart;
    [SerializeField] private Button _tapToNext;
    /// <summary>
    /// Loads the part at _currentPartIndex and post-increments the index. A null part means the set
    /// is used up: OnFinishLevel fires and nothing is placed. Otherwise the new instance, a random
    /// wall scenario for the current level and a rotation sequence go to PlaceNewObject; the
    /// sequence is the set's custom one or a single-phase default, and a null scenario shows "NO".
    /// PlaceNewObject's callback replaces the coin. The shot count is refilled last because it
    /// reads _currentPart.
    /// </summary>
    private void TryChangePart()
    {
        var progressState = PhasesManager.Instance.Progress;
        if (_current != null)
        {
            Destroy(_current.gameObject);
            _current = null;
        }

        UpdatePartCounter();

        if (_levelSet == null)
        {
            Debug.Log("_levelSet == null");
            return;
        }

        LevelPartObject part = _levelSet.TryGetPart(_currentPartIndex++);

        if (part == null)
        {
            OnFinishLevel?.Invoke();
            OnPartChanged?.Invoke(new PartCountInfo(0, 0, false));
        }
        else
        {
            PhasesManager.Instance.SetState(GameState.MiniLevel);
            _currentPart = GameObject.Instantiate(part);
            _missedThisTime = false;
            _buyOutTimes = 0;
            // This is the first part of the level, so it logs level start, plus tutorial start for
            // tutorial sets.
            if ((_currentPartIndex - 1) == 0)
            {
                if (_levelSet.IsTutorial)
                {
                    AnalyticsBroker.TutorialStart();
                }
                AnalyticsBroker.LevelStart(progressState.Currentlevel, SingletonMonobeh<GameManager>.Instance.CoinsCollected);
            }

            RotationSequence sequence;
            ScenarioInfo info = _config.WallBlocksConfig.GetRandomScenarioInfoForLevel(progressState.Currentlevel);
            if (info != null)
            {
                _difficultyWallText.text = info.ToString();
            }
            else
            {
                _difficultyWallText.text = "NO";
            }
            _orbitsController.SetScenario(info);
            if (_levelSet.WithCustomSequence)
            {
                sequence = _levelSet.CustomSequence;
            }
            else
            {
                // Reinitialises the shared serialized sequence for each part instead of creating a
                // new one.
                _rotationSequence.InitBySinglePhase(new RotationPhase(1, 0));
                sequence = _rotationSequence;
            }
            _currentScenarioSequenceText = "";
            ClearContinueCounter();
            string text = "";
            if (info != null)
            {
                text = info.ToString();
            }
            _seqCounter.text = text;
            _currentScenarioSequenceText = text;
            AnalyticsBroker.MiniLevelStart(progressState.Currentlevel, _currentPartIndex - 1, _currentScenarioSequenceText);
            SingletonMonobeh<GameLevelObject>.Instance.PlaceNewObject(_currentPart, sequence, () =>
            {
                DestroyCurrentCoin();
                SpawnCoin();
            });
            UpdateColorizeCount();
        }
    }

    [SerializeField] private ActivatablesGroup _tapToNextPartActivatables;

    [SerializeField] private ParticleSystem _confetti;

    private bool _lost = false;

    private bool _inTransition;

    private void ClearContinueCounter()
    {
        _continuePressedCount = 0;
    }

    /// <summary>
    /// Shots are ColorizeLeft() times color_multiplicator, rounded up. For example, 5 with 1.3
    /// gives ceil(6.5) = 7.
    /// </summary>
    private void UpdateColorizeCount()
    {
        int count = (int)Math.Ceiling(_currentPart.ColorizeLeft() * _config.game_settings.color_multiplicator);
        SetIncCount(count);
    }

    /// <summary>
    /// After a continue the shots are ColorizeLeft() plus 2, with no multiplier; for example, 3
    /// gives 5.
    /// </summary>
    private void UpdateColorizeCountContinue()
    {
        int count = _currentPart.ColorizeLeft() + 2;
        SetIncCount(count);
    }

    /// <summary>
    /// Clears both the loss and transition flags, which lets TrySpawn run again. The slider is set
    /// to count + 1, and the first TryGetInc then shows count.
    /// </summary>
    private void SetIncCount(int count)
    {
        _lost = false;
        _inTransition = false;
        _maxCountOfInc = count;
        _countOfInc = _maxCountOfInc;
        _projectilesCountSlider.SetCount(_countOfInc+1, _maxCountOfInc);
    }

    /// <summary>
    /// Clears only _inTransition; it does not refill shots or reset _lost.
    /// </summary>
    public void ClearTransition()
    {
        _inTransition = false;
    }

    public bool InTransition
    {
        get
        {
            return _inTransition;
        }
    }

    [SerializeField] private ColorsPanel _simpleColorsPanel;

    [SerializeField] private MaterialsLib _lib;

    private int _maxCountOfInc;

    [SerializeField] private Text _seqCounter;
    private void OnColorIndexChanged(int index)
    {
        _currentColorIndex = index;
        UpdateColorOfCurrent();
    }

    /// <summary>
    /// CurrentSelectedColor draws a new random index on every read, so each re-init can pick a
    /// different color.
    /// </summary>
    private void UpdateColorOfCurrent()
    {
        if (_current != null)
        {
            _current.Init(CurrentSelectedColor, _lib, _curveY, _curveSpeedFade, false);
        }
    }

    /// <summary>
    /// Runs after Awake. The color panel receives every index in _lib.
    /// </summary>
    private void Start()
    {
        UpdateColorOfCurrent();
        _simpleColorsPanel.OnToggled += OnColorIndexChanged;
        _simpleColorsPanel.InitByIndices(SimplePanelIndices, _lib);
    }

    /// <summary>
    /// Indices 0 to _lib.Count - 1 in order; the list is empty when the library is empty.
    /// </summary>
    private List<int> SimplePanelIndices
    {
        get
        {
            List<int> result = new List<int>();
            for (int i = 0; i < _lib.Count; i++)
            {
                result.Add(i);
            }
            return result;
        }
    }

    /// <summary>
    /// Next's upper bound is exclusive, so the result is a valid _lib index; with an empty _lib it
    /// returns 0.
    /// </summary>
    private int CurrentSelectedColor
        => _colorsRandom.Next(0, _lib.Count);

    public Projectile CurrentProjectile
    {
        get => _current;
    }

    [SerializeField] private Projectile _toInstantiate;
    [SerializeField] private Transform _positionToInstantiateProjectile;


    private UnityEngine.Camera _camera;

    /// <summary>
    /// Caches Camera.main on first use and queries it again only if the cached camera is null or
    /// destroyed.
    /// </summary>
    public UnityEngine.Camera Camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = UnityEngine.Camera.main;
            }
            return _camera;
        }
    }

    [SerializeField] private Projectile _current;

    [SerializeField] private Transform _debugTarget;

    [SerializeField] private BezierCurve _bezierCurve;

    [SerializeField] private AnimationCurve _scaleCurve, _speedCurve;

    [SerializeField] private AnimationCurve _curveY;
    [SerializeField] private AnimationCurve _curveSpeedFade;

    /// <summary>
    /// Minimum gap, in seconds, after the last spawn or throw before another projectile may spawn.
    /// </summary>
    private float SpawnTime
    {
        get
        {
            return 0.1f;
        }
    }

    private float _lastUseTime;

    private int _buyOutTimes;
    /// <summary>
    /// start_buyout doubled for each buyout in this part; with a start of 50 that gives 50, 100,
    /// 200, and so on. The float product is truncated to int. TryChangePart resets _buyOutTimes.
    /// </summary>
    public int BuyoutPrice
    {
        get
        {
            return (int)(_config.game_settings.start_buyout * Mathf.Pow(2f, _buyOutTimes));
        }
    }

    [SerializeField] private Activatable _projectilesCountActivatable;
    public Activatable ProjectilesCountActivatable
    {
        get
        {
            return _projectilesCountActivatable;
        }
    }

    /// <summary>
    /// Charges the current price but does not resume play or raise the price; the increment happens
    /// in ContinueGameFromLastStarted.
    /// </summary>
    public void Buyout()
    {
        int price = BuyoutPrice;
        AnalyticsBroker.OutOfPaintAction(OutOfPaintAction.Coins, price);
        RemoveCoinsCount(price);
    }

    /// <summary>
    /// Spawns only when no projectile is waiting, SpawnTime has passed since the last spawn or
    /// throw, and no transition is running. While BonusLevelAims is not stopped, it decides
    /// spawning instead of the shot counter. For example, with fly_time 1 the loss wait is 1.1 s
    /// after the last throw.
    /// </summary>
    private void TrySpawn()
    {
        if (_current == null && Time.time > _lastUseTime + SpawnTime && !_inTransition)
        {
            if (!SingletonMonobeh<BonusLevelAims>.Instance.Stopped)
            {
                if (SingletonMonobeh<BonusLevelAims>.Instance.TryGetSpawn())
                {
                    Spawn();
                }
            }
            else
            {
                // With no shots left, a finite level loses once the last shot has had its flight to
                // finish the part; an infinite one spawns anyway.
                if (!TryGetInc() && !CheckWin())
                {
                    if (!_levelSet.InfinityInc)
                    {
                        if (Time.time > _lastUseTime + _config.game_settings.fly_time + SpawnTime)
                            OnFinishGameLose();
                        return;
                    }
                }

                Spawn();
            }
        }
    }

    /// <summary>
    /// Setting _lastUseTime here also delays the next spawn by SpawnTime.
    /// </summary>
    private void Spawn()
    {
        _current = GameObject.Instantiate(_toInstantiate, _positionToInstantiateProjectile.position, Quaternion.identity);
        UpdateColorOfCurrent();
        _lastUseTime = Time.time;
    }

    private void RemoveCurrentProjectile()
    {
        _current = null;
    }

    [SerializeField] private Transform _missTarget;

    private bool _missedThisTime;

    public event Action<bool> OnProjectileAchieve;

    /// <summary>
    /// One miss takes the current part out of the running for the amazing reward. TryChangePart
    /// resets _missedThisTime when it loads a part.
    /// </summary>
    private void OnProjectileResult(bool hit)
    {
        if (!hit)
        {
            _missedThisTime = true;
        }
        OnProjectileAchieve?.Invoke(hit);
    }

    public int CoinsCollected
    {
        get => _coinsView.Count;
    }

    private float _lastShootedTime;

    // Update is called once per frame
    void Update()
    {
        TrySpawn();
    }

    [SerializeField] private Text _partCounterText;

    public void SetBallsCount(int count, int max)
    {
        _projectilesCountSlider.SetCount(count, max);
    }

    /// <summary>
    /// Gives the waiting projectile its target, flight time, _missTarget's z and the result
    /// callback, then drops the reference so TrySpawn can create the next one. _lastUseTime also
    /// anchors the out-of-shots loss wait in TrySpawn.
    /// </summary>
    public void ThrowWithPower(Vector3 position)
    {
        if (_current != null)
        {
            _debugTarget.position = position;

            _current.Throw(position, _config.game_settings.fly_time, _missTarget.position.z, OnProjectileResult);

            _lastUseTime = Time.time;

            RemoveCurrentProjectile();
            SingletonMonobeh<BonusLevelAims>.Instance.UpdateProjectilesCount();
        }
    }

    public AnimationCurve CurveY
    {
        get
        {
            return _curveY;
        }
    }
    public AnimationCurve CurveSpeedFade
    {
        get
        {
            return _curveSpeedFade;
        }
    }

    [SerializeField] private CoinsCountView _coinsView;

    public LevelSet CurrentLevelSet
    {
        get
        {
            return _levelSet;
        }
    }

    public AnimationCurvesSet AnimationsSet
    {
        get
        {
            return _set;
        }
    }

    public int ContinuePressedCount
    {
        get
        {
            return _continuePressedCount;
        }
    }


    public int CurrentPartIndex
    {
        get
        {
            return _currentPartIndex;
        }
    }

    [SerializeField] private CountSlider _projectilesCountSlider;

    private void LoadCoinsCount()
    {
        _coinsView.LoadCoinsCount();
    }

    /// <summary>
    /// Coins are added through the UI spawner, which calls _coinsView.AddCoins, rather than
    /// directly.
    /// </summary>
    public void AddCoinsCount(int count)
    {
        SingletonMonobeh<CoinsUiSpawner>.Instance.SpawnCoins(count, _coinsView.AddCoins);
    }

    private void RemoveCoinsCount(int count)
    {
        _coinsView.RemoveCoins(count);
    }

    public PrefabsLib PrefabsLib
    {
        get
        {
            return _prefabsLib;
        }
    }

    public JsonPathsAndUrls PathsAndUrls
    {
        get
        {
            return pathsAndUrls;
        }
    }

    public int PartCounter { get => _partCounter; }

    public Coin CurrentCoin { get => _currentCoin; }

    public LevelPartObject CurrentPart => _currentPart;

    /// <summary>
    /// Marks every part of the set as full, then appends the current part's real progress, giving
    /// PartsCount + 1 entries in the shared buffer.
    /// </summary>
    public List<PartProgress> GetFullyColorizedState()
    {
        _progresses.Clear();

        int partsAll = _levelSet.PartsCount;

        for (int i = 0; i < partsAll; i++)
        {
            LevelPartObject part = _levelSet.GetByIndex(i);
            _progresses.Add(part.GetProgressAsFull());
        }

        _progresses.Add(_currentPart.GetProgressReal());

        return _progresses;
    }

    /// <summary>
    /// Builds progress for the level view: parts before the current one full, the current part
    /// real, later parts blank. With _partCounter 3 and 5 parts, indices 0 and 1 are full, then the
    /// current part is added, then 3 and 4 are blank, for 5 entries. Index 2 is covered by the
    /// current part.
    /// </summary>
    private List<PartProgress> GetColorizedState()
    {
        _progresses.Clear();

        int partsBefore = _partCounter - 1;

        for (int i = 0; i < partsBefore; i++)
        {
            LevelPartObject part = _levelSet.GetByIndex(i);
            _progresses.Add(part.GetProgressAsFull());
        }

        _progresses.Add(_currentPart.GetProgressReal());


        int partsAll = _levelSet.PartsCount;

        for (int i = _partCounter; i < partsAll; i++)
        {
            LevelPartObject part = _levelSet.GetByIndex(i);
            _progresses.Add(part.GetProgressAsBlank());
        }
        return _progresses;
    }
}
