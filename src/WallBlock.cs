/*
 * Wall piece that counts as equal to another only when their block types match; null and
 * non-WallBlock objects are unequal.
 */
using UnityEngine;

public class WallBlock : MonoBehaviour
{
    [SerializeField] private BlockWallType _type;
    [SerializeField] private Animation _animation;

    public override bool Equals(object other)
    {
        WallBlock block = other as WallBlock;
        if (block == null)
            return false;
        return _type == block._type;
    }

    public void PlayBlock()
    {
        _animation.Play();
    }
}
