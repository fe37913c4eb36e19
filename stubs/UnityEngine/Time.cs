// Stand-in for UnityEngine.Time: the game clock that PlayerLoop advances each frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        static float s_TimeScale = 1f;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        internal const float FixedStep = 0.02f;

        /// <summary>
        /// Unity's engine moves these values itself each frame; here they change only when this is
        /// called, and dt is taken as given, with no cap like Unity's maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
