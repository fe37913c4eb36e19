// Stand-in for UnityEngine.Camera: draws nothing; projections between world, screen and viewport use the camera transform and Screen size.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public int pixelWidth { get { return Math.Max(1, (int)(Screen.width * rect.width)); } }
        public int pixelHeight { get { return Math.Max(1, (int)(Screen.height * rect.height)); } }
        public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; } set { m_Aspect = value; } }
        public void ResetAspect() { m_Aspect = -1f; }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.s_All)
                    if (Alive(go) && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
                return null;
            }
        }
        public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
        }
        // View space looks down -z, as the rendering API does.
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector4 clip = projectionMatrix * new Vector4(local.x, local.y, -local.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, d = position.z;
            float halfH = orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3(nx * halfH * aspect, ny * halfH, d);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth + rect.x * Screen.width, position.y * pixelHeight + rect.y * Screen.height, position.z);
        }

        // From the near plane through the point; straight ahead for an orthographic camera.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic) return new Ray(origin, transform.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(origin, far - origin);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        public void Render() { }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
}
