// Stand-in for the Unity engine's player loop (UnityEngine): messages by name, coroutines, scaled
// time, deferred destroys, scene loading by a registered builder, PlayerPrefs in a file, JsonUtility,
// Debug, Application, Screen and Input. Engine.Frame is the stand-in's own call for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<ScriptableObject> Assets = new List<ScriptableObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> _coroutines = new List<Coroutine>();
        private static List<(Object obj, float time)> _toDestroy = new List<(Object, float)>();
        private static int _loading;
        private static string _pendingScene;
        internal static string SceneName = "";
        internal static int FrameCount { get; private set; }

        /// <summary>Drops every object and restarts time, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) if (!go._destroyed && go.transform.parent is null) DestroyNow(go);
            Objects.Clear(); Assets.Clear(); Behaviours.Clear(); _coroutines.Clear(); _toDestroy.Clear();
            _pendingScene = null; _loading = 0; FrameCount = 0;
            Time.Reset();
        }

        /// <summary>While loading, objects get no messages; EndLoad then wakes every active one,
        /// as a scene load does.</summary>
        internal static void BeginLoad() => _loading++;
        internal static void EndLoad()
        {
            if (--_loading > 0) return;
            foreach (var go in Objects.ToList()) if (go.transform.parent is null && !go._destroyed) Refresh(go, null);
        }

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            new HashSet<MonoBehaviour>(go.Tree(true).SelectMany(g => g.Components).OfType<MonoBehaviour>().Where(b => b._onEnabled));

        /// <summary>Sends Awake and OnEnable to what became active, OnDisable to what stopped;
        /// coroutines stop with their object, not with a disabled behaviour.</summary>
        internal static void Refresh(GameObject root, HashSet<MonoBehaviour> before)
        {
            if (_loading > 0 || root._destroyed) return;
            if (before != null)
                foreach (var b in before.Where(b => !b._destroyed && !(b.gameObject.activeInHierarchy && b._enabled)))
                {
                    b._onEnabled = false;
                    if (!b.gameObject.activeInHierarchy) StopCoroutines(b);
                    Send(b, "OnDisable");
                }
            foreach (var go in root.Tree(false).ToList())
                foreach (var b in go.Components.OfType<MonoBehaviour>().ToList())
                {
                    if (b._destroyed || !go.activeInHierarchy) continue;
                    if (!b._awoken) { b._awoken = true; Send(b, "Awake"); }
                    if (b._enabled && !b._onEnabled && go.activeInHierarchy) { b._onEnabled = true; Send(b, "OnEnable"); }
                }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            return _methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Find(b.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            Behaviours.ToArray().Where(b => !b._destroyed && b._enabled && b.gameObject.activeInHierarchy && b._awoken);

        private static void RunStarts()
        {
            foreach (var b in Live().Where(b => !b._started).ToList())
                if (!b._started && !b._destroyed && b.isActiveAndEnabled) { b._started = true; Send(b, "Start"); }
        }

        private static void SendAll(string message)
        {
            foreach (var b in Live().ToList())
                if (!b._destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        /// <summary>One frame: fixed steps of Time.fixedDeltaTime (FixedUpdate, then triggers),
        /// Update, coroutines, LateUpdate, then the frame's destroys and scene load.</summary>
        public static void Frame(float deltaTime)
        {
            FrameCount++;
            RunStarts();
            float target = Time.time + deltaTime * Time.timeScale;
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= target + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Step();
                RunStarts();
            }
            Time.time = target;
            Time.deltaTime = deltaTime * Time.timeScale;
            RunStarts();
            SendAll("Update");
            StepCoroutines();
            SendAll("LateUpdate");
            foreach (var d in _toDestroy.Where(d => d.time <= Time.time).ToList())
            {
                _toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            if (_pendingScene != null) LoadNow();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Frame(deltaTime);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in _coroutines.Where(c => c.Owner == (object)owner)) c.Done = true;
            _coroutines.RemoveAll(c => c.Done);
        }

        private static void StepCoroutines()
        {
            foreach (var c in _coroutines.ToList())
                if (!c.Done && c.ResumeFrame <= FrameCount && Time.time >= c.ResumeTime
                    && (c.WaitFor == null || c.WaitFor.Done) && c.Owner.gameObject.activeInHierarchy)
                    Step(c);
            _coroutines.RemoveAll(c => c.Done);
        }

        private static void Step(Coroutine c)
        {
            c.WaitFor = null;
            while (!c.Done)
            {
                bool more;
                try { more = c.Stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogError(e); c.Done = true; return; }
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) c.Done = true;
                    continue;
                }
                var current = c.Stack.Peek().Current;
                c.ResumeFrame = FrameCount + 1;
                c.ResumeTime = 0;
                if (current is WaitForSeconds w) c.ResumeTime = Time.time + w.Seconds;
                else if (current is Coroutine other) c.WaitFor = other;
                else if (current is IEnumerator nested) { c.Stack.Push(nested); continue; }
                return;
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            _toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            if (obj is GameObject go)
            {
                var t = go.transform;
                foreach (var child in t.Children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.Components.ToList()) DestroyComponent(c);
                t._parent?.Children.Remove(t);
                go._destroyed = true;
                Objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else { obj._destroyed = true; Assets.Remove(obj as ScriptableObject); }
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                if (b._onEnabled) { b._onEnabled = false; Send(b, "OnDisable"); }
                if (b._awoken) Send(b, "OnDestroy");
                Behaviours.Remove(b);
            }
            c._destroyed = true;
            c.gameObject.Components.Remove(c);
        }

        internal static void RequestScene(string name) => _pendingScene = name;

        private static void LoadNow()
        {
            string name = _pendingScene;
            _pendingScene = null;
            foreach (var go in Objects.ToList()) if (!go._destroyed && go.transform.parent is null) DestroyNow(go);
            foreach (var a in Assets.ToList()) DestroyNow(a);
            SceneManagement.SceneManager.Build(name);
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal int ResumeFrame;
        internal float ResumeTime;
        internal Coroutine WaitFor;
        internal bool Done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { time = deltaTime = fixedTime = 0; timeScale = 1; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        /// <summary>Settable here by the host, read-only in the engine.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Input
    {
        /// <summary>Set by the host from its typed input.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    /// <summary>Key-value store kept in one JSON file: PAINT_PREFS, else prefs.json in the working
    /// folder. Written by Save and when the host quits.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _path;

        public static string FilePath
        {
            get => _path ?? (_path = Environment.GetEnvironmentVariable("PAINT_PREFS") ?? "prefs.json");
            set { _path = value; _values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = (long)value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    /// <summary>JSON by the engine's field rules: public or [SerializeField] fields, not static,
    /// not [NonSerialized], no properties, [DataContract] ignored. Newtonsoft.Json writes the text.</summary>
    public static class JsonUtility
    {
        private class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                Cloner.SerializedFields(type).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
                GetSerializableMembers(type).Select(m =>
                {
                    var p = CreateProperty(m, MemberSerialization.Fields);
                    p.Readable = p.Writable = true;
                    p.Ignored = false;
                    return p;
                }).ToList();
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();

        /// <summary>Stand-in only: the host registers how a scene is built.</summary>
        public static void Register(string name, Action builder) => _builders[name] = builder;

        /// <summary>Stand-in only: builds a registered scene now, then wakes its objects.</summary>
        public static void Build(string name)
        {
            Engine.SceneName = name;
            Engine.BeginLoad();
            try { _builders[name](); }
            finally { Engine.EndLoad(); }
        }

        public static void LoadScene(string name) => Engine.RequestScene(name);

        /// <summary>There is one scene, so merging keeps every object where it is.</summary>
        public static void MergeScenes(Scene source, Scene destination) { }
    }
}
