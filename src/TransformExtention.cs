/*
 * Extension that sets a transform's world Y position while keeping X and Z.
 */
using UnityEngine;

public static class TransformExtention {

    public static void SetY(this Transform tr, float val) {
        var pos = tr.position;
        pos.y = val;
        tr.position = pos;
    }
}
