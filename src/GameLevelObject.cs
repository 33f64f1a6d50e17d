/*
 * Moves the capsule that carries the current level part through its time on screen. PlaceNewObject
 * spawns a capsule, parents the part and a hidden prediction copy to it, starts its rotation
 * sequence and slides it from the start point to the game point. RemoveCurrent slides the old
 * capsule to the end point and destroys it there, so an old and a new capsule can move at once.
 * InTransition reports a slide into view in progress, and the wall orbit is shown or hidden
 * alongside.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class GameLevelObject : SingletonMonobeh<GameLevelObject>
{
    [SerializeField] private Transform _startCapsulePosition;
    [SerializeField] private Transform _gameCapsulePosition;
    [SerializeField] private Transform _endCapsulePosition;
    [SerializeField] private Transform _flashPosition;
    [SerializeField] private float _timeToSlideToGame = 1.0f;
    [SerializeField] private float _timeToSlideFromGame = 0.5f;
    [SerializeField] private float _timeToFlash = 0.5f;

    [SerializeField] private AnimationCurve _slideToGameView;
    [SerializeField] private AnimationCurve _slideFromGameView;

    [SerializeField] private ObjectSequenceRotator _capsuleRotationToInstantiate;
    [SerializeField] private ObjectSequenceRotator _currentCapsule;

    /// <summary>
    /// False until the first PlaceNewObject, so a capsule left in the scene is discarded in Awake
    /// and the first placement removes nothing.
    /// </summary>
    private bool _inited;

    [SerializeField]
    private OrbitsController _wallBlockOrbit;

    void Awake()
    {
        ShowWall(false);
        if (_currentCapsule != null && !_inited)
        {
            Destroy(_currentCapsule.gameObject);
            _currentCapsule = null;
        }
    }

    public void ShowWall(bool val)
    {
        _wallBlockOrbit.Activate(val);
    }

    private IEnumerator SlideToGameView(Transform newTr, Action callback = null)
    {
        _inTransition = true;
        ShowWall(true);
        float startTime = Time.time;
        while (true)
        {
            // Progress runs from 0 to 1 over _timeToSlideToGame; LerpUnclamped lets the curve
            // overshoot past the game point before the final snap.
            float way = (Time.time - startTime) / _timeToSlideToGame;

            if (way >= 1)
            {
                newTr.position = _gameCapsulePosition.position;
                break;
            }
            else
            {
                float wayEv = _slideToGameView.Evaluate(way);
                newTr.position = Vector3.LerpUnclamped(_startCapsulePosition.position, _gameCapsulePosition.position, wayEv);
            }
            yield return null;
        }
        _inTransition = false;
        if (callback != null)
        {
            callback();
        }
    }

    public void FlashCurrentCapsuleToFront(Vector3 pos)
    {
        if (_currentCapsule != null)
        {
            _flashPosition.position = pos;
            _inTransition = true;
            // The flash marker is moved to the given point first, then the capsule eases there
            // over _timeToFlash with the slide-in curve.
            StartCoroutine(Move(_currentCapsule.transform, _currentCapsule.transform.position, _flashPosition.transform.position, _timeToFlash, _slideToGameView));
        }
    }

    private IEnumerator Move(Transform tr, Vector3 from, Vector3 to, float time, AnimationCurve curve, bool needDestroy = false)
    {
        float startTime = Time.time;
        while (true)
        {
            float way = (Time.time - startTime) / time;
            if (way >= 1)
            {
                tr.position = to;
                break;
            }
            else
            {
                float wayEv = curve.Evaluate(way);
                tr.position = Vector3.LerpUnclamped(
                    from, 
                    to, 
                    wayEv);
            }
            yield return null;
        }
        if (needDestroy)
        {
            // Used by RemoveCurrent so the capsule is destroyed only after it has left the view.
            Destroy(tr.gameObject);
        }
    }

    public void DestroyCurrent()
    {
        // Stops every slide started here before destroying, so none keeps moving the destroyed
        // transform.
        StopAllCoroutines();
        if (_currentCapsule != null)
        {
            Destroy(_currentCapsule.gameObject);
            _currentCapsule = null;
        }
    }

    private RotationSequence _sequence;

    private void StartRotation(RotationSequence sequence)
    {
        if (_currentCapsule != null)
        {
            _currentCapsule.SetRotationSequence(sequence);
            _sequence = sequence;
        }
    }

    public void StopRotateCurrent()
    {
        if (_currentCapsule != null)
        {
            _currentCapsule.StopRotation(GameManager.Instance.Config.game_settings.time_to_change_speed);
        }
    }

    public void ContinueCurrentSequence()
    {
        // Expects a current capsule.
        _currentCapsule.Continue();
    }

    public ObjectSequenceRotator CurrentCapsule
    {
        get
        {
            return _currentCapsule;
        }
    }

    public RotationSequence Sequence
    {
        get
        {
            return _sequence;
        }
    }

    public void RemoveCurrent()
    {
        if (_currentCapsule != null)
        {
            Transform tr = _currentCapsule.transform;
            StartCoroutine(Move(tr, tr.position, _endCapsulePosition.position, _timeToSlideFromGame, _slideFromGameView, true));
            // Cleared at once so a new capsule can be placed while this one is still sliding out.
            _currentCapsule = null;
        }
    }

    private ObjectSequenceRotator GetCapsule()
    {
        // New capsules spawn at the origin under this object; PlaceNewObject then moves them to
        // the start point.
        return Instantiate(_capsuleRotationToInstantiate, Vector3.zero, Quaternion.identity, transform);
    }

    private void ReturnCapsule(Transform tr)
    {
        Destroy(tr.gameObject);
    }

    public void JustHide()
    {
        ShowWall(false);
    }

    public void JustShowHided()
    {
        ShowWall(true);
    }

    private bool _inTransition;

    public bool InTransition
    {
        get
        {
            return _inTransition;
        }
    }

    public void PlaceNewObject(LevelPartObject part, RotationSequence sequence, Action callback)
    {
        if (_inited)
        {
            if (_currentCapsule != null)
            {
                RemoveCurrent();
            }
        }

        _currentCapsule = GetCapsule();
        StartRotation(sequence);

        _currentCapsule.transform.position = _startCapsulePosition.position;

        // worldPositionStays false plus a zero local position put the part at the capsule's
        // origin.
        part.transform.SetParent(_currentCapsule.transform, false);
        part.transform.localPosition = Vector3.zero;

        // The copy sits on the prediction layer with renderers off, turned ahead by the angle the
        // capsule covers while a projectile flies, e.g. SpeedCoef 1, first phase speed 90 and
        // fly_time 0.5 give 45 degrees.
        var predictionPart = Instantiate(part, _currentCapsule.transform, false);
        predictionPart.transform.localPosition = Vector3.zero;
        predictionPart.gameObject.SetLayerRecursive(GlobalConstants.PredictionLayer);

        predictionPart.TurnOffRenderers();

        int phaseCounter = 0;
        float firstSpeed = sequence.GetNextPhase(ref phaseCounter).speed;

        float showAngle = _currentCapsule.SpeedCoef * firstSpeed * GameManager.Instance.Config.game_settings.fly_time;

        predictionPart.transform.RotateAround(predictionPart.transform.position, Vector3.up, showAngle);
        part.SetPredictionClone(predictionPart);

        StartCoroutine(SlideToGameView(_currentCapsule.transform, callback));

        _inited = true;
    }

    public void ShowLastObject()
    {

    }
}
