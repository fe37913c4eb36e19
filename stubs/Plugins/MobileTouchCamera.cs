// Stand-in for BitBenderGames MobileTouchCamera (the game's modified copy): holds the touch camera's settings; with no touch input it never moves the camera.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public List<Vector2> Region = new List<Vector2>();
        // Called after a drag has moved the camera.
        public Action UpdatePositionFun;
        public bool IsHitUI;
        public float AutoScrollDamp = 300f;
        public Vector2 BoundaryMin = new Vector2(-1000f, -1000f);
        public Vector2 BoundaryMax = new Vector2(1000f, 1000f);
        float camZoom = 5f;

        public Transform Transform { get { return transform; } }

        // The zoom is the orthographic size of the camera on this object (its field of view when perspective).
        public float CamZoom
        {
            get
            {
                Camera cam = GetComponent<Camera>();
                if (cam == null) return camZoom;
                return cam.orthographic ? cam.orthographicSize : cam.fieldOfView;
            }
            set
            {
                camZoom = value;
                Camera cam = GetComponent<Camera>();
                if (cam == null) return;
                if (cam.orthographic) cam.orthographicSize = value;
                else cam.fieldOfView = value;
            }
        }
    }
}
