/// <summary>
/// Flight phases of a paint ball.
/// </summary>
public enum ProjectileState
{
    Inited,
    FlyingToTarget,
    JustFlying,
    Collided,
}
