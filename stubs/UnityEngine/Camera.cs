// Stand-in for UnityEngine.Camera: draws nothing; projections between world and screen use the camera transform and Screen size.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float Near = 0.3f;
        float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        float PixelWidth { get { return Math.Max(1f, Screen.width * rect.width); } }
        float PixelHeight { get { return Math.Max(1f, Screen.height * rect.height); } }
        public float aspect { get { return m_Aspect > 0f ? m_Aspect : PixelWidth / PixelHeight; } set { m_Aspect = value; } }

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

        Matrix4x4 Projection
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, Near, 1000f);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, Near, 1000f);
            }
        }

        // View space looks down -z, as the rendering API does.
        Matrix4x4 WorldToCamera
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 cullingMatrix { get { return Projection * WorldToCamera; } }

        // z of the result is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector4 clip = Projection * new Vector4(local.x, local.y, -local.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f * PixelWidth + rect.x * Screen.width, (clip.y / w + 1f) * 0.5f * PixelHeight + rect.y * Screen.height, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = (position.x - rect.x * Screen.width) / PixelWidth * 2f - 1f, ny = (position.y - rect.y * Screen.height) / PixelHeight * 2f - 1f;
            float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return transform.position + transform.rotation * new Vector3(nx * halfH * aspect, ny * halfH, position.z);
        }

        // From the near plane through the point; straight ahead for an orthographic camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            if (orthographic) return new Ray(origin, transform.forward);
            return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, Near + 1f)) - origin);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
}
