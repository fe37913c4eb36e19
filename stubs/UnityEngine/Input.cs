// Stand-in for UnityEngine.Input: nothing is pressed or touched unless the player stand-in injects it through PlayerLoop.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_PressedNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return s_PressedThisFrame.Contains(key); }
        /// <summary>
        /// Always 0 for any name in this stub. Unity returns the axis value and throws an
        /// ArgumentException for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        // A key (KeyCode.Mouse0 for a click at mousePosition) counts as pressed during the next frame only.
        internal static void Press(KeyCode key) { s_PressedNext.Add(key); }
        internal static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        internal static void BeginFrame()
        {
            s_PressedThisFrame.Clear();
            s_PressedThisFrame.UnionWith(s_PressedNext);
            s_PressedNext.Clear();
        }

        internal static void Reset()
        {
            s_PressedNext.Clear();
            s_PressedThisFrame.Clear();
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
