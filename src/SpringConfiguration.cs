/*
 * Asset that turns GameManager's game settings into spring and target positions. The spring start
 * and end points are Z distances carried through a fixed rotate-and-offset matrix, while the top
 * and bottom targets are points on the Y axis.
 */
using UnityEngine;

public class SpringConfiguration : ScriptableObject
{
    [SerializeField] private AnimationCurve _springPower;

    private GameSettings Settings => SingletonMonobeh<GameManager>.Instance.Config.game_settings;
    private float TopTargetVal => Settings.topTarget;
    private float BotTargetVal => Settings.botTarget;
    private float SpringStartTarget => Settings.springStartTarget;
    private float SpringEndTarget => Settings.springEndTarget;

    /// <summary>
    /// Maps local (0, 0, z) by rotating -60 degrees about X and then offsetting by (0, -0.2,
    /// -10.96).
    /// </summary>
    private Matrix4x4 _matrix = Matrix4x4.TRS(new Vector3(0, -0.2f, -10.96f), Quaternion.Euler(-60, 0, 0), Vector3.one);

    public Vector3 SpringStartPosition =>
        _matrix.MultiplyPoint3x4(new Vector3(0, 0, SpringStartTarget));

    public Vector3 SpringEndPosition =>
        _matrix.MultiplyPoint3x4(new Vector3(0, 0, SpringEndTarget));

    public Vector3 TopPosition => new Vector3(0, TopTarget, 0);
    public Vector3 BotPosition => new Vector3(0, BotTarget, 0);
    public AnimationCurve SpringPower => _springPower;
    public float BotTarget => BotTargetVal;
    public float TopTarget => TopTargetVal;
}
