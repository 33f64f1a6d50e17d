/*
 * Runs a bonus round in which a row of target containers is presented one at a time, with one
 * projectile per target. StartScenario randomizes each container, slides the movable root to the
 * first slot and subscribes to projectile results; TryGetSpawn hands out a single shot per target.
 * Hits arrive through Collided and are resolved in FixedUpdate into coins and an effect, then the
 * round advances after a one-second pause. Misses advance at once. After the last target,
 * StopScenario reports the finish, slides the root out and raises OnLevelEnd when the slide ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelAims : SingletonMonobeh<BonusLevelAims>
{
    [SerializeField] private AimStaticContainer[] _containers;
    [SerializeField] private float _step = 2.5f;
    [SerializeField] private Transform _startPosition;
    [SerializeField] private Transform _pregamePosition;
    [SerializeField] private Transform _postgamePosition;
    [SerializeField] private AnimationCurve _animationCurve;
    [SerializeField] private float _time = 0.5f;
    [SerializeField] private Transform _movableRoot;
    /// <summary>
    /// Number of containers already shown; the active container is at _current - 1.
    /// </summary>
    private int _current;
    [SerializeField] private GameObject _blut;

    /// <summary>
    /// Maps each score field collider to its score, container and field, so a contact is scored by
    /// lookup.
    /// </summary>
    private Dictionary<Collider, AimPartInfo> _aimParts = new Dictionary<Collider, AimPartInfo>();
    /// <summary>
    /// Contacts buffered by Collided and resolved once per physics step, then cleared.
    /// </summary>
    private List<CollidedInfo> _infos = new List<CollidedInfo>();
    private struct CollidedInfo
    {
        public Vector3 projPos;
        public Collider collider;
        public DropsEffect system;

        public CollidedInfo(Vector3 projPos, Collider collider, DropsEffect system)
        {
            this.projPos = projPos;
            this.collider = collider;
            this.system = system;
        }
    }

    private bool _stopped = true;

    public bool Stopped
    {
        get
        {
            return _stopped;
        }
    }

    public void Reset()
    {
        _movableRoot.gameObject.SetActive(false);
        _movableRoot.position = _pregamePosition.position;
    }

    private void Awake()
    {
        for (int i = 0; i < _containers.Length; i++)
        {
            foreach (var field in _containers[i].ScoreFields)
            {
                // Dictionary.Add throws if two score fields share a collider.
                _aimParts.Add(field.Collider, new AimPartInfo(field.Score, _containers[i], field.Collider, field));
            }
        }
        Reset();
    }

    private bool _canSpawnProjectile;

    public void StartScenario()
    {
        GameLevelObject.Instance.ShowWall(false);

        for (int i = 0; i < _containers.Length; i++)
        {
           var config = new AimConfig {
               scale = UnityEngine.Random.Range(60, 100) / 100f,
               paddingY = UnityEngine.Random.value - 0.5f,
               paddingZ = UnityEngine.Random.value - 0.5f,
            };

            _containers[i].Init(config);
        }

        _stopped = false;
        _canSpawnProjectile = true;
        _current = 0;
        _movableRoot.position = _pregamePosition.position;
        GameManager.Instance.OnProjectileAchieve += OnProjectileAchieve;
        // Shows the first container and leaves _current at 1.
        Move(null);
        _movableRoot.gameObject.SetActive(true);
        GameManager.Instance.SetBallsCount(_containers.Length, _containers.Length);
    }

    private void StopScenario()
    {
        if (!_stopped)
        {
            GameManager.Instance.OnProjectileAchieve -= OnProjectileAchieve;
            if (GameManager.Instance.CurrentLevelSet.IsTutorial)
            {
                AnalyticsBroker.TutorialEnd();
            }
            GameManager.Instance.OnFinish(true);
            _stopped = true;
            // CallOnEnd runs only when the slide to the post-game position finishes.
            StartCoroutine(MoveNext(_time, _movableRoot, _movableRoot.position, _postgamePosition.position, _animationCurve, CallOnEnd));
        }
    }

    public event Action OnLevelEnd;

    private void CallOnEnd()
    {
        Reset();
        if (OnLevelEnd != null)
        {
            OnLevelEnd();
        }
    }

    public void Collided(Transform tr, Collider other, DropsEffect system)
    {
        _infos.Add(new CollidedInfo(tr.position, other, system));
    }

    private void FixedUpdate()
    {
        // A single contact is scored directly. With several contacts in one step, only the first
        // buffered one whose collider is also the first hit of a ray along +z on the Aim layer is
        // scored, so the ring in front wins.
        if (_infos.Count == 1)
        {
            var info = _infos[0];
            var projPos = info.projPos;
            var collider = info.collider;
            var sys = info.system;
            AimPartInfo aimInfo;
            if (_aimParts.TryGetValue(collider, out aimInfo))
            {
                sys.transform.position = projPos;
                sys.Play();
                AimStaticContainer container = _containers[_current - 1];
                AddCoins(aimInfo.value);
                aimInfo.field.Flash();
                container.Hitted();
                StartCoroutine(GoNextOnSuccess(1f));
            }
        }
        else
        {
            foreach (var info in _infos)
            {
                var projPos = info.projPos;
                var collider = info.collider;
                var sys = info.system;
                AimPartInfo aimInfo;
                if (_aimParts.TryGetValue(collider, out aimInfo))
                {
                    RaycastHit r;
                    // The ray starts 5 units behind the projectile in z and covers 10 units; if it
                    // hits nothing, r.collider is null and no contact matches.
                    Physics.Raycast(new Ray(projPos - new Vector3(0, 0, 5), new Vector3(0, 0, 10)), out r, 10, LayerMask.GetMask("Aim"));
                    if (r.collider == collider)
                    {
                        sys.transform.position = projPos;
                        sys.Play();
                        AimStaticContainer container = _containers[_current - 1];
                        AddCoins(aimInfo.value);
                        aimInfo.field.Flash();
                        container.Hitted();
                        StartCoroutine(GoNextOnSuccess(1f));
                        break;
                    }
                }
            }
        }
        _infos.Clear();
    }

    private void AddCoins(int count)
    {
        GameManager.Instance.AddCoinsCount(count);
        if (GameManager.Instance.CurrentLevelSet.IsTutorial)
        {
            // Analytics receive the zero-based index of the active target.
            AnalyticsBroker.TutorialBonus(_current - 1, count);
        }
    }

    private void OnProjectileAchieve(bool hit)
    {
        if (!hit)
        {
            if (GameManager.Instance.CurrentLevelSet.IsTutorial)
            {
                AnalyticsBroker.TutorialBonus(_current - 1, 0);
            }            
            TryGoNext();
        }
    }

    private Vector3 GetTargetPosition(int number)
    {
        // Slot i sits i * _step along x from the start, e.g. slot 2 is 5 units over with the
        // default step of 2.5.
        return _startPosition.position + new Vector3(number * _step, 0, 0);
    }

    IEnumerator GoNextOnSuccess(float waitTime)
    {
        UpdateProjectilesCount();
        yield return new WaitForSeconds(waitTime);
        TryGoNext();
    }

    public void UpdateProjectilesCount()
    {
        if (_stopped)
        {
            return;
        }
        // Remaining balls equal containers not yet shown, e.g. with 3 containers, after the first
        // is hit this gives 2 of 3.
        GameManager.Instance.SetBallsCount(_containers.Length - _current, _containers.Length);
    }

    public bool TryGetSpawn()
    {
        if (_canSpawnProjectile)
        {
            // One projectile per target; TryGoNext enables the next one.
            _canSpawnProjectile = false;
            return true;
        }
        return false;
    }

    private void TryGoNext()
    {
        if (!_stopped)
        {
            // Once every container has been shown, the next result ends the round.
            if (_current >= _containers.Length)
            {
                StopScenario();
            }
            else
            {
                _canSpawnProjectile = true;
                // Coroutines cannot start on an inactive GameObject, so the slide is skipped in
                // that case.
                if (gameObject.activeSelf)
                {
                    // The next container is shown only when the slide arrives, while the previous
                    // one is hidden at once.
                    StartCoroutine(MoveNext(_time, _movableRoot, _movableRoot.position, GetTargetPosition(_current), _animationCurve, _containers[_current].Show));
                }
                if (_current > 0)
                {
                    _containers[_current - 1].Hide();
                }
                _current++;
            }
        }
    }

    private float Way(float whenEnd, float length)
    {
        // Fraction of the slide elapsed, e.g. with length 0.5 and 0.3 s left it is 1 - 0.6 = 0.4.
        return 1 - (whenEnd - Time.time) / length;
    }

    public void Move(Action callback)
    {
        Vector3 start = _pregamePosition.position;
        Vector3 end = GetTargetPosition(_current);
        int i = _current;
        _current++;
        // Activated first because StartCoroutine needs an active GameObject.
        gameObject.SetActive(true);
        StartCoroutine(MoveNext(_time, _movableRoot, start, end, _animationCurve, _containers[i].Show));
    }

    IEnumerator MoveNext(float time, Transform tr, Vector3 start, Vector3 end, AnimationCurve curve, Action callback)
    {
        float timeToEnd = (Time.time + time);
        while(timeToEnd > Time.time)
        {
            float way = Way(timeToEnd, time);

            if (curve != null)
            {
                way = curve.Evaluate(way);
            }
            tr.position = Vector3.Lerp(start, end, way);
            yield return null;
        }
        // Snaps to the end, since the last frame usually stops short of it.
        tr.position = end;
        if (callback != null)
        {
            callback();
        }
    }
}
