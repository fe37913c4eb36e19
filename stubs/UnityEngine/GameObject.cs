// Stand-in for UnityEngine.GameObject: components, active state with OnEnable/OnDisable, tags, layers and Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal int m_Scene;
        readonly Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        // A prefab asset belongs to no scene: Find does not see it and it is never active in a hierarchy.
        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            m_IsAsset = prefabAsset;
            m_Scene = SceneManager.TargetSceneForNewObjects;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!prefabAsset) s_All.Add(this);
        }

        internal readonly bool m_IsAsset;

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored in this stub. Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored as the tag, and null becomes "Untagged". Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_IsAsset && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object the call just returns in this stub. Unity throws a
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != before) PlayerLoop.NotifyActivation(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = CreateComponent(componentType);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        // Builds the component with its gameObject already set, then runs its initialisers and constructor; no messages.
        internal Component CreateComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = this;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) throw new MissingMethodException(type.FullName + " has no parameterless constructor");
            ctor.Invoke(c, null);
            m_Components.Add(c);
            if (c is MonoBehaviour m) PlayerLoop.Register(m);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && Alive(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in m_Components) if (c is T t && Alive(c)) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); CollectInChildren(includeInactive, l); return l.ToArray(); }
        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (c is T t && Alive(c)) results.Add(t);
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.CollectInChildren(includeInactive, results);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> l = new List<Component>();
            CollectInChildren(includeInactive, l);
            return l.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        // An animation event: the named method of each script on this object, given the parameter its signature takes.
        internal void SendMessageToScripts(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Alive(mb)) continue;
                MethodInfo m = LifecycleHooks.Find(mb.GetType(), e.functionName, -1);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                Type pt = ps.Length == 0 ? null : ps[0].ParameterType;
                // Any parameter type other than AnimationEvent gets the string parameter in this
                // stub. Unity passes the int, float or object-reference parameter to a method that
                // takes that type.
                object arg = pt == typeof(AnimationEvent) ? e : (object)e.stringParameter;
                mb.Send(m, pt == null ? new object[0] : new[] { arg });
                received = true;
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on '" + name + "' has no receiver!");
        }

        // Active objects by name; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in s_All)
                {
                    if (!Alive(go) || go.m_Transform.m_Parent != null || go.name != rootName) continue;
                    Transform t = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
                foreach (GameObject go in s_All)
                {
                    if (!Alive(go) || !go.activeInHierarchy || go.name != rootName || slash < 0) continue;
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in s_All) if (Alive(go) && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, and an empty array in FindGameObjectsWithTag.
        /// Unity throws a UnityException for a tag not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in s_All) if (Alive(go) && go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_All.FindAll(go => Alive(go) && go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
