// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour, ScriptableObject and Resources, with
// Instantiate cloning a hierarchy's serialized fields and destroyed objects comparing equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0 }
    public enum PrimitiveType { Sphere = 0, Cube = 3 }

    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name = "";
        [NonSerialized] private HideFlags _hideFlags;
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get => _hideFlags; set => _hideFlags = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;
        public override bool Equals(object other) => other == null ? _destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This returns only the name; the engine's Object.ToString adds the type in parentheses,
        /// as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            // This stub names the new instance after its type, while the engine leaves a created
            // ScriptableObject's name empty.
            so.name = typeof(T).Name;
            Engine.Assets.Add(so);
            return so;
        }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type, inactive ones and assets included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.Objects.Where(g => !g._destroyed).SelectMany(g => g.Components).OfType<T>()
                .Concat(Engine.Assets.OfType<T>()).Where(o => !o._destroyed).ToArray();
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> Components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here; the engine throws when a tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Objects.Add(this);
        }
        internal GameObject(string name, bool bare) { this.name = name; Engine.Objects.Add(this); }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public Scene scene => new Scene { name = Engine.SceneName };
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = Engine.ActiveBehaviours(this);
            _activeSelf = value;
            Engine.Refresh(this, before);
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            if (c is Transform t && Components.Count > 0 && Components[0] is Transform old)
            {
                t.CopyFrom(old);
                Components[0] = t;
                old._destroyed = true;
            }
            else if (c is Transform)
                Components.Insert(0, c);
            else
                Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Behaviours.Add(mb);
                if (activeInHierarchy) Engine.Refresh(this, null);
            }
            return c;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.Children.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive))
                    yield return go;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        private static readonly Material DefaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // The primitive gets only a renderer and a collider, with no MeshFilter or mesh,
            // whereas the engine's primitives also carry a MeshFilter holding the built-in mesh.
            go.AddComponent<MeshRenderer>().sharedMaterial = DefaultMaterial;
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => _gameObject.GetComponentsInChildren(results);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                var before = Engine.ActiveBehaviours(gameObject);
                _enabled = value;
                Engine.Refresh(gameObject, before);
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _started, _onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> Children = new List<Transform>();
        [NonSerialized] private Vector3 _localPosition, _localScale = Vector3.one;
        [NonSerialized] private Quaternion _localRotation = Quaternion.identity;

        internal void CopyFrom(Transform o)
        {
            _parent = o._parent;
            Children = o.Children;
            foreach (var c in Children) c._parent = this;
            if (!(_parent is null)) _parent.Children[_parent.Children.IndexOf(o)] = this;
            _localPosition = o._localPosition; _localRotation = o._localRotation; _localScale = o._localScale;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => Children.Count;
        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                return _parent is null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition);
            set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        internal Vector3 InverseTransformDirection(Vector3 d)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * d;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var before = Engine.ActiveBehaviours(gameObject);
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.Children.Remove(this);
            _parent = p;
            p?.Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            Engine.Refresh(gameObject, before);
        }

        public void Rotate(Vector3 axis, float angle) => _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>UI transform: the anchored position is the local position's x and y, the rect is
    /// sizeDelta around a centred pivot.</summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 _sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        public Rect rect => new Rect(-_sizeDelta.x / 2, -_sizeDelta.y / 2, _sizeDelta.x, _sizeDelta.y);
    }

    /// <summary>Copies a hierarchy as the engine does: new components with the serialized fields,
    /// references inside the copied hierarchy pointed at the copies.</summary>
    internal static class Cloner
    {
        public static T Clone<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects and components can be copied here; the engine also instantiates
            // other Objects such as ScriptableObjects, which throw NotSupportedException in this
            // stub.
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            var tr = root.transform;
            if (!(parent is null))
            {
                tr._parent = parent;
                parent.Children.Add(tr);
                if (worldSpace && position == null)
                {
                    tr.position = source.transform.position;
                    tr.rotation = source.transform.rotation;
                }
            }
            if (position.HasValue) tr.position = position.Value;
            if (rotation.HasValue) tr.rotation = rotation.Value;
            Engine.Refresh(root, null);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            foreach (var c in src.Components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (copy is Behaviour b && c is Behaviour cb) b._enabled = cb._enabled;
                if (copy is MonoBehaviour mb) Engine.Behaviours.Add(mb);
                map[c] = copy;
            }
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (var child in src.transform.Children)
            {
                var ct = CopyTree(child.gameObject, map).transform;
                ct._parent = t;
                t.Children.Add(ct);
            }
            return go;
        }

        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        /// <summary>The engine's own component types keep all their state but what is marked
        /// NonSerialized; the game's follow the engine's serialization rules.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == EngineAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null value stays null even for a field of a plain [Serializable] class type,
                // which the engine's serialization would fill with a fresh default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            var type = value.GetType();
            // Fields of types the engine does not serialize are set to null on the copy,
            // overwriting any field initializer. Such types include dictionaries, other
            // base-library classes and classes without [Serializable]. The engine instead leaves
            // these fields as the clone's constructor set them. Value types are copied whether or
            // not the engine would serialize them.
            if (type.IsValueType || type.Assembly == typeof(object).Assembly || (type.Attributes & TypeAttributes.Serializable) == 0) return type.IsValueType ? value : null;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
