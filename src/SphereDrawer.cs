/*
 * Computes world points on a horizontal ring around a parent transform, with the ring sized by
 * this object's X scale. Evenly spaced layouts and random picks both go through NextPosition,
 * which jitters the height and sphere-casts inward toward the parent. Each random pick lands at
 * least 40 degrees from _prevAngle and is then stored there. Layouts with a start continue one
 * step after that stored angle.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class SphereDrawer : SingletonMonobeh<SphereDrawer>
{
    private System.Random _random = new System.Random();

    private float _prevAngle;

    private List<Vector3> _positionsToSpawn = new List<Vector3>();

    [SerializeField] private List<GameObject> spheres = new List<GameObject>();

    /// <summary>
    /// Refills and returns the one shared list, so a result returned earlier changes as well. With
    /// hasStart the first slot counts as taken: count 4 gives three points at _prevAngle+90, +180
    /// and +270, and without it four points at 0, 90, 180 and 270. Count 0 returns an empty list.
    /// </summary>
    public List<Vector3> PositionsToSpawn(int count, Transform parent, bool hasStart)
    {
        _positionsToSpawn.Clear();
        float step = 360.0f / count;
        float angle = 0.0f;
        if (hasStart)
            angle = _prevAngle + step;
        for (int i = hasStart ? 1 : 0; i < count; i++)
        {
            _positionsToSpawn.Add(NextPosition(parent, angle));
            angle += step;
        }
        return _positionsToSpawn;
    }
    
    /// <summary>
    /// Picks a whole-degree angle and redraws until it is at least 40 degrees from the previous pick
    /// on either side, then stores it as the new previous angle.
    /// </summary>
    private float GetRandomNextAngle()
    {
        int angle = _random.Next(360);
        float minAngle = 40;
        if (!Application.isPlaying)
        {
            minAngle = 40;
        }
        while (Mathf.Abs(Mathf.DeltaAngle(angle, _prevAngle)) < minAngle)
            angle = _random.Next(360);
        _prevAngle = angle;
        return angle;
    }
    public Vector3 GetNextRandomPosition(Transform parent)
    {
        float angle = GetRandomNextAngle();
        return NextPosition(parent, angle);
    }

    private Vector3 NextPosition(Transform parent, float angle)
    {
        Vector2 point = GetPointOnAngle(angle);
        // Radius is half the world X scale, the same size the gizmo draws; a scale of 10 gives
        // radius 5 and height jitter within ±0.8.
        float radius = transform.lossyScale.x * 0.5f;
        Vector2 pos = point * radius;
        float addonRandom = radius * 0.16f;
        float randomYaddon = addonRandom - Random.value * addonRandom * 2.0f;
        Vector3 newPivot = new Vector3(pos.x, 0, pos.y);
        newPivot = parent.rotation * newPivot;
        newPivot.y = randomYaddon + transform.position.y;
        float castRadius = 0.5f;
        Vector3 raycastPivot = newPivot + parent.position;
        // Adding the parent position also shifted the height, so it is reset to this object's
        // height plus the jitter.
        raycastPivot.y = randomYaddon + transform.position.y;
        Vector3 dir = parent.position - raycastPivot;        
        Ray ray = new Ray(raycastPivot, dir);
        RaycastHit hit;
        float minimalDistance = 0.5f;
        // The cast reaches one unit short of the radius. A hit backs the point off 0.5 from the
        // hit surface, and a miss moves it the full distance, 4 units for radius 5.
        float distance = radius - 1;
        if (Physics.SphereCast(ray, castRadius, out hit, distance, GlobalConstants.ColorizableMask))
        {
            raycastPivot = hit.point - minimalDistance * ray.direction;
        }
        else
        {
            raycastPivot += distance * ray.direction;
        }
        return raycastPivot;
    }
    private static float CalculateAngle(Vector3 from, Vector3 to)
    {
        return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
    }
    private Vector2 GetPointOnAngle(float angle)
    {
        float x = (float) System.Math.Cos(angle * Mathf.Deg2Rad);
        float y = (float) -System.Math.Sin(angle * Mathf.Deg2Rad);
        return new Vector2(x, y);
    }

    [Button("SPAWN")]
    private void Spawn()
    {
        Vector3 nextPos = GetNextRandomPosition(SingletonMonobeh<GameLevelObject>.Instance.CurrentCapsule.transform);
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // Colliders are disabled so the markers stay out of physics queries.
        obj.GetComponent<Collider>().enabled = false;
        obj.transform.position = nextPos;
        obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        spheres.Add(obj);
    }
    [Button("Clear")]
    private void Clear()
    {
        for (int i = 0; i < spheres.Count; i++)
        {
            DestroyImmediate(spheres[i]);
        }
        spheres.Clear();
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, transform.lossyScale.x * 0.5f);
    }
}
