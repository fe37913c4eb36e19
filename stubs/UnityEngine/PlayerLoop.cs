// Engine hooks of the Unity stand-in (not a Unity API): folders, scene builders, one frame at a time, quit, pause and reset.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static bool s_InEndOfFrame;
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<Object> s_Destroying = new HashSet<Object>();
        static readonly List<Func<bool>> s_Pollers = new List<Func<bool>>();
        static float s_FixedAccumulator;
        static bool s_QuitSent;

        sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at, repeat;
        }

        // ---- The hooks for the player and the tests ----

        // dataPath and streamingAssetsPath (the game's data folder); persistentDataPath (writable; null keeps the default under the temp folder).
        public static void SetFolders(string dataPath, string persistentDataPath)
        {
            Application.s_DataPath = dataPath;
            Application.s_PersistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
        }

        // Code that builds a scene's GameObjects when SceneManager loads that scene by name.
        public static void RegisterScene(string name, Action build) { SceneManager.s_Builders[name] = build; }

        // Builds a scene's objects from its plain description (the form of Descriptions), as a builder given to RegisterScene.
        public static void BuildScene(string description) { Descriptions.BuildScene(description); }

        // The network that Application.internetReachability reports: a LAN, unless cut.
        public static void SetReachability(NetworkReachability reachability) { Application.s_Reachability = reachability; }

        // True once the game called Application.Quit: the player stops running frames.
        public static bool QuitRequested { get { return Application.s_QuitRequested; } }

        // Runs one frame: scene loads, Start, FixedUpdate, trigger messages, Update, Invoke timers, coroutines, LateUpdate, end-of-frame coroutines, Destroys.
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(Math.Max(0f, deltaTime));
            Input.BeginFrame();
            SceneManager.ProcessPending();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Object.Alive(mb) && mb.m_Awoken && !mb.m_Started && mb.m_EnableCalled)
                {
                    mb.m_Started = true;
                    if (mb.Send(mb.Hooks.Start) is System.Collections.IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
                }
            }
            s_FixedAccumulator += Time.deltaTime;
            int fixedSteps = (int)(s_FixedAccumulator / Time.FixedStep);
            s_FixedAccumulator -= fixedSteps * Time.FixedStep;
            for (int i = 0; i < Math.Min(fixedSteps, 10); i++) SendToRunning(h => h.FixedUpdate);
            Physics.StepTriggers();
            SendToRunning(h => h.Update);
            foreach (Func<bool> p in s_Pollers.ToArray())
            {
                bool done = true;
                try { done = p(); } catch (Exception e) { Debug.LogException(e); }
                if (done) s_Pollers.Remove(p);
            }
            RunInvokes();
            foreach (Coroutine c in s_Coroutines.ToArray()) if (c.Ready(false)) c.Step();
            SendToRunning(h => h.LateUpdate);
            s_InEndOfFrame = true;
            foreach (Coroutine c in s_Coroutines.ToArray()) if (c.Ready(true)) c.Step();
            s_InEndOfFrame = false;
            RunDestroys();
            if (Application.s_QuitRequested) Shutdown();
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // Sends OnApplicationFocus(!paused) and OnApplicationPause(paused), as a device does when the game goes to or comes from the background.
        public static void SetPaused(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Object.Alive(mb) && mb.m_Awoken) mb.Send(mb.Hooks.OnApplicationFocus, !paused);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Object.Alive(mb) && mb.m_Awoken) mb.Send(mb.Hooks.OnApplicationPause, paused);
        }

        // Sends OnApplicationQuit once, then destroys every object, as the player does when it ends.
        public static void Shutdown()
        {
            if (s_QuitSent) return;
            s_QuitSent = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Object.Alive(mb) && mb.m_Awoken) mb.Send(mb.Hooks.OnApplicationQuit);
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (Object.Alive(go) && go.transform.m_Parent == null) DestroyNow(go);
        }

        // Forgets every object, scene, timer and setting, so that a test starts fresh (no messages are sent).
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Pollers.Clear();
            s_Destroys.Clear();
            s_Destroying.Clear();
            s_FixedAccumulator = 0f;
            s_QuitSent = false;
            Application.s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            s_InEndOfFrame = false;
            Application.s_QuitRequested = false;
            Time.Reset();
            SceneManager.Reset();
            Input.Reset();
            AssetBundle.Reset();
            Resources.Reset();
            Physics.Reset();
            PlayerPrefs.Reload();
        }

        // Input for the next frame: the mouse position, a key press (KeyCode.Mouse0: a click), the touches on the screen.
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

        // ---- Inside the engine ----

        static void SendToRunning(Func<LifecycleHooks, System.Reflection.MethodInfo> hook)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.m_EnableCalled || mb.m_Destroyed) continue;
                System.Reflection.MethodInfo m = hook(mb.Hooks);
                if (m != null) mb.Send(m);
            }
        }

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        // Engine work (a download finishing) checked after Update each frame until it returns true.
        internal static void Poll(Func<bool> work) { s_Pollers.Add(work); }

        // Engine work (a video ending, an asynchronous load) that runs after Update on the next frame.
        internal static void NextFrame(Action action)
        {
            int frame = Time.frameCount;
            Poll(() => { if (Time.frameCount <= frame) return false; action(); return true; });
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => e.owner == owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || Time.time < e.at) continue;
                if (!Object.Alive(e.owner)) { s_Invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat; else s_Invokes.Remove(e);
                object ignored;
                if (!e.owner.CallByName(e.method, null, out ignored))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay))); }

        static void RunDestroys()
        {
            for (int round = 0; round < 8; round++)
            {
                List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= Time.time);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj) || !s_Destroying.Add(obj)) return;
            try
            {
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) ForTree(go, g => g.m_ActiveSelf || g == go, mb => mb.Deactivate(true));
                    DestroyTree(go);
                    go.transform.SetParentRaw(null);
                }
                else if (obj is Transform)
                    Debug.LogError("Destroying the transform component is not allowed.");
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                    if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                }
                else obj.m_Destroyed = true;
            }
            finally { s_Destroying.Remove(obj); }
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            mb.Deactivate(true);
            if (mb.m_Awoken) mb.Send(mb.Hooks.OnDestroy);
            CancelInvokes(mb, null);
            mb.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
            GameObject.s_All.Remove(go);
        }

        // Visits the behaviours of go and of the descendants that pass, parents first.
        static void ForTree(GameObject go, Predicate<GameObject> enter, Action<MonoBehaviour> visit)
        {
            if (!enter(go)) return;
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && Object.Alive(mb)) visit(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) ForTree(child.gameObject, enter, visit);
        }

        // go's activeInHierarchy changed from wasActive: Awake/OnEnable or OnDisable down the subtree whose state followed it.
        internal static void NotifyActivation(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            if (wasActive) ForTree(go, g => g == go || g.m_ActiveSelf, mb => mb.Deactivate(true));
            else ForTree(go, g => g == go || g.m_ActiveSelf, mb => { if (mb.m_GameObject.activeInHierarchy) mb.Activate(); });
        }
    }
}
