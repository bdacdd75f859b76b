// Stand-in for the Unity engine's rendering, audio and particle parts: blank assets that keep what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal Texture2D() { }
        public void Apply() { }
    }
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public RenderTextureFormat format { get; set; }
        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
        public bool Create() => true;
        public void Release() { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            var i = pool.FindIndex(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format && t.antiAliasing == antiAliasing);
            if (i < 0) return new RenderTexture(width, height, depthBuffer, format) { antiAliasing = antiAliasing };
            var r = pool[i]; pool.RemoveAt(i); return r;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp is not null && !pool.Contains(temp)) pool.Add(temp); }
    }
    public class Sprite : Object { public Texture2D texture { get; set; } public Rect rect { get; set; } }
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get; }
        public byte[] bytes { get; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();
        public static Shader Find(string name) { if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { _name = name }; return s; }
        public static int PropertyToID(string name) { if (!ids.TryGetValue(name, out var i)) ids[name] = i = ids.Count + 1; return i; }
        public static void SetGlobalFloat(int nameID, float value) => globals[nameID] = value;
        public static void SetGlobalFloat(string name, float value) => SetGlobalFloat(PropertyToID(name), value);
        public static float GetGlobalFloat(int nameID) => globals.TryGetValue(nameID, out var v) ? (float)v : 0;
        public static void SetGlobalColor(int nameID, Color value) => globals[nameID] = value;
        public static void SetGlobalTexture(int nameID, Texture value) => globals[nameID] = value;
    }

    public class Material : Object
    {
        Dictionary<int, object> props = new Dictionary<int, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Material(Shader shader) { this.shader = shader; _name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<int, object>(source.props); _name = source._name; renderQueue = source.renderQueue; }
        internal Material() : this(Shader.Find("Standard")) { }
        T Get<T>(int id) => props.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool HasProperty(string name) => props.ContainsKey(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => props.ContainsKey(nameID);
        public void SetFloat(int nameID, float value) => props[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => Get<float>(nameID);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetInt(int nameID, int value) => props[nameID] = (float)value;
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(int nameID, Color value) => props[nameID] = value;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => Get<Color>(nameID);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public void SetVector(int nameID, Vector4 value) => props[nameID] = value;
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => Get<Vector4>(nameID);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetTexture(int nameID, Texture value) => props[nameID] = value;
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => Get<Texture>(nameID);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => RenderTexture.active = dest;
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => RenderTexture.active = dest;
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0], own;
        public bool enabled { get; set; } = true;
        internal override void Cloned() => own = null;
        public bool isVisible => enabled && go.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds => new Bounds(transform.position, Collider.Abs(transform.lossyScale));
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; own = null; } }
        public Material[] sharedMaterials { get => shared; set { shared = value ?? new Material[0]; own = null; } }
        public Material[] materials
        {
            get { if (own is null) { if (shared.Length == 0) shared = new[] { new Material() }; own = Array.ConvertAll(shared, m => m is null ? null : new Material(m) { _name = m._name + " (Instance)" }); } return own; }
            set { own = value ?? new Material[0]; shared = own; }
        }
        public Material material { get => materials[0]; set => materials = new[] { value }; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class AudioClip : Object { public float length { get; set; } }
    public class AudioSource : Behaviour
    {
        float started = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time => started < 0 ? 0 : Time.time - started;
        public bool isPlaying => started >= 0 && (loop || clip is not null && time < clip.length);
        public void Play() => started = Time.time;
        public void Stop() => started = -1;
        public void Pause() => started = -1;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isPaused { get; private set; }
        public float duration { get; set; } = 5;
        public bool loop { get; set; }
        public void Play(bool withChildren = true) { playing = true; isPaused = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
        public void Stop(bool withChildren = true) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
        public void Pause(bool withChildren = true) { playing = false; isPaused = true; }
        public void Clear(bool withChildren = true) { }
        public bool IsAlive(bool withChildren = true) => playing;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
