// Stand-in for UnityEngine.MonoBehaviour: lifecycle messages found by reflection, Invoke timers and coroutines, all driven by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnableCalled;

        // The game object became active in the hierarchy, or this behaviour was enabled.
        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send(Hooks.Awake);
                if (!Alive(this) || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
            }
            if (enabled && !m_EnableCalled)
            {
                m_EnableCalled = true;
                Send(Hooks.OnEnable);
            }
        }

        // The game object left the active hierarchy (coroutines stop), or this behaviour was disabled.
        internal void Deactivate(bool gameObjectInactive)
        {
            if (m_EnableCalled)
            {
                m_EnableCalled = false;
                Send(Hooks.OnDisable);
            }
            if (gameObjectInactive) StopAllCoroutines();
        }

        internal LifecycleHooks Hooks { get { return LifecycleHooks.Of(GetType()); } }

        internal object Send(MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try { return method.Invoke(this, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        // Calls a method by name, with no argument or the one given; false when there is none.
        internal bool CallByName(string methodName, object arg, out object result)
        {
            result = null;
            MethodInfo m = LifecycleHooks.Find(GetType(), methodName, -1);
            if (m == null) return false;
            result = Send(m, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
            return true;
        }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, null);
            PlayerLoop.s_Coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object routine;
            if (!CallByName(methodName, value, out routine) || !(routine is IEnumerator e))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine(e);
            if (c != null) c.m_MethodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.m_Root == routine); }
        public void StopCoroutine(string methodName) { Stop(c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines.ToArray()) if (c.m_Owner == this && match(c)) c.Stop();
        }

        public static void print(object message) { Debug.Log(message); }
    }

    // The lifecycle methods a script type declares (any visibility), found once per type.
    internal sealed class LifecycleHooks
    {
        static readonly Dictionary<Type, LifecycleHooks> s_Cache = new Dictionary<Type, LifecycleHooks>();
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        internal MethodInfo OnApplicationPause, OnApplicationFocus, OnApplicationQuit;

        internal static LifecycleHooks Of(Type type)
        {
            LifecycleHooks h;
            if (s_Cache.TryGetValue(type, out h)) return h;
            h = new LifecycleHooks
            {
                Awake = Find(type, "Awake", 0), OnEnable = Find(type, "OnEnable", 0), Start = Find(type, "Start", 0),
                Update = Find(type, "Update", 0), LateUpdate = Find(type, "LateUpdate", 0), FixedUpdate = Find(type, "FixedUpdate", 0),
                OnDisable = Find(type, "OnDisable", 0), OnDestroy = Find(type, "OnDestroy", 0),
                OnApplicationPause = Find(type, "OnApplicationPause", 1), OnApplicationFocus = Find(type, "OnApplicationFocus", 1),
                OnApplicationQuit = Find(type, "OnApplicationQuit", 0),
            };
            s_Cache[type] = h;
            return h;
        }

        // The most derived instance method of that name (and parameter count, unless -1) below MonoBehaviour.
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters))
                        return m;
            return null;
        }
    }
}
