/*
 * Holds a level's part objects, looks them up by string id, and applies saved colorizing progress
 * to them. A float on the ground materials blends the ground color: it is set to 0 on Clear and to
 * 1 when progress is applied as full. Gizmos draw a 5 by 5 area and a camera frustum in the
 * editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelView : MonoBehaviour
{
    [SerializeField]
    private List<LevelPartObject> _partObjects = new List<LevelPartObject>();
    private Dictionary<string, LevelPartObject> _parts;
    [SerializeField]
    private MeshRenderer _ground;

    private void OnDrawGizmos()
    {
        var old = Gizmos.color;
        Gizmos.color = Color.cyan;
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(5f, 0.1f, 5f));
        Gizmos.matrix = Matrix4x4.TRS(transform.position + Vector3.up, transform.rotation * Quaternion.Euler(30, 0, 0), Vector3.one);
        Gizmos.DrawFrustum(new Vector3(0f, 0, -5), 130f, -2, -5, 0.6f);


        Gizmos.color = old;
    }

    /// <summary>
    /// The map is built on first access from the serialized list. A later part with the same id
    /// replaces the earlier one, and changes to the list after that first access are not reflected.
    /// </summary>
    public Dictionary<string, LevelPartObject> Parts
    {
        get
        {
            if(_parts == null)
            {
                _parts = new Dictionary<string, LevelPartObject>(_partObjects.Count);
                for (int i = 0; i < _partObjects.Count; i++)
                {
                    var part = _partObjects[i];
                    _parts[part.StringId] = part;
                }
            }
            return _parts;
        }
    }

    public void Clear()
    {
        SetGroundColorBlend(0);
    }

    public void SetColorizingProgress(List<PartProgress> progresses, bool isFull = false)
    {
        var parts = Parts;
        foreach (var progress in progresses)
        {
            LevelPartObject part;
            // Progress entries whose key matches no part are ignored.
            if(parts.TryGetValue(progress.Key, out part))
            {
                part.SetProgress(progress);
            }
        }
        if(isFull)
        {
            SetGroundColorBlend(1);
        }
    }

    private void SetGroundColorBlend(float blend)
    {
        // Reading Renderer.materials gives this renderer its own material instances, so the blend
        // value does not change the shared material asset.
        foreach (var mat in _ground.materials)
        {
            mat.SetFloat("_ColorSwitch", blend);
        }
    }
}
