// Stand-in for FairyGUI.Stage and StageCamera: the screen the UI is shown on and the camera that renders it.
using UnityEngine;

namespace FairyGUI
{
    public class Stage
    {
        static Stage _inst;

        public static Stage inst { get { return _inst ?? (_inst = new Stage()); } }

        /// <summary>No touch reaches the UI here, so touches always go to the scene.</summary>
        public static bool isTouchOnUI { get { return false; } }

        public float soundVolume = 1;

        public int stageWidth { get { return Screen.width; } }

        public Camera GetRenderCamera()
        {
            StageCamera.CheckMainCamera();
            return StageCamera.main;
        }
    }

    public static class StageCamera
    {
        public static Camera main;

        /// <summary>Makes the UI camera (kept across scene loads) when there is none.</summary>
        public static void CheckMainCamera()
        {
            if (main != null)
                return;
            var go = new GameObject("Stage Camera");
            Object.DontDestroyOnLoad(go);
            main = go.AddComponent<Camera>();
        }
    }
}
