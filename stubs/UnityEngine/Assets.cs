// Stand-in for the Unity asset types (textures, sprites, materials, shaders, text, meshes, scriptable objects): art is a blank placeholder that holds what is set on it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "white" }; } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public Color GetPixel(int x, int y) { return Color.white; }
        public void SetPixel(int x, int y, Color color) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public bool Create() { return true; }
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public int maximumLOD { get; set; } = int.MaxValue;
        public bool isSupported { get { return true; } }

        // Every shader exists, as a named placeholder.
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id)) { id = s_Ids.Count + 1; s_Ids[name] = id; }
            return id;
        }
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
        public static void WarmupAllShaders() { }
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
    }

    // Holds the properties set on it, by name; a property never set reads as its default.
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
            m_Keywords.UnionWith(source.m_Keywords);
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public string[] shaderKeywords { get { return new List<string>(m_Keywords).ToArray(); } set { m_Keywords.Clear(); m_Keywords.UnionWith(value); } }

        static string Key(int id) { return "#" + id; }
        T Get<T>(string key, T fallback) { object v; return m_Props.TryGetValue(key, out v) && v is T t ? t : fallback; }

        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { m_Props[Key(nameID)] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return Get(Key(nameID), 0f); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { m_Props[Key(nameID)] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public Color GetColor(int nameID) { return Get(Key(nameID), Color.white); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { m_Props[Key(nameID)] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { m_Props[Key(nameID)] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST_Offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_Offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST_Scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_Scale", Vector2.one); }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value; }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { m_Props["#" + nameID] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { m_Props["#" + nameID] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void Clear() { m_Props.Clear(); }
        public bool isEmpty { get { return m_Props.Count == 0; } }
    }

    // A text asset is the bytes of its file; text reads them as UTF-8.
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes ?? new byte[0]; this.name = name; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public override string ToString() { return text; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            System.Reflection.MethodInfo awake = type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            awake?.Invoke(o, null);
            return o;
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
}
