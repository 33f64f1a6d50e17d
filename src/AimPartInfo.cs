/*
 * Bundles one aim target's integer value with its static container, collider and score field,
 * filled by a four-argument constructor.
 */
using UnityEngine;

public struct AimPartInfo
{
    public int value;
    public AimStaticContainer container;
    public Collider collider;
    public ScoreField field;

    public AimPartInfo(int value, AimStaticContainer container, Collider collider
        , ScoreField field)
    {
        this.value = value;
        this.container = container;
        this.collider = collider;
        this.field = field;
    }
}
