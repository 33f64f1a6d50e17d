/*
 * Represents one colorable part of a level: a list of sides that can each be colorized, plus an
 * optional ground transform. It converts between its sides' colorized state and a PartProgress
 * keyed by its string id, maps colliders to sides for hit lookups, and reports to the game manager
 * once every side is colorized. Sides raise OnColorized into a queue that FixedUpdate sorts. Only
 * the first entry starts colorizing, so at most one side begins per physics step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[DisallowMultipleComponent]
public class LevelPartObject : MonoBehaviour
{
    private LevelPartObject _clone;

    private List<ColorizableSide> _toColorize = new List<ColorizableSide>();

    [SerializeField]
    private string _stringId;
    [SerializeField]
    private List<ColorizableSide> _sides = new List<ColorizableSide>();
    private Dictionary<Collider, ColorizableSide> _sidesByColliders;

    [SerializeField]
    private Transform _ground;

    private bool _finished;

    /// <summary>
    /// Maps the clone's colliders to this object's sides by index, so hits on the prediction clone
    /// resolve to the real sides. The clone needs at least as many sides as this object, and a
    /// collider already present in the dictionary makes Add throw.
    /// </summary>
    public void SetPredictionClone(LevelPartObject partObject)
    {
        _clone = partObject;
        if(_sidesByColliders == null)
        {
            InitDictionary();
        }
        for (int i = 0; i < _sides.Count; i++)
        {
            foreach (var col in _clone._sides[i].Colliders)
            {
                _sidesByColliders.Add(col, _sides[i]);
            }
        }
    }

    public PartProgress GetProgressAsFull()
    {
        PartProgress progress = new PartProgress(_stringId);
        // Records every side index whatever its state; with three sides that is 0, 1 and 2.
        for (int i = 0; i < _sides.Count; i++)
        {
            progress.AddColorized(i);
        }
        return progress;
    }

    public PartProgress GetProgressReal()
    {
        PartProgress progress = new PartProgress(_stringId);
        for (int i = 0; i < _sides.Count; i++)
        {
            if (_sides[i].Colorized)
            {
                progress.AddColorized(i);
            }
        }
        return progress;
    }

    public PartProgress GetProgressAsBlank()
    {
        return new PartProgress(_stringId);
    }

    public void SetProgress(PartProgress progress)
    {
        // Every side is cleared first, so the result reflects only the indices stored in the
        // progress.
        foreach(var side in _sides)
        {
            side.DecolorizeMaterial();
        }
        for (int i = 0; i < progress.ColorizedCount; i++)
        {
            // An index outside the range of _sides makes the list indexer throw.
            int indexToColorize = progress.IndexByNumber(i);
            _sides[indexToColorize].ColorizeMaterial();
        }
    }

    public void HideGround()
    {
        if(_ground != null)
        _ground.gameObject.SetActive(false);
    }

    public void ShowGround()
    {
        if(_ground != null)
        _ground.gameObject.SetActive(true);
    }


    void InitDictionary()
    {
        _sidesByColliders = new Dictionary<Collider, ColorizableSide>();
        foreach(var side in _sides)
        {
            foreach(var col in side.Colliders)
            {
                 _sidesByColliders.Add(col, side);
            }
        }
    }

    /// <summary>
    /// Builds the map lazily here or in SetPredictionClone, whichever runs first. Returns null when
    /// the collider belongs to no side of this part or of its clone.
    /// </summary>
    public ColorizableSide GetByCollider(Collider collider)
    {
        if(_sidesByColliders == null)
        {
            InitDictionary();
        }
        ColorizableSide side;
        _sidesByColliders.TryGetValue(collider, out side);
        return side;
    }


    void Update()
    {
        if (!_finished)
        {
            for (int i = 0; i < _sides.Count; i++)
            {
                // Returns at the first uncolorized side, so this scan repeats every frame until
                // the part is finished.
                if (!_sides[i].Colorized)
                {
                    return;
                }
            }
            SingletonMonobeh<GameManager>.Instance.OnFinishPart();
            SingletonMonobeh<GameManager>.Instance.PlayConfetti();
            // Setting the flag after notifying means the finish call and the confetti happen at
            // most once per part.
            _finished = true;
        }
    }

    private bool _inited;
    private int _coinsLeft;
    /// <summary>
    /// Each part allows one coin. The first call seeds one remaining coin, then each call has about
    /// a 50 percent chance of spending it; once it is spent, every later call returns false.
    /// </summary>
    public bool CanSpawnCoin()
    {
        var config = SingletonMonobeh<GameManager>.Instance.Config.game_settings;
        if (!_inited)
        {
            _coinsLeft = 1;
            _inited = true;
        }
        if (_coinsLeft > 0 && UnityEngine.Random.value <= 0.5f)
        {
            _coinsLeft--;
            return true;
        }
        return false;
    }

    void OnColorized(ColorizableSide side)
    {
        _toColorize.Add(side);
    }

    void FixedUpdate()
    {
        if (_toColorize.Count > 0)
        {
            // Sorting relies on ColorizableSide's own comparison. Only the first side after
            // sorting starts colorizing, and the rest are discarded by Clear.
            _toColorize.Sort();
            _toColorize[0].StartColorizing();
        }
        _toColorize.Clear();
    }

    void Awake()
    {
        foreach(var side in _sides)
        {
            side.OnColorized += OnColorized;
        }
        for (int i = 0; i < _sides.Count; i++)
        {
            // Only a side whose transform is the ground transform receives shadows.
            _sides[i].SetReceiveShadows(_sides[i].transform == _ground);
        }
    }

    private void OnDestroy()
    {
        foreach (var side in _sides)
        {
            if (side.OnColorized != null)
                side.OnColorized -= OnColorized;
        }
    }

    public int ColorizeLeft()
    {
        int counter = 0;
        foreach(var side in _sides)
        {
            if(side.Colorized)
            {
                counter++;
            }
        }
        // For example, 5 sides with 2 colorized gives 3.
        return CountOfColorizable - counter;
    }

    public int CountOfColorizable => _sides.Count;
    public string StringId => _stringId;
    public List<ColorizableSide> Sides => _sides;

    public void TurnOffRenderers()
    {
        for (int i = 0; i < _sides.Count; i++)
        {
            _sides[i].TurnOffRenderers();
        }
    }
}
