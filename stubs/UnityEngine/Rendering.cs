// Stand-in for the Unity engine (not Unity's code): cameras, lights, renderers, materials,
// meshes, line renderers, animation and the IMGUI and gizmo calls. These only keep what is set
// and report it; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
    public enum LightShadows { None, Hard, Soft }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;
        public bool hdr;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>A ray from the camera through a screen point, in pixels from the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((pos.x / Screen.width * 2f - 1f) * tan * aspect, (pos.y / Screen.height * 2f - 1f) * tan, 1f);
            // The ray starts at the camera's own position, unlike Unity, whose ray starts on the
            // near clip plane. This stub also ignores the camera's viewport rect.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
        public LightRenderMode renderMode;
        public LightShadows shadows;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, unlike Unity, which returns null
        /// when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var kv in source.props) props[kv.Key] = kv.Value; name = source.name; }
        T Get<T>(string key, T fallback) => props.TryGetValue(key, out object v) && v is T t ? t : fallback;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) => props[name + "_ST_offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => props[name + "_ST_scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_ST_scale", new Vector2(1f, 1f));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (instance == null) instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Renderer
    {
        /// <summary>Two points, as a new line renderer has.</summary>
        public Vector3[] positions = { Vector3.zero, Vector3.forward };
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Projector : Behaviour { }
    public class ReflectionProbe : Behaviour
    {
        public float intensity = 1f;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Evaluated through its keys with cubic Hermite segments, clamped outside them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (t > keys[i + 1].time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public class AnimationClip : Object { public float length; }
    public class AnimationState
    {
        public string name;
        public float speed = 1f, length, normalizedTime;
        public bool enabled;
    }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        /// <summary>
        /// An unknown name gets a new state here, unlike Unity, whose indexer gives null for a name
        /// with no clip. The state's length is taken from clip only when the names match.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name, length = clip != null && clip.name == name ? clip.length : 0f };
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool Play() => Play(clip != null ? clip.name : "default");
        /// <summary>
        /// Always returns true and leaves other states enabled, unlike Unity, which returns false
        /// when no clip has that name and by default stops the other animations on its layer.
        /// </summary>
        public bool Play(string name) { this[name].enabled = true; return true; }
        public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
    }

    /// <summary>Immediate-mode GUI: labels are kept for the frame; a button reports the host's click.</summary>
    public static class GUI
    {
        static Vector2? click, pendingClick;
        /// <summary>Host: the labels drawn in the last OnGUI pass.</summary>
        public static readonly List<string> Labels = new List<string>();
        /// <summary>Host: a click at this GUI point (from the top left) in the next frame.</summary>
        public static void Click(Vector2 point) => pendingClick = point;

        public static bool Button(Rect rect, string text) => click.HasValue && rect.Contains(click.Value);
        public static void Label(Rect rect, string text) => Labels.Add(text);
        /// <summary>
        /// The style is ignored, and only the text is recorded.
        /// </summary>
        public static void Label(Rect rect, string text, GUIStyle style) => Labels.Add(text);

        internal static void BeginFrame() { Labels.Clear(); click = pendingClick; pendingClick = null; }
        internal static void EndFrame() => click = null;
        internal static void Reset() { Labels.Clear(); click = pendingClick = null; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
