// Stand-in for UnityEngine.QualitySettings, SystemInfo and Handheld: settings are held, the device is this machine.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class QualitySettings
    {
        /// <summary>
        /// Only records the index; Unity also applies that level's preset to the settings below,
        /// which here keep whatever was last set.
        /// </summary>
        public static void SetQualityLevel(int index) { s_Level = index; }
        static int s_Level = 2;

        public static int pixelLightCount { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        public static bool softParticles { get; set; }
        public static bool realtimeReflectionProbes { get; set; }
        public static bool billboardsFaceCameraPosition { get; set; }
        public static float resolutionScalingFixedDPIFactor { get; set; } = 1f;
        public static ShadowQuality shadows { get; set; }
        public static ShadowResolution shadowResolution { get; set; }
        public static ShadowProjection shadowProjection { get; set; }
        public static float shadowDistance { get; set; }
        public static ShadowmaskMode shadowmaskMode { get; set; }
        public static float shadowNearPlaneOffset { get; set; }
        public static int shadowCascades { get; set; }
        public static BlendWeights blendWeights { get; set; }
        public static int vSyncCount { get; set; }
        public static float lodBias { get; set; } = 1f;
        public static int maximumLODLevel { get; set; }
        public static int particleRaycastBudget { get; set; }
        public static int asyncUploadTimeSlice { get; set; }
        public static int asyncUploadBufferSize { get; set; }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public enum ShadowProjection { CloseFit, StableFit }
    public enum ShadowmaskMode { Shadowmask, DistanceShadowmask }
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in PC"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        /// <summary>
        /// A fixed 2000 here; Unity reports the processor's actual frequency in MHz.
        /// </summary>
        public static int processorFrequency { get { return 2000; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }
        public static bool supportsInstancing { get { return true; } }
        public static int maxTextureSize { get { return 8192; } }
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing; on handhelds Unity hides the platform's activity indicator.
        /// </summary>
        public static void StopActivityIndicator() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21, Null = 4 }
}
