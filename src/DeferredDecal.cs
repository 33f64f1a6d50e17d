/*
 * A decal that registers itself with DeferredDecalController on Start and whenever it is enabled,
 * and unregisters when it is disabled. ExecuteInEditMode makes this run in the editor as well. It
 * draws a unit cube gizmo in its own space that is brighter when selected.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DeferredDecal : Decal
{

    public void Start()
    {
        DeferredDecalController.AddDecal(this);
    }

    public void OnEnable()
    {
        DeferredDecalController.AddDecal(this);
    }

    public void OnDisable()
    {
        DeferredDecalController.RemoveDecal(this);
    }

    void DrawGizmo(bool selected)
    {
        Color main = new Color(0, 0.7f, 1,1);
        // The fill alpha is 0.3 when selected and 0.1 otherwise; the outline below uses 0.5 and
        // 0.2.
        main.a = selected ? 0.3f : 0.1f;
        Gizmos.color = main;
        // The local-to-world matrix makes the unit cube follow the decal's position, rotation and
        // scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
        main.a = selected ? 0.5f : 0.2f;
        Gizmos.color = main;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
    }

    private void OnDrawGizmos()
    {
        DrawGizmo(false);
    }

    private void OnDrawGizmosSelected()
    {
        DrawGizmo(true);
    }
}
