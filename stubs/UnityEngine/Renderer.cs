// Stand-in for UnityEngine renderers and MeshFilter: they draw nothing and hold what is set on them (materials, colours, sprites, sorting).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Shared = new Material[0];
        bool m_Instanced;
        bool m_Enabled = true;
        MaterialPropertyBlock m_Block;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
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
        public void GetPropertyBlock(MaterialPropertyBlock dest) { }
        public bool HasPropertyBlock() { return m_Block != null; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, Math.Max(0, value)); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { Array.Copy(m_Positions, positions, Math.Min(positions.Length, m_Positions.Length)); return m_Positions.Length; }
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
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh { name = name }); } set { m_Mesh = value; } }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
