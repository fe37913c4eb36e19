// Stand-in for UnityEngine.SceneManagement: scenes load on the next frame; their content is whatever builder the player registered (none: empty).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads and unloads queue as pending actions, which ProcessPending runs in order at the start
    /// of a frame. Objects belong to scenes by handle, and a Single load destroys every root object
    /// outside the don't-destroy scene.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }
        public int handle { get { return m_Handle; } }
        public string name { get { return Data?.name; } }
        public bool IsValid() { return Data != null; }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.s_All.FindAll(go => Object.Alive(go) && go.transform.m_Parent == null && go.m_Scene == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData { internal int handle; internal string name; }

        internal const int DontDestroyScene = -1;
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> s_Pending = new List<KeyValuePair<AsyncOperation, Action>>();
        static int s_NextHandle, s_Active, s_Loading;

        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager() { Reset(); }

        internal static int TargetSceneForNewObjects { get { return s_Loading != 0 ? s_Loading : s_Active; } }
        internal static SceneData Find(int handle) { return s_Loaded.Find(s => s.handle == handle); }
        internal static Scene SceneOf(int handle) { return new Scene(handle); }

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(s_Active); }
        public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index].handle); }
        public static Scene GetSceneByName(string name)
        {
            SceneData d = s_Loaded.Find(s => s.name == name);
            return new Scene(d != null ? d.handle : 0);
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            s_Active = scene.m_Handle;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Unload(scene.m_Handle)));
            return op;
        }

        // Runs at the start of a frame: loads and unloads asked for before it, in order; a held-back activation waits at 0.9.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                KeyValuePair<AsyncOperation, Action> p = s_Pending[0];
                if (!p.Key.allowSceneActivation) { p.Key.m_Progress = 0.9f; return; }
                s_Pending.RemoveAt(0);
                p.Value();
                p.Key.SetDone();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.s_All.ToArray())
                    if (Object.Alive(go) && go.transform.m_Parent == null && go.m_Scene != DontDestroyScene) PlayerLoop.DestroyNow(go);
                foreach (SceneData old in s_Loaded.ToArray()) { s_Loaded.Remove(old); sceneUnloaded?.Invoke(new Scene(old.handle)); }
            }
            SceneData d = new SceneData { handle = ++s_NextHandle, name = name };
            s_Loaded.Add(d);
            if (mode == LoadSceneMode.Single) s_Active = d.handle;
            Action build;
            // A name with no registered builder still loads, as an empty scene. Unity refuses a
            // scene missing from the build and logs an error.
            if (s_Builders.TryGetValue(name, out build))
            {
                s_Loading = d.handle;
                try { build(); }
                finally { s_Loading = 0; }
            }
        }

        static void Unload(int handle)
        {
            SceneData d = Find(handle);
            // Even the last open scene is unloaded here. Unity will not unload the only loaded
            // scene.
            if (d == null) return;
            foreach (GameObject go in new Scene(handle).GetRootGameObjects()) PlayerLoop.DestroyNow(go);
            s_Loaded.Remove(d);
            if (s_Active == handle && s_Loaded.Count > 0) s_Active = s_Loaded[0].handle;
            sceneUnloaded?.Invoke(new Scene(handle));
        }

        // One empty untitled scene is open at start, as in a player before its first load.
        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Loading = 0;
            s_NextHandle = 1;
            s_Active = 1;
            s_Loaded.Add(new SceneData { handle = 1, name = "" });
        }
    }
}
