// Stand-in for UnityEngine.Application: folders, the Linux player platform, a LAN (unless the player cuts it) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_DataPath, s_PersistentDataPath;
        internal static bool s_QuitRequested;

        public static string dataPath { get { return s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Data"); } }
        /// <summary>
        /// This is the same folder as dataPath, where Unity uses the StreamingAssets folder inside
        /// it.
        /// </summary>
        public static string streamingAssetsPath { get { return dataPath; } }
        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin", productName);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath
        {
            get { string p = Path.Combine(persistentDataPath, "Cache"); Directory.CreateDirectory(p); return p; }
        }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static NetworkReachability internetReachability { get { return s_Reachability; } }
        /// <summary>
        /// The language is fixed here; Unity reports the language of the user's operating system.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static string identifier { get { return "com.standin.game"; } }
        public static string productName { get { return "Game"; } }
        public static string version { get { return "1.0.0"; } }
        public static int targetFrameRate { get; set; } = -1;

        public static event LowMemoryCallback lowMemory;

        public static void Quit() { Quit(0); }
        /// <summary>
        /// This only logs and sets s_QuitRequested, so the process goes on, where in Unity the
        /// player shuts down.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Debug.Log("Application.Quit(" + exitCode + ")");
            s_QuitRequested = true;
        }

        /// <summary>
        /// This only logs the address; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public delegate void LowMemoryCallback();
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
}
