/*
 * Turns pointer input into throws for a slingshot-like spring. In normal mode a drag pulls a
 * handle along a clamped local z range. Release reads the pull strength through a curve,
 * sphere-casts a vertical fan of rays to choose an aim point, and asks GameManager to throw there.
 * A coroutine then plays the spring's recoil. With alternative controls, holding the pointer calls
 * Shoot every frame at the tapped point. Update keeps the handle, sphere, projectile and tutorial
 * state in step with _onDrag, and GetTrajectory gives a preview path from the same Way value that
 * release uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputManager : SingletonMonobeh<InputManager>, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Reused buffer: ScanOnLine clears it before each scan, so its entries hold only until the
    /// next ChooseBestThrowPoint.
    /// </summary>
    List<ScanInfo> _scanInfos = new List<ScanInfo>();

    [SerializeField] private SpringConfiguration _springConfiguration;
    [SerializeField] private Transform _draggable;
    [SerializeField] private Transform _sphere;
    [SerializeField] private Transform _maxRange;
    [SerializeField] private Transform _minRange;
    [SerializeField] private Transform _hidedTarget;
    [SerializeField] private Transform _springRootCorrector;
    /// <summary>
    /// Rest weight of blend shape 0, in blend-shape percent (0 to 100); CowardSpring also uses it
    /// to size the recoil overshoot.
    /// </summary>
    [SerializeField] private float _springCowardWayPercent = 20f;
    [SerializeField] private float _timeToCoward = 0.2f;

    private float ScanHeight => SingletonMonobeh<GameManager>.Instance.Config.game_settings.scan_height;
    /// <summary>
    /// Example: scan_height 2 gives 6 steps, so ScanOnLine makes 1 + 2*5 = 11 casts; below 1/3 the
    /// step count is 0 and only the midpoint is cast.
    /// </summary>
    private int Steps => (int)(ScanHeight * 3f);

    /// <summary>
    /// Takes the first entry under ScanInfo's own sort order; index 0 always exists because
    /// ScanOnLine always casts the midpoint first.
    /// </summary>
    private Vector3 ChooseBestThrowPoint(float way)
    {
        Scan(way, _scanInfos);
        _scanInfos.Sort();
        return _scanInfos[0].pos;
    }

    private void Scan(float way, List<ScanInfo> scanInfos)
    {
        // The scan line runs through the target point along the Bot-to-Top spring axis and spans
        // ScanHeight, e.g. ScanHeight 2 puts top and bottom 1 unit either side.
        Vector3 direction = (_springConfiguration.TopPosition - _springConfiguration.BotPosition).normalized;

        float halfHeight = ScanHeight * 0.5f;

        Vector3 pos = GetPosition(way);
        Vector3 cameraPos = Camera.transform.position;

        Vector3 topPoint = pos + direction * halfHeight;
        Vector3 botPoint = pos - direction * halfHeight;

        ScanOnLine(cameraPos, pos, topPoint, botPoint, scanInfos, Steps);
    }

    /// <summary>
    /// A SphereCast of radius 0.41 against the prediction layer only. A hit counts only when it
    /// lands on a colorizable side of the current part; a miss or another hit still records the
    /// aimed point with no side, so the list is never left empty.
    /// </summary>
    private void RaycastAndAdd(int iteration, Vector3 from, Vector3 to, List<ScanInfo> scanInfos)
    {
        RaycastHit hit;

        if (Physics.SphereCast(new Ray(from, to - from), 0.41f, out hit, 30, LayerMask.GetMask(LayerMask.LayerToName(GlobalConstants.PredictionLayer))))
        {
            var part = SingletonMonobeh<GameManager>.Instance.CurrentPart;

            ColorizableSide colorizableSide = part.GetByCollider(hit.collider);

            if (colorizableSide != null)
            {
                Vector3 hitPos = hit.point;
                // Zeroing x puts accepted hit points on the x = 0 plane, the same plane
                // PositionOfTap uses.
                hitPos.x = 0f;
                scanInfos.Add(new ScanInfo(iteration, hitPos, colorizableSide));
            }
            else
            {
                scanInfos.Add(new ScanInfo(iteration, to, null));
            }
        }
        else
        {
            scanInfos.Add(new ScanInfo(iteration, to, null));
        }
    }


    private void ScanOnLine(Vector3 from, Vector3 targetMidPoint, Vector3 targetTopPoint, Vector3 targetBotPoint, List<ScanInfo> scanInfos, int steps)
    {
        scanInfos.Clear();

        // The midpoint is iteration 0; each later iteration adds an upper and a lower point under
        // the same index, e.g. steps 4 casts at 0.25, 0.5 and 0.75 of the half height, never at
        // the ends.
        RaycastAndAdd(0, from, targetMidPoint, scanInfos);

        for (int i = 1; i < steps; i++)
        {
            float way = (float)i / steps;
            Vector3 pos = Vector3.Lerp(targetMidPoint, targetTopPoint, way);
            Vector3 pos2 = Vector3.Lerp(targetMidPoint, targetBotPoint, way);

            RaycastAndAdd(i, from, pos, scanInfos);
            RaycastAndAdd(i, from, pos2, scanInfos);
        }
    }

    private void Awake()
    {
        // The handle stays hidden until Show; in alternative mode the spring mesh is hidden for
        // good.
        _draggable.gameObject.SetActive(false);

        if (_ifAlternativeControlls)
        {
            _renderer.gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        // Only the projectile is hidden; the handle keeps its active state.
        Projectile projectile = SingletonMonobeh<GameManager>.Instance.CurrentProjectile;

        if (projectile != null)
        {
            projectile.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        _draggable.gameObject.SetActive(true);
        Projectile projectile = SingletonMonobeh<GameManager>.Instance.CurrentProjectile;

        if (projectile != null)
        {
            projectile.gameObject.SetActive(true);
        }

        // Resets the recoil offset, the drag flag, the rest blend weight and the handle position,
        // so a new round starts from an undragged spring.
        _springRootCorrector.localPosition = Vector3.zero;
        _onDrag = false;
        _renderer.SetBlendShapeWeight(0, _springCowardWayPercent);
        _draggable.position = _springConfiguration.SpringStartPosition;
    }

    private void UpdateTargets()
    {
        // Runs every frame in normal mode so that RelativeWay and the OnDrag clamps follow the
        // configured start and end points.
        _minRange.position = _springConfiguration.SpringStartPosition;
        _maxRange.position = _springConfiguration.SpringEndPosition;
    }

    private Vector3 GetPosition(float way)
    {
        // way 0 gives TopPosition and 1 gives BotPosition.
        return Vector3.Lerp(_springConfiguration.TopPosition, _springConfiguration.BotPosition, way);
    }
    bool _onDrag = false;
    private float _lastThrowStrength;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Cancels a running CowardSpring so that it can't overwrite the handle position or blend
        // weight during the new drag.
        StopAllCoroutines();

        _onDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _onDrag = false;

        // Strength is 1 - Way, e.g. Way 0.3 gives 0.7 and a scan centred 70% of the way from Top
        // to Bot; below 0.01 there is no throw, but the recoil still plays.
        float wayUpgraded = Way;

        _lastThrowStrength = 1 - wayUpgraded;

        if (wayUpgraded >= 0.01f)
        {
            Projectile projectile = SingletonMonobeh<GameManager>.Instance.CurrentProjectile;
            if (projectile != null)
            {
                projectile.transform.position = _minRange.position;
            }
            SingletonMonobeh<GameManager>.Instance.ThrowWithPower(ChooseBestThrowPoint(_lastThrowStrength));
        }

        StartInertiaAnimation();
    }

    /// <summary>
    /// WorldToScreenPoint returns a Vector3; the implicit conversion to Vector2 drops the depth.
    /// </summary>
    public Vector2 TopPosOnScreen => Camera.WorldToScreenPoint(_springConfiguration.SpringStartPosition);
    public Vector2 BotPosOnScreen => Camera.WorldToScreenPoint(_springConfiguration.SpringEndPosition);

    Camera _camera;
    [SerializeField] private SkinnedMeshRenderer _renderer;
    [SerializeField] private AnimationCurve _animationCurve;
    /// <summary>
    /// Found once through Camera.main and cached for later calls.
    /// </summary>
    private Camera Camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            return _camera;
        }
    }

    private float RelativeWay
    {
        get
        {
            // 0 at _minRange and 1 at _maxRange along local z; e.g. min z 0, max z -2 and handle z
            // -0.5 give 0.5/2 = 0.25.
            float range = _minRange.localPosition.z - _maxRange.localPosition.z;
            return (_minRange.localPosition.z - _draggable.localPosition.z) / range;
        }
    }

    private float Way => _springConfiguration.SpringPower.Evaluate(RelativeWay);

    public SpringConfiguration Configuration => _springConfiguration;

    private void UpdateSpring()
    {
        if (_onDrag == true)
        {
            // Weight rises from the rest percent to 100 with the pull, e.g. rest 20 at RelativeWay
            // 0.5 gives 20 + 0.5*80 = 60.
            _renderer.SetBlendShapeWeight(0, _springCowardWayPercent + RelativeWay * (100f - _springCowardWayPercent));
        }
    }

    private void StartInertiaAnimation()
    {
        _renderer.SetBlendShapeWeight(0, _springCowardWayPercent);
        // Stopping first leaves a single recoil coroutine driving the handle.
        StopAllCoroutines();
        StartCoroutine(CowardSpring());
    }

    IEnumerator CowardSpring()
    {
        // strengthMult equals the Way at release. The target overshoots past the start, away from
        // the pull, by (Start-End)*percent*0.02*mult; e.g. 20 percent and mult 1 give 0.4 of the
        // spring length.
        float strengthMult = 1 - _lastThrowStrength;
        Vector3 targetPos = _springConfiguration.SpringStartPosition + (_springConfiguration.SpringStartPosition - _springConfiguration.SpringEndPosition) * _springCowardWayPercent * 0.02f * strengthMult;

        float timeWhenStart = Time.time;
        while (timeWhenStart + _timeToCoward > Time.time)
        {
            // timeWay falls from 1 to 0 over _timeToCoward, so the curve is read from 0 to 1; at
            // curve 1 with 20 percent and mult 1 the weight becomes 20 - 20 = 0.
            float timeWay = (timeWhenStart + _timeToCoward - Time.time) / _timeToCoward;
            _draggable.position = Vector3.Lerp(_springConfiguration.SpringStartPosition, targetPos, _animationCurve.Evaluate(1 - timeWay));
            float percentToShow = (_springCowardWayPercent - _animationCurve.Evaluate(1 - timeWay) * _springCowardWayPercent * strengthMult);
            _renderer.SetBlendShapeWeight(0, percentToShow);
            yield return null;
        }

        // Sets the rest weight after the loop, since the last frame can stop before the curve
        // ends.
        _renderer.SetBlendShapeWeight(0, _springCowardWayPercent);
    }

    private void UpdateProjectile()
    {
        if (SingletonMonobeh<GameManager>.Instance.CurrentProjectile)
        {
            // The projectile follows _sphere every frame, so it sits at the handle while dragging.
            SingletonMonobeh<GameManager>.Instance.CurrentProjectile.transform.position = _sphere.position;
        }
    }
    public const int TRAJECTORY_STEPS = 15;
    /// <summary>
    /// One shared buffer that GetTrajectory overwrites on each call.
    /// </summary>
    private Vector3[] _vectors = new Vector3[TRAJECTORY_STEPS];
    /// <summary>
    /// Fills the shared 15-point buffer, so callers get the same array each frame. phase is the
    /// fractional part of time*1.5, which slides the points along the path every 2/3 s.
    /// </summary>
    public Vector3[] GetTrajectory(out Vector3 endPoint)
    {
        float phase = Time.time * 1.5f;
        phase -= (int)phase;
        float step = 1f / TRAJECTORY_STEPS;

        Vector3 startPoint = _sphere.position;
        float way = Way;
        // Same centre that release would scan around, because strength is 1 - Way.
        endPoint = GetPosition(1 - way);

        AnimationCurve curveY = SingletonMonobeh<GameManager>.Instance.CurveY;
        AnimationCurve curveSpeedFade = SingletonMonobeh<GameManager>.Instance.CurveSpeedFade;

        for (int i = 0; i < TRAJECTORY_STEPS; i++)
        {
            // Point i sits at progress (i + phase)/15, so all points stay in [0, 1) and drift
            // forward, then wrap.
            float wayInPercent = i * step + step * phase;
            _vectors[i] = GetPointBetween(startPoint, endPoint, wayInPercent, curveY, curveSpeedFade);
        }
        return _vectors;
    }

    /// <summary>
    /// The first curve adds height, the second remaps progress. LerpUnclamped lets the remapped
    /// progress pass the end point.
    /// </summary>
    private Vector3 GetPointBetween(Vector3 start, Vector3 end, float way, AnimationCurve curveY, AnimationCurve curveSpeedFade)
    {
        way = curveSpeedFade.Evaluate(way);
        Vector3 result = Vector3.LerpUnclamped(start, end, way);
        // Height is read at the remapped progress, not the raw one.
        result.y += curveY.Evaluate(way);
        return result;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Casts only against the DragPlane layer within 200 units; on a miss the handle keeps its
        // last position.
        if (Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out RaycastHit raycast, 200.0f, LayerMask.GetMask(new string[]{"DragPlane"})))
        {
            Vector3 result = raycast.point;
            // x is pinned to the start marker, so the handle moves only in y and z.
            result.x = _minRange.position.x;
            _draggable.position = result;

            Vector3 localPosition = _draggable.localPosition;
            // The world position is set first, then clamped in local z between _maxRange and
            // _minRange.
            if (_draggable.localPosition.z < _maxRange.localPosition.z)
            {
                localPosition.z = _maxRange.localPosition.z;
            }

            if (_draggable.localPosition.z > _minRange.localPosition.z)
            {
                localPosition.z = _minRange.localPosition.z;
            }
            _draggable.localPosition = localPosition;

            // The sphere follows the clamped handle, and the trajectory and projectile follow the
            // sphere.
            _sphere.position = _draggable.position;
        }
    }

    private Vector3 PositionOfTap()
    {

        // The return value is not checked; on a miss the out hit keeps its default, so the point
        // is Vector3.zero.
        Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out RaycastHit raycast, 200.0f, LayerMask.GetMask(new string[] {"ClickPlane"}));

        Vector3 raycastPos = raycast.point;
        raycastPos.x = 0;

        return raycastPos;
    }
    private void Update()
    {
        // In alternative mode a held pointer throws on every frame.
        if (_ifAlternativeControlls == true)
        {
            if (_pressed == true)
            {
                Shoot();
            }
        }
        else
        {
            UpdateTargets();
            if (_onDrag == false)
            {
                // When not dragging, the handle and sphere snap back to the start and the tutorial
                // shows the hand.
                _draggable.position = _minRange.position;
                _sphere.position = _draggable.position;

                SingletonMonobeh<TutorialManager>.Instance.SetState(TutorialState.Hand);
            }
            else
            {
                SingletonMonobeh<TutorialManager>.Instance.SetState(TutorialState.Trajectory);
            }
            UpdateProjectile();
            UpdateSpring();
        }
    }

    private void Shoot()
    {
        Projectile projectile = SingletonMonobeh<GameManager>.Instance.CurrentProjectile;
        if (projectile != null)
        {
            // Places the projectile at the start marker before the throw, as OnEndDrag does.
            projectile.transform.position = _minRange.position;
        }
        SingletonMonobeh<GameManager>.Instance.ThrowWithPower(PositionOfTap());
    }

    /// <summary>
    /// Constant true, so in alternative mode a press sets _pressed and Update shoots each frame
    /// until OnPointerUp.
    /// </summary>
    private bool continuousShooting => true;
    bool _pressed = false;

    /// <summary>
    /// Chooses the control mode; Awake, Update and both pointer handlers read it.
    /// </summary>
    [SerializeField] bool _ifAlternativeControlls;

    [SerializeField] private Toggle _toggle;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_ifAlternativeControlls == true)
        {
            if (continuousShooting == true)
            {
                _pressed = true;
            }
            else
            {
                Shoot();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_ifAlternativeControlls == true)
        {
            _pressed = false;
        }
    }
}
