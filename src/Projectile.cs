/*
 * Flies a colored projectile toward a target and settles what it hits. Init sets the color,
 * material lib and flight curves. Throw records start, target, flight time and a result callback.
 * FixedUpdate then moves it along a lerp shaped by a speed curve plus a height curve. In the
 * trigger handler, a wall loses the game, a level part colorizes the hit side, and an aim reports
 * to BonusLevelAims. CheckMiss reports false once the projectile passes _zToMiss without a hit.
 */
using System;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] private Renderer _renderer;
    private AnimationCurve _curveY;
    private AnimationCurve _curveSpeedFade;
    private MaterialSettings _settings;
    private Vector3 _targetPos;
    private Vector3 _startPos;
    private float _flyTime = 0;
    private float _endTime = 0;
    private int _colorIndex;
    private MaterialsLib _lib;
    [SerializeField] private DropsEffect _dropsEffect;
    [SerializeField] private Animation _animation;
    private bool _succeed;
    private bool _collided;
    private Action<bool> _success;
    private float _zToMiss;

    private float _normalizedEvaluateOnFall;
    private float _normalizedEvaluateWayOnFall;

    public void Init(int colorIndex, MaterialsLib lib, AnimationCurve curveY, AnimationCurve curveSpeedFade,
        bool colorize = false)
    {
        _lib = lib;
        _colorIndex = colorIndex;
        SetState(ProjectileState.Inited);
        _settings = lib.GetMaterialByIndex(colorIndex);

        if (colorize)
        {
            _renderer.sharedMaterial = _settings.Material;
        }

        _curveSpeedFade = curveSpeedFade;
        _curveY = curveY;
    }

    private Camera Camera => SingletonMonobeh<GameManager>.Instance.Camera;

    private ProjectileState _state;
    private Vector3 _lastStep;
    private bool _reported;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == GlobalConstants.WallLayer)
        {
            SetState(ProjectileState.Collided);
            // The drops effect is detached so it keeps playing after this object is destroyed, and
            // it is removed 3 seconds later.
            _dropsEffect.transform.SetParent(null);
            _succeed = false;
            _collided = true;
            _dropsEffect.Play();

            var wall = other.GetComponentInParent<WallBlock>();
            if (wall != null)
            {
                wall.PlayBlock();
            }

            Debug.Log("WALL! BO-o-OM!");
            TapticBroker.Vibrate(TaptickValue.ImpactMedium);
            SingletonMonobeh<GameManager>.Instance.OnFinishGameLose();
            Destroy(_dropsEffect.gameObject, 3);
            Destroy(gameObject);
            return;
        }

        if (other.gameObject.layer == GlobalConstants.LevelPartLayer)
        {
            SetState(ProjectileState.Collided);
            var side = SingletonMonobeh<GameManager>.Instance.CurrentPart.GetByCollider(other);

            // Returns when the part has no side for this collider; the state is already Collided,
            // so FixedUpdate stops moving the projectile.
            if (side == null || transform.Equals(null))
            {
                return;
            }

            // During a transition the hit still shakes the part and removes the projectile, but
            // nothing is colored.
            if (!SingletonMonobeh<GameManager>.Instance.InTransition)
            {
                side.Colorize(_colorIndex, _lib, _success, transform.position,
                    transform.position - Camera.transform.position, _dropsEffect);
            }

            other.gameObject.GetComponentInParent<CapsuleAnimator>().Shake();
            _dropsEffect.transform.SetParent(null);
            Destroy(_dropsEffect.gameObject, 3);
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so the rest of this handler still runs
            // after it.
            _succeed = true;
        }

        if (other.gameObject.layer == GlobalConstants.AimLayer)
        {
            SetState(ProjectileState.Collided);
            SingletonMonobeh<BonusLevelAims>.Instance.Collided(transform, other, _dropsEffect);
            _dropsEffect.transform.SetParent(null);
            Destroy(_dropsEffect.gameObject, 3);
            Destroy(gameObject);
            _succeed = true;
        }

        // _collided limits coin spawning to the first level-part or coin-layer contact of this
        // projectile.
        if (!_collided)
        {
            if (other.gameObject.layer == GlobalConstants.LevelPartLayer
                || other.gameObject.layer == GlobalConstants.CoinLayer)
            {
                _collided = true;
                SingletonMonobeh<GameManager>.Instance.SpawnCoin();
            }
        }
    }

    public void Throw(Vector3 targetPos, float flyTime, float zToMiss, Action<bool> success)
    {
        _success = success;
        _animation.Stop();
        _animation.clip = null;
        _zToMiss = zToMiss;
        SetState(ProjectileState.FlyingToTarget);
        _flyTime = flyTime;
        // Progress in FixedUpdate is 0 at launch and 1 at _endTime; the lerp is unclamped, so
        // flight continues past the target afterwards.
        _endTime = Time.time + flyTime;
        _startPos = transform.position;
        _targetPos = targetPos;
        transform.localScale = Vector3.one;
    }

    private float GetEvaluateNormalizedIncrement(AnimationCurve curve)
    {
        var sample = curve.Evaluate(0.8f);
        return sample * -5 / _flyTime;
    }

    private void CheckMiss()
    {
        // Reports a miss at most once, only if no hit succeeded and a callback exists; the
        // projectile is removed 3 seconds later.
        if (!_succeed && !_reported)
        {
            if (transform.position.z > _zToMiss)
            {
                if (_success != null)
                {
                    _success(false);
                    _reported = true;
                    Destroy(gameObject, 3);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        CheckMiss();

        if (_state == ProjectileState.FlyingToTarget || _state == ProjectileState.JustFlying)
        {
            // For example, flyTime 1 with 0.25 s left gives 0.75, which the speed curve reshapes
            // before it drives both the lerp and the height offset.
            var elapsed = 1 - ((_endTime - Time.time) / _flyTime);
            elapsed = _curveSpeedFade.Evaluate(elapsed);
            Vector3 point = Vector3.LerpUnclamped(_startPos, _targetPos, elapsed);

            point.y += _curveY.Evaluate(elapsed);
            transform.position = point;
        }
    }

    private void SetState(ProjectileState state)
    {
        _state = state;
    }
}
