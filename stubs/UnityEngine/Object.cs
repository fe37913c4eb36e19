// Stand-in for UnityEngine.Object: fake-null after destruction, names, Destroy, Instantiate (deep clone) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        int m_InstanceID = ++s_NextId;
        string m_Name;

        public virtual string name { get { return m_Name ?? string.Empty; } set { m_Name = value; } }
        public int GetInstanceID() { return m_InstanceID; }

        internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) PlayerLoop.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset and logs
        /// an error unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { PlayerLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

        // Active scene objects of the type: GameObjects, or components on active GameObjects (behaviours enabled).
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && Alive(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original is Material mat ? new Material(mat) : (Object)original.MemberwiseClone();
                if (!(copy is Material)) CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.m_Name = original.name + "(Clone)";
                copy.m_InstanceID = ++s_NextId;
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, (Component)pair.Value, map);
                    if (src is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
            Transform t = clone.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldStays) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            PlayerLoop.NotifyActivation(clone, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            map[st] = dt;
            foreach (Component c in src.m_Components)
                if (!(c is Transform) && Alive(c)) map[c] = dst.CreateComponent(c.GetType());
            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(dt);
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: engine components copy all their own state, game scripts their public and [SerializeField] fields.
        static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))))
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone, while Unity's serializer fills a null field of
            // a custom serializable class with a new instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            // Past depth 8 the nested object is shared with the clone rather than copied, while
            // Unity's serializer copies up to its depth limit of 10.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 8) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            // Reference-type values whose type comes from the engine assembly, other than Objects,
            // are shared between original and clone, while Unity's Instantiate gives the clone its
            // own copy of such serialized data.
            if (!IsSerializable(t) || t.Assembly == typeof(Object).Assembly) return v;
            object c = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
