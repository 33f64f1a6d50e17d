// Stand-in for the Unity engine's rendering, animation and effects components (UnityEngine), kept
// as plain state with no drawing: renderers with per-renderer material copies, materials, Animation
// playing for its clip's length, Animator parameters, particle systems, text meshes and Gizmos no-ops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [NonSerialized] private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        [NonSerialized] private Dictionary<string, float> _floats = new Dictionary<string, float>();
        [NonSerialized] private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetTextureOffset(string name, Vector2 value) => _offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out var o) ? o : Vector2.zero;
    }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true, _receiveShadows = true;
        [SerializeField] private Material[] _sharedMaterials = new Material[0];
        [NonSerialized] private bool _instanced;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool receiveShadows { get => _receiveShadows; set => _receiveShadows = value; }
        public Material[] sharedMaterials { get => _sharedMaterials.ToArray(); set { _sharedMaterials = value.ToArray(); _instanced = false; } }
        public Material sharedMaterial { get => _sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }

        /// <summary>The first read gives this renderer its own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _sharedMaterials = _sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                    _instanced = true;
                }
                return _sharedMaterials.ToArray();
            }
        }

        public Material material { get => materials.FirstOrDefault(); set => sharedMaterial = value; }
        public Bounds bounds => Physics.WorldBounds(transform, new Bounds(Vector3.zero, Vector3.one));
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private float[] _weights = new float[8];
        public void SetBlendShapeWeight(int index, float value) => _weights[index] = value;
    }

    public class AnimationClip : Object
    {
        /// <summary>Settable here: the host has no key frames to take it from.</summary>
        public float length { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip _clip;
        [NonSerialized] private float _playedAt = float.NegativeInfinity;
        [NonSerialized] private AnimationClip _playing;
        public AnimationClip clip { get => _clip; set => _clip = value; }
        public bool isPlaying => _playing != null && Time.time < _playedAt + _playing.length;

        public bool Play()
        {
            _playing = _clip;
            _playedAt = Time.time;
            return _clip != null;
        }

        public void Stop() => _playing = null;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private HashSet<string> _triggers = new HashSet<string>();
        [NonSerialized] private Dictionary<string, float> _floats = new Dictionary<string, float>();
        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var f) ? f : 0f;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private Color _startColor = Color.white;
        public void Play() { }
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public Color startColor { get => _system._startColor; set => _system._startColor = value; }
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string _text = "";
        public string text { get => _text; set => _text = value; }
    }

    public class Projector : Behaviour { }
    public class Sprite : Object { }
    public class Canvas : Behaviour { }

    /// <summary>Editor drawing: no-ops.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
