/*
 * Runs the level flow. Awake loads saved progress and the per-level difficulty setup from
 * PlayerPrefs, and Start shows the pre-level screen for the current level. Either tap button then
 * starts play. When GameManager reports a finished level, a fully colorized screen is shown, and
 * its tap action starts the bonus level, which advances and saves progress. When BonusLevelAims
 * ends, control returns to the pre-level screen, or goes to another bonus level when
 * _onlyBonusLevel is set. Each step publishes a GameState through OnStateUpdated for listeners
 * such as the tutorial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PhasesManager : SingletonMonobeh<PhasesManager>
{
    [SerializeField] private CameraRotator _cameraRotator;
    [SerializeField] private LevelsLib _levelsLib;
    /// <summary>
    /// The default instance serves as the fallback JSON in LoadLevelSeq, and Awake replaces it with
    /// the loaded object.
    /// </summary>
    private DifficultySetup _difficultySetup = new DifficultySetup();
    /// <summary>
    /// StartSpecialLevel remembers these values so the parameterless StartLevel bound to the tap
    /// buttons can reuse them. Only _curLvl selects a LevelSet; the view numbers are just
    /// displayed.
    /// </summary>
    private int _curLvl, _curViewLvl, _nextViewLvl;
    /// <summary>
    /// Awake reads this once to choose the BonusLevelAims.OnLevelEnd handler, and StartLevel reads
    /// it to skip the regular level.
    /// </summary>
    private bool _onlyBonusLevel;
    [SerializeField] private Button _tapToNextOnColorized;
    [SerializeField] private Button _tapToPlay;
    [SerializeField] private LevelNumberView _view;
    [SerializeField] private LevelProgressView levelView;
    [SerializeField] private ActivatablesGroup _activatablesOnColorized;
    [SerializeField] private ActivatablesGroup _activatablesTapToPlayOnColorized;
    [SerializeField] private ActivatablesGroup _levelStartActivatables;
    
    private GameManager GameManager => GameManager.Instance;
    private InputManager InputManager => InputManager.Instance;
    private LevelViewManager LevelViewManager => LevelViewManager.Instance;
    private BonusLevelAims BonusLevelAims => BonusLevelAims.Instance;
    public PlayerProgress Progress { get; private set; }
    public DifficultySetup DifficultySetup => _difficultySetup;
    public LevelsLib Lib => _levelsLib;

    public int AbsoluteLevel()
    {
        var lib = Instance.Lib;
        // The part index is PartCounter minus one, clamped at zero, so PartCounter 0 and 1 both
        // give part 0, and 3 gives part 2.
        var nextPart = GameManager.Instance.PartCounter-1;
        if (nextPart<0) nextPart = 0;
        return lib.AbsoluteLevel(_curLvl, nextPart);
    }

    public GameState GameState { get; private set; }
    public event Action<GameState> OnStateUpdated;

    public void SetState(GameState state)
    {
        GameState = state;

        // Handlers run synchronously after GameState is assigned, so reading GameState inside a
        // handler already returns the new value.
        if (OnStateUpdated != null) OnStateUpdated(state);

    }
    
    
    
    public void RotateCameraFront()
    {
        _cameraRotator.TurnFront();
    }

    public void RotateCameraBack()
    {
        _cameraRotator.TurnBack();
    }

    private LevelSet GetLevel(int index)
    {
        return _levelsLib.GetLevel(index);
    }
    

    private void LoadPlayerProgress()
    {
        // On first launch no key exists, so a fresh PlayerProgress serialized to JSON is parsed
        // instead and Progress is never left unset.
        var json = PlayerPrefs.GetString("Progress", JsonUtility.ToJson(new PlayerProgress()));
        Progress = JsonUtility.FromJson<PlayerProgress>(json);
    }

    private void SavePlayerProgress()
    {
        var json = JsonUtility.ToJson(Progress);
        PlayerPrefs.SetString("Progress", json);
        // Save flushes to storage at once rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }
    
    
    
    private void SaveLevelSeq()
    {
        var json = JsonUtility.ToJson(_difficultySetup);
        PlayerPrefs.SetString("Difficulty", json);
        PlayerPrefs.Save();
    }

    public void DeleteSeq()
    {
        // Only the stored key is removed; the in-memory _difficultySetup keeps its values.
        PlayerPrefs.DeleteKey("Difficulty");
        
    }

    private void LoadLevelSeq()
    {
        // The fallback is the current in-memory setup, so a missing key keeps the default object.
        var json = PlayerPrefs.GetString("Difficulty", JsonUtility.ToJson(_difficultySetup));
        _difficultySetup = JsonUtility.FromJson<DifficultySetup>(json);
    }

    private void Awake()
    {
        _tapToPlay.onClick.AddListener(StartLevel);
        _tapToNextOnColorized.onClick.AddListener(StartLevel);
        // Progress must be loaded here, before Start calls StartGame, because StartPreLevel reads
        // it.
        LoadPlayerProgress();
        LoadLevelSeq();
        
        GameManager.OnFinishLevel += StartFullColorized;
        
        // The handler is chosen once; changing _onlyBonusLevel later does not rebind it.
        if (_onlyBonusLevel) BonusLevelAims.OnLevelEnd += StartBonusLevel;
        else BonusLevelAims.OnLevelEnd += StartNextLevel;
    }

    private void OnDestroy()
    {
        _tapToPlay.onClick.RemoveAllListeners();
        _tapToNextOnColorized.onClick.RemoveAllListeners();
    }
 
    private void Start()
    {
        StartGame();
        
        AnalyticsBroker.OpenGame();
    }

    private void StartGame()
    {
        StartPreLevel(true);
    }

    private void StartFullColorized()
    {
        IronSourceInterstitialManager.Instance.Show();
        
        AnalyticsBroker.LevelEnd(_curLvl, GameManager.Instance.CoinsCollected);
        
        RotateCameraBack();
        GameManager.Instance.ProjectilesCountActivatable.Disable();
        InputManager.Instance.Hide();
        GameLevelObject.Instance.RemoveCurrent();
        SavePlayerProgress();
        var full = GameManager.Instance.GetFullyColorizedState();
        LevelViewManager.Instance.SetLevelViewProgress(full,true);
        LevelViewManager.Instance.Show(false);
        // Delegates run in the order added, so StartBonusLevel runs before the level view is
        // hidden.
        var action = new Action(StartBonusLevel);
        action += () => LevelViewManager.Instance.Hide(false);
        
        _activatablesTapToPlayOnColorized.Enable(action);
       
        SetState(GameState.Colorized);
    }

    /// <summary>
    /// Only StartGame passes instant as true, so the first screen appears without a transition.
    /// </summary>
    private void StartPreLevel(bool instant=false)
    {
        StartSpecialLevel(Progress.Currentlevel, Progress.CurrentLevelForView, Progress.NextLevelForView, instant);
        SetState(GameState.PreLevel);
    }

    public void StartSpecialLevel(int currentLvl, int currentViewLvl, int nextViewLvl, bool instant=false)
    {
        // The given level is written into Progress even when it is the saved current level passed
        // by StartPreLevel.
        Instance.Progress.SetSpecialLevelForDebug(currentLvl);
        
        RotateCameraBack();
        GameManager.Instance.ProjectilesCountActivatable.Disable();
        if (instant)
        {
            _levelStartActivatables.gameObject.SetActive(true);
            _levelStartActivatables.Enable();
        }

        InputManager.Hide();
        levelView.SetCurrentLevel(currentViewLvl, nextViewLvl);
        _view.SetLevel(currentViewLvl);
        
        var levelSet = GetLevel(currentLvl);
        LevelViewManager.SetCurrentLevel(levelSet);
        LevelViewManager.Show(instant);
        
        _curLvl = currentLvl;
        _curViewLvl = currentViewLvl;
        _nextViewLvl = nextViewLvl;
    }

    public void StartLevel(int currentLvl, int currentViewLvl, int nextViewLvl)
    {
        RotateCameraFront();
        var levelSet = GetLevel(currentLvl);
        
        // Sequence ids are regenerated only for a level other than the saved one. For example,
        // with levelNumber 4 saved, restarting level 4 keeps its sequences, while level 5 refills
        // them and saves.
        if (_difficultySetup.levelNumber!=currentLvl)
        {
            GameManager.Instance.Config.FillListWithIdsOfSequences(currentLvl, levelSet.PartsCount, _difficultySetup);
            _difficultySetup.levelNumber = currentLvl;
            SaveLevelSeq();
        }
        

       _levelStartActivatables.Disable();
        LevelViewManager.Hide(false);
        InputManager.Show();
        
        levelView.SetCurrentLevel(currentViewLvl, nextViewLvl);
        
        // In bonus-only mode GameManager.LevelStart is never called.
        if (_onlyBonusLevel)
        {
            StartBonusLevel();
            return;
        }
        
        GameManager.LevelStart(levelSet);
      
    }
    
    
    
    
    public void StartLevel()
    {
        StartLevel(_curLvl, _curViewLvl, _nextViewLvl);
    }
    
    private void StartBonusLevel()
    {
        RotateCameraFront();
        InputManager.Instance.Show();
        GameManager.Instance.ProjectilesCountActivatable.Enable();
        GameLevelObject.Instance.RemoveCurrent();
        // Progress advances when the bonus level starts and is saved at once, so quitting during
        // the bonus level resumes at the next level.
        Progress.SetNextLevel();
        SavePlayerProgress();
        GameManager.ClearTransition();
        BonusLevelAims.Instance.StartScenario();
        SetState(GameState.BonusLevel);
    }
    
    private void StartNextLevel()
    {
        _activatablesOnColorized.Enable();
        StartPreLevel();
    }

    public void Add50Levels()
    {
        Progress.Add50Levels();
        // Goes straight to the pre-level screen, which reads the advanced Progress level.
        StartNextLevel();
    }
}
