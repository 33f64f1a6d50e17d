// Stand-in for the Unity engine's physics and camera (UnityEngine): box, sphere and mesh colliders
// on their transforms, Raycast and SphereCast with layer masks, trigger messages per fixed step,
// layer names, and a perspective Camera on the Screen size. No physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        private static readonly string[] _names = new string[32];

        /// <summary>Stand-in only: the host sets the project's layer names.</summary>
        public static void SetLayerName(int layer, string name) => _names[layer] = name;
        public static string LayerToName(int layer) => _names[layer] ?? "";
        public static int NameToLayer(string name) => Array.IndexOf(_names, name);
        public static int GetMask(params string[] names) =>
            names.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool _enabled = true, _isTrigger;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get => _isTrigger; set => _isTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World distance along the ray to where a sphere of the radius first touches, if
        /// it does and the ray does not start inside.</summary>
        internal abstract float? Cast(Ray ray, float radius);
        internal abstract Vector3 ClosestPoint(Vector3 p);
        internal abstract Bounds LocalBox { get; }

        public Bounds bounds => Physics.WorldBounds(transform, LocalBox);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _center, _size = Vector3.one;
        public Vector3 center { get => _center; set => _center = value; }
        public Vector3 size { get => _size; set => _size = value; }
        internal override Bounds LocalBox => new Bounds(_center, _size);

        internal override float? Cast(Ray ray, float radius)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformDirection(ray.direction);
            Vector3 s = transform.lossyScale;
            // The sphere cast widens the box by the radius along each local axis, which gives a
            // larger box with square edges and corners. A sphere that passes close to an edge or
            // corner therefore hits sooner, or hits where Unity's exact swept sphere would miss.
            Vector3 grow = new Vector3(radius / Math.Abs(s.x), radius / Math.Abs(s.y), radius / Math.Abs(s.z));
            Vector3 min = LocalBox.min - grow, max = LocalBox.max + grow;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return null; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMax >= tMin && tMin >= 0 ? tMin : (float?)null;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p), min = LocalBox.min, max = LocalBox.max;
            return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, min.x, max.x), Mathf.Clamp(l.y, min.y, max.y), Mathf.Clamp(l.z, min.z, max.z)));
        }
    }

    /// <summary>Mesh colliders are taken as the unit box of their object.</summary>
    public class MeshCollider : BoxCollider { }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;
        public Vector3 center { get => _center; set => _center = value; }
        public float radius { get => _radius; set => _radius = value; }
        internal Vector3 WorldCenter => transform.TransformPoint(_center);
        internal float WorldRadius { get { var s = transform.lossyScale; return _radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override Bounds LocalBox => new Bounds(_center, Vector3.one * _radius * 2);

        internal override float? Cast(Ray ray, float radius)
        {
            float r = WorldRadius + radius;
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            if (c < 0) return null;
            float disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        private static HashSet<(Collider, Collider)> _overlaps = new HashSet<(Collider, Collider)>();

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var m = t.localToWorldMatrix;
            Bounds b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(local.center + Vector3.Scale(local.extents,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }

        private static IEnumerable<Collider> Colliders() =>
            Engine.Objects.ToArray().Where(g => !g._destroyed && g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<Collider>()).Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            SphereCast(ray, 0f, out hit, maxDistance, layerMask);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = c.Cast(ray, radius);
                if (t == null || t.Value > maxDistance || t.Value >= best) continue;
                best = t.Value;
                Vector3 centre = ray.GetPoint(best);
                hit = new RaycastHit { distance = best, collider = c, point = radius > 0 ? c.ClosestPoint(centre) : centre };
            }
            return hit.collider != null;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return (b.ClosestPoint(s.WorldCenter) - s.WorldCenter).magnitude <= s.WorldRadius;
            if (b is SphereCollider) return Overlap(b, a);
            // Two boxes are tested by their world-aligned bounds, so rotated boxes count as
            // touching over a larger region than in Unity, which tests their real shapes.
            return a.bounds.Intersects(b.bounds);
        }

        /// <summary>Sends OnTriggerEnter once per new overlap where one side is a trigger, to the
        /// collider's object and to the object of a Rigidbody above it.</summary>
        internal static void Step()
        {
            // Unlike Unity, no Rigidbody is needed on either side of a pair. OnTriggerStay and
            // OnTriggerExit are never sent, only OnTriggerEnter.
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all.Where(c => c.isTrigger))
                foreach (var b in all)
                    if (a != b && !now.Contains((b, a)) && Overlap(a, b)) now.Add((a, b));
            foreach (var (a, b) in now.Where(p => !_overlaps.Contains(p)).ToList())
            {
                Notify(a, b);
                Notify(b, a);
            }
            _overlaps = now;
        }

        private static void Notify(Collider self, Collider other)
        {
            if (self._destroyed || other._destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Unity also delivers trigger messages to disabled MonoBehaviours; this stub skips any
            // behaviour that is not active and enabled.
            foreach (var go in targets)
                foreach (var b in go.Components.OfType<MonoBehaviour>().ToList())
                    if (!b._destroyed && b.isActiveAndEnabled) Engine.Send(b, "OnTriggerEnter", other);
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float _fieldOfView = 60f;
        public static Camera main => Resources.FindObjectsOfTypeAll<Camera>()
            .FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        private float TanHalf => (float)Math.Tan(_fieldOfView * Mathf.Deg2Rad / 2);
        private float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((2 * p.x / Screen.width - 1) * TanHalf * Aspect, (2 * p.y / Screen.height - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }
}
