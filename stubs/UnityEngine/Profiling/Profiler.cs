// Stand-in for UnityEngine.Profiling.Profiler: samples mark nothing without the Unity profiler.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
