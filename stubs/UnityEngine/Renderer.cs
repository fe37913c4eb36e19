// Stand-in for UnityEngine renderers and MeshFilter: they draw nothing and hold what is set on them (materials, colours, sprites, sorting).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderer draws nothing and holds the values set on it. Its bounds is a zero-size box at the
    /// transform, unlike Unity, whose bounds enclose what is rendered.
    /// </summary>
    public class Renderer : Component
    {
        Material[] m_Shared = new Material[0];
        bool m_Instanced;
        bool m_Enabled = true;
        MaterialPropertyBlock m_Block;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
            set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; m_Instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = value ?? new Material[0]; m_Instanced = false; } }

        // The first access gives this renderer its own copies of its materials, as Unity does.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; m_Instanced = true; }
        }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_Instanced = true; } }

        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Shared.Length; i++)
                if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
        /// <summary>
        /// Leaves dest untouched. Unity copies the renderer's property block into dest.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) { }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void Clear() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>
        /// Returns the shared mesh itself. Unity's mesh getter first swaps in a copy of the mesh.
        /// </summary>
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh { name = name }); } set { m_Mesh = value; } }
    }
}
