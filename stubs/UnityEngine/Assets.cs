// Stand-in for the Unity asset types (textures, sprites, materials, shaders, text, meshes, scriptable objects): art is a blank placeholder that holds what is set on it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width, rect.height) / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - pivot.x / rect.width) * size.x, (0.5f - pivot.y / rect.height) * size.y, 0f), size);
            }
        }

        // pivot is in the sprite's pixels, as Unity stores it; Create takes it normalized.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Shader : Object
    {
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        // Every shader exists, as a named placeholder.
        public static Shader Find(string name) { return new Shader { name = name }; }
        /// <summary>
        /// Keywords are only kept in a set that nothing reads; in Unity they select shader
        /// variants.
        /// </summary>
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static void WarmupAllShaders() { }
    }

    // Holds the properties set on it, by name; a property never set reads as its default.
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { object v; return m_Props.TryGetValue("_MainTex", out v) ? v as Texture : null; } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// This is true for any name in this stub; Unity's is true only when the material's shader
        /// declares that property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color c ? c : Color.white; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
    }

    // A text asset is the bytes of its file; text reads them as UTF-8.
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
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
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; tangents = new Vector4[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// This does nothing, since this mesh has no normals, where Unity computes them from the
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}
