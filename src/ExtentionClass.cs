/*
 * Sets a GameObject's layer and, recursing through its transform children, the layer of every
 * descendant.
 */
using UnityEngine;

//Just accessing to GameObject.SetLayerRecursively
public static class ExtentionClass {
    public static void SetLayerRecursive(this GameObject o, int layer)
    {
        o.layer = layer;
        foreach (Transform child in o.transform)
        {
            SetLayerRecursive(child.gameObject, layer);
        }
    }
}
