// Stand-in for UnityEngine immediate-mode GUI and Gizmos: nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// The width argument is dropped in this stub. Unity's option carries the width to the
        /// layout.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption { }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
