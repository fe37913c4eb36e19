// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: C# values to and from the Lua stack, C# objects as userdata.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static XLua.LuaDLL;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();
        IntPtr lastL;
        ObjectTranslator lastTranslator;

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        public void Remove(IntPtr L)
        {
            translators.Remove(L);
            lastL = IntPtr.Zero;
            lastTranslator = null;
        }

        /// <summary>
        /// The translator of the state that L (the main state or one of its coroutines) belongs to.
        /// </summary>
        public ObjectTranslator Find(IntPtr L)
        {
            if (L == lastL && lastTranslator != null)
                return lastTranslator;
            ObjectTranslator translator;
            if (translators.TryGetValue(L, out translator))
            {
                lastL = L;
                lastTranslator = translator;
                return translator;
            }
            // A coroutine: its state's main thread is in the registry.
            Lua.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, Lua.LUA_RIDX_MAINTHREAD);
            IntPtr main = Lua.lua_tothread(L, -1);
            Lua.lua_pop(L, 1);
            translators.TryGetValue(main, out translator);
            return translator;
        }
    }

    public partial class ObjectTranslator
    {
        // Objects that Lua holds as userdata: the userdata stores the index into this list.
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeIndexes = new Stack<int>();
        readonly Dictionary<object, int> objectIndexes = new Dictionary<object, int>(new ObjectKeyComparer());
        // C# functions handed to native Lua must stay alive as long as the state does.
        readonly List<lua_CSFunction> liveFunctions = new List<lua_CSFunction>();
        // Delegates made from Lua functions, to hand the same function back to Lua.
        readonly ConditionalWeakTable<Delegate, LuaBase> delegateSources = new ConditionalWeakTable<Delegate, LuaBase>();
        readonly Dictionary<IntPtr, List<WeakReference<Delegate>>> delegateCache = new Dictionary<IntPtr, List<WeakReference<Delegate>>>();
        int delegateCacheLimit = 256;
        int cacheRef;
        lua_CSFunction gcFunction;

        internal readonly LuaEnv luaEnv;

        /// <summary>
        /// The L argument is ignored in this stub, which sets up the cache table and the __gc
        /// function only in Init. xLua's own constructor uses the state it is given for that setup.
        /// </summary>
        public ObjectTranslator(LuaEnv luaenv, IntPtr L)
        {
            luaEnv = luaenv;
        }

        internal void Init(IntPtr L)
        {
            // index -> userdata, weak so that Lua collects userdata it no longer uses.
            Lua.lua_newtable(L);
            Lua.lua_newtable(L);
            Lua.lua_pushstring(L, "v");
            Lua.lua_setfield(L, -2, "__mode");
            Lua.lua_setmetatable(L, -2);
            cacheRef = Lua.luaL_ref(L);
            gcFunction = CollectObject;
            liveFunctions.Add(gcFunction);
        }

        sealed class ObjectKeyComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return a is Enum ? a.Equals(b) : ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return o is Enum ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
            }
        }

        /// <summary>
        /// Pushes a C# function as a Lua function. Exceptions become Lua errors, and the error mark
        /// that luaL_error returns becomes error() in the Lua closure around it.
        /// </summary>
        public void PushCSFunction(IntPtr L, lua_CSFunction func)
        {
            lua_CSFunction safe = (IntPtr state) =>
            {
                try
                {
                    return func(state);
                }
                catch (Exception e)
                {
                    return Lua.luaL_error(state, "c# exception:" + e);
                }
            };
            liveFunctions.Add(safe);
            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_wrap");
            Lua.lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(safe), 0);
            Lua.lua_call(L, 1, 1);
        }

        internal void PushGcFunction(IntPtr L)
        {
            Lua.lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(gcFunction), 0);
        }

        // ---- C# to Lua ----

        public void Push(IntPtr L, object o)
        {
            // Push only forwards to PushAny in this stub, so a string, number or LuaBase goes to
            // Lua as a plain Lua value. xLua's Push always puts the object on the stack as
            // userdata, and PushAny is the one that picks the Lua type.
            PushAny(L, o);
        }

        public void PushAny(IntPtr L, object o)
        {
            if (o == null)
            {
                Lua.lua_pushnil(L);
                return;
            }
            switch (o)
            {
                case string s: Lua.lua_pushstring(L, s); return;
                case bool b: Lua.lua_pushboolean(L, b); return;
                case int i: Lua.lua_pushinteger(L, i); return;
                case long l: Lua.lua_pushinteger(L, l); return;
                case float f: Lua.lua_pushnumber(L, f); return;
                case double d: Lua.lua_pushnumber(L, d); return;
                case uint ui: Lua.lua_pushinteger(L, ui); return;
                case short sh: Lua.lua_pushinteger(L, sh); return;
                case ushort us: Lua.lua_pushinteger(L, us); return;
                case byte by: Lua.lua_pushinteger(L, by); return;
                case sbyte sb: Lua.lua_pushinteger(L, sb); return;
                case char c: Lua.lua_pushinteger(L, c); return;
                case ulong ul: Lua.lua_pushinteger(L, (long)ul); return;
                // This stub pushes a decimal as a double, which can round it. xLua pushes a
                // decimal as a struct userdata that keeps its exact value.
                case decimal dec: Lua.lua_pushnumber(L, (double)dec); return;
                case byte[] bytes: Lua.lua_pushstring(L, bytes); return;
                case IntPtr p: Lua.lua_pushlightuserdata(L, p); return;
                case LuaBase lb: lb.Push(L); return;
                case Delegate del:
                    LuaBase source;
                    if (delegateSources.TryGetValue(del, out source))
                    {
                        source.Push(L);
                        return;
                    }
                    break;
            }
            PushObject(L, o);
        }

        /// <summary>
        /// The enum pusher that the generated ResExtTypeWrap names (xLua generates one per enum).
        /// </summary>
        public void PushResExtType(IntPtr L, Enum value)
        {
            PushAny(L, value);
        }

        void PushObject(IntPtr L, object o)
        {
            Type type = o.GetType();
            bool cached = !type.IsValueType || type.IsEnum;
            int index;
            Lua.lua_getref(L, cacheRef);
            if (cached && objectIndexes.TryGetValue(o, out index))
            {
                if (Lua.lua_rawgeti(L, -1, index) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    Lua.lua_remove(L, -2);
                    return;
                }
                Lua.lua_pop(L, 1);
            }
            else
            {
                index = AddObject(o);
                if (cached)
                    objectIndexes[o] = index;
            }
            IntPtr p = Lua.lua_newuserdatauv(L, (UIntPtr)4, 0);
            Marshal.WriteInt32(p, index);
            PushTypeMeta(L, type);
            Lua.lua_setmetatable(L, -2);
            Lua.lua_pushvalue(L, -1);
            Lua.lua_rawseti(L, -3, index);
            Lua.lua_remove(L, -2);
        }

        int AddObject(object o)
        {
            if (freeIndexes.Count > 0)
            {
                int i = freeIndexes.Pop();
                objects[i] = o;
                return i;
            }
            objects.Add(o);
            return objects.Count - 1;
        }

        // __gc of every C# object's userdata. The index is freed only when no newer userdata has
        // taken the object's place in the cache.
        int CollectObject(IntPtr L)
        {
            try
            {
                IntPtr p = Lua.lua_touserdata(L, 1);
                if (p == IntPtr.Zero)
                    return 0;
                int index = Marshal.ReadInt32(p);
                Lua.lua_getref(L, cacheRef);
                Lua.lua_rawgeti(L, -1, index);
                bool replaced = Lua.lua_type(L, -1) == LuaTypes.LUA_TUSERDATA && Lua.lua_rawequal(L, -1, 1) == 0;
                if (!replaced && index < objects.Count)
                {
                    Lua.lua_pushnil(L);
                    Lua.lua_rawseti(L, -3, index);
                    object o = objects[index];
                    int mapped;
                    if (o != null && objectIndexes.TryGetValue(o, out mapped) && mapped == index)
                        objectIndexes.Remove(o);
                    objects[index] = null;
                    freeIndexes.Push(index);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        // ---- Lua to C# ----

        /// <summary>
        /// The C# object of a userdata made by this translator, else null.
        /// </summary>
        public object SafeGetCSObj(IntPtr L, int index)
        {
            if (Lua.lua_type(L, index) != LuaTypes.LUA_TUSERDATA || Lua.lua_getmetatable(L, index) == 0)
                return null;
            Lua.lua_pushstring(L, TypeIdKey);
            Lua.lua_rawget(L, -2);
            bool ours = Lua.lua_type(L, -1) == LuaTypes.LUA_TNUMBER;
            Lua.lua_pop(L, 2);
            if (!ours)
                return null;
            int i = Marshal.ReadInt32(Lua.lua_touserdata(L, index));
            return i < objects.Count ? objects[i] : null;
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            v = (T)GetObject(L, index, typeof(T));
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return GetDelegate(L, index, typeof(T)) as T;
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        public bool Assignable(IntPtr L, int index, Type type)
        {
            return Score(L, index, type) > 0;
        }

        static bool IsInteger(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) || t == typeof(uint)
                || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte) || t == typeof(char);
        }

        static bool IsFloat(Type t)
        {
            return t == typeof(float) || t == typeof(double) || t == typeof(decimal);
        }

        /// <summary>
        /// How well the Lua value fits the C# type: 0 when it can't be converted, higher for a
        /// closer fit (overload choice takes the highest sum).
        /// </summary>
        internal int Score(IntPtr L, int index, Type type)
        {
            if (type.IsByRef)
                type = type.GetElementType();
            Type underlying = Nullable.GetUnderlyingType(type);
            LuaTypes lt = Lua.lua_type(L, index);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
                return !type.IsValueType || underlying != null ? 1 : 0;
            if (underlying != null)
                type = underlying;
            if (type == typeof(object))
                return 1;
            switch (lt)
            {
                case LuaTypes.LUA_TNUMBER:
                    bool isInt = Lua.lua_isinteger(L, index) != 0;
                    if (IsInteger(type))
                        return isInt ? 3 : 1;
                    if (IsFloat(type))
                        return isInt ? 2 : 3;
                    return type.IsEnum || type == typeof(string) ? 1 : 0;
                case LuaTypes.LUA_TSTRING:
                    if (type == typeof(string))
                        return 3;
                    return type == typeof(byte[]) ? 2 : (type.IsEnum ? 1 : 0);
                case LuaTypes.LUA_TBOOLEAN:
                    return type == typeof(bool) ? 3 : 0;
                case LuaTypes.LUA_TFUNCTION:
                    return type == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(type) ? 3 : 0;
                case LuaTypes.LUA_TTABLE:
                    if (type == typeof(LuaTable))
                        return 3;
                    if (type.IsArray || typeof(IList).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type) || FindBridge(type) != null)
                        return 2;
                    return !type.IsAbstract && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                        && !typeof(LuaBase).IsAssignableFrom(type) && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null) ? 1 : 0;
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return type == typeof(IntPtr) ? 3 : 0;
                case LuaTypes.LUA_TUSERDATA:
                    object o = SafeGetCSObj(L, index);
                    if (o == null)
                        return 0;
                    if (o.GetType() == type)
                        return 4;
                    if (type.IsInstanceOfType(o))
                        return 3;
                    return o is Enum && (IsInteger(type) || type.IsEnum) ? 1 : 0;
            }
            return 0;
        }

        /// <summary>
        /// The Lua value at index converted to the type: nil gives null, or the default of a value
        /// type; numbers, strings and booleans convert as C# casts do; a table gives a LuaTable or
        /// is converted to an array, list, dictionary, bridged interface or a class filled from its
        /// fields; a function gives a LuaFunction or a delegate.
        /// </summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            index = Lua.lua_absindex(L, index);
            if (type.IsByRef)
                type = type.GetElementType();
            LuaTypes lt = Lua.lua_type(L, index);
            Type underlying = Nullable.GetUnderlyingType(type);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            if (underlying != null)
                type = underlying;
            switch (lt)
            {
                case LuaTypes.LUA_TNUMBER:
                    return GetNumber(L, index, type);
                case LuaTypes.LUA_TSTRING:
                    if (type == typeof(byte[]))
                        return Lua.lua_tobytes(L, index);
                    string s = Lua.lua_tostring(L, index);
                    if (type == typeof(string) || type == typeof(object))
                        return s;
                    if (type.IsEnum)
                        return Enum.Parse(type, s);
                    if (type == typeof(char))
                        return s.Length > 0 ? s[0] : '\0';
                    return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
                case LuaTypes.LUA_TBOOLEAN:
                    bool b = Lua.lua_toboolean(L, index);
                    if (type == typeof(bool) || type == typeof(object))
                        return b;
                    return type == typeof(string) ? (object)(b ? "true" : "false") : Default(type);
                case LuaTypes.LUA_TFUNCTION:
                    if (type == typeof(LuaFunction) || type == typeof(object) || type == typeof(LuaBase))
                    {
                        Lua.lua_pushvalue(L, index);
                        return new LuaFunction(Lua.luaL_ref(L), luaEnv);
                    }
                    if (typeof(Delegate).IsAssignableFrom(type))
                        return GetDelegate(L, index, type);
                    return Default(type);
                case LuaTypes.LUA_TTABLE:
                    return GetTable(L, index, type);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return type == typeof(IntPtr) || type == typeof(object) ? Lua.lua_touserdata(L, index) : Default(type);
                case LuaTypes.LUA_TUSERDATA:
                    object o = SafeGetCSObj(L, index);
                    if (o == null || type.IsInstanceOfType(o))
                        return o ?? Default(type);
                    if (o is Enum && type.IsEnum)
                        return Enum.ToObject(type, Convert.ToInt64(o));
                    if (o is IConvertible && (IsInteger(type) || IsFloat(type)))
                        return Convert.ChangeType(o, type);
                    return Default(type);
            }
            return Default(type);
        }

        static object Default(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        object GetNumber(IntPtr L, int index, Type type)
        {
            bool isInt = Lua.lua_isinteger(L, index) != 0;
            if (type == typeof(object))
            {
                if (!isInt)
                    return Lua.lua_tonumber(L, index);
                long l = Lua.lua_tointegerx(L, index, IntPtr.Zero);
                return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
            }
            if (type == typeof(double))
                return Lua.lua_tonumber(L, index);
            if (type == typeof(float))
                return (float)Lua.lua_tonumber(L, index);
            if (type == typeof(string))
                return Lua.lua_tostring(L, index);
            long v = Lua.lua_toint64(L, index);
            if (type == typeof(int)) return (int)v;
            if (type == typeof(long)) return v;
            if (type == typeof(uint)) return (uint)v;
            if (type == typeof(short)) return (short)v;
            if (type == typeof(ushort)) return (ushort)v;
            if (type == typeof(byte)) return (byte)v;
            if (type == typeof(sbyte)) return (sbyte)v;
            if (type == typeof(char)) return (char)v;
            if (type == typeof(ulong)) return (ulong)v;
            if (type == typeof(decimal)) return (decimal)Lua.lua_tonumber(L, index);
            if (type == typeof(bool)) return v != 0;
            if (type.IsEnum) return Enum.ToObject(type, v);
            return Default(type);
        }

        object GetTable(IntPtr L, int index, Type type)
        {
            if (type == typeof(LuaTable) || type == typeof(object) || type == typeof(LuaBase))
            {
                Lua.lua_pushvalue(L, index);
                return new LuaTable(Lua.luaL_ref(L), luaEnv);
            }
            if (type.IsArray)
            {
                Type elem = type.GetElementType();
                int n = (int)Lua.lua_rawlen(L, index);
                Array arr = Array.CreateInstance(elem, n);
                for (int i = 0; i < n; i++)
                {
                    Lua.lua_rawgeti(L, index, i + 1);
                    arr.SetValue(GetObject(L, -1, elem), i);
                    Lua.lua_pop(L, 1);
                }
                return arr;
            }
            if (type.IsInterface || type.IsAbstract)
            {
                Func<int, LuaEnv, LuaBase> create = FindBridge(type);
                if (create != null)
                {
                    Lua.lua_pushvalue(L, index);
                    return create(Lua.luaL_ref(L), luaEnv);
                }
                if (!type.IsGenericType)
                    return null;
                Type def = type.GetGenericTypeDefinition();
                Type[] args = type.GetGenericArguments();
                if (def == typeof(IDictionary<,>))
                    type = typeof(Dictionary<,>).MakeGenericType(args);
                else if (def == typeof(IList<>) || def == typeof(ICollection<>) || def == typeof(IEnumerable<>))
                    type = typeof(List<>).MakeGenericType(args);
                else
                    return null;
            }
            if (typeof(Delegate).IsAssignableFrom(type))
                return null;
            object obj = Activator.CreateInstance(type);
            if (obj is IDictionary dict)
            {
                Type[] kv = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                Lua.lua_pushnil(L);
                while (Lua.lua_next(L, index) != 0)
                {
                    if (Score(L, -2, kv[0]) > 0 && Score(L, -1, kv[1]) > 0)
                        dict[GetObject(L, -2, kv[0])] = GetObject(L, -1, kv[1]);
                    Lua.lua_pop(L, 1);
                }
                return obj;
            }
            if (obj is IList list)
            {
                Type elem = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                int n = (int)Lua.lua_rawlen(L, index);
                for (int i = 1; i <= n; i++)
                {
                    Lua.lua_rawgeti(L, index, i);
                    list.Add(GetObject(L, -1, elem));
                    Lua.lua_pop(L, 1);
                }
                return obj;
            }
            // A class or struct: each public field or settable property from the same-named key.
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                Lua.lua_getfield(L, index, field.Name);
                if (!Lua.lua_isnil(L, -1))
                    field.SetValue(obj, GetObject(L, -1, field.FieldType));
                Lua.lua_pop(L, 1);
            }
            foreach (var prop in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                if (!prop.CanWrite || prop.GetIndexParameters().Length != 0)
                    continue;
                Lua.lua_getfield(L, index, prop.Name);
                if (!Lua.lua_isnil(L, -1))
                    prop.SetValue(obj, GetObject(L, -1, prop.PropertyType));
                Lua.lua_pop(L, 1);
            }
            return obj;
        }

        /// <summary>
        /// A delegate of the type that calls the Lua function at index (the same delegate for the
        /// same function while it lives), or the C# delegate a userdata holds; null for nil.
        /// </summary>
        public Delegate GetDelegate(IntPtr L, int index, Type type)
        {
            LuaTypes lt = Lua.lua_type(L, index);
            if (lt == LuaTypes.LUA_TUSERDATA)
                return SafeGetCSObj(L, index) as Delegate;
            if (lt != LuaTypes.LUA_TFUNCTION)
                return null;
            IntPtr key = Lua.lua_topointer(L, index);
            List<WeakReference<Delegate>> list;
            if (delegateCache.TryGetValue(key, out list))
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    Delegate cached;
                    if (!list[i].TryGetTarget(out cached))
                        list.RemoveAt(i);
                    else if (cached.GetType() == type)
                        return cached;
                }
            }
            else
            {
                if (delegateCache.Count >= delegateCacheLimit)
                    PruneDelegateCache();
                list = new List<WeakReference<Delegate>>();
                delegateCache[key] = list;
            }
            Lua.lua_pushvalue(L, index);
            DelegateBridge bridge = new DelegateBridge(Lua.luaL_ref(L), luaEnv);
            Delegate d = bridge.CreateDelegate(type);
            list.Add(new WeakReference<Delegate>(d));
            delegateSources.AddOrUpdate(d, bridge);
            return d;
        }

        void PruneDelegateCache()
        {
            List<IntPtr> dead = new List<IntPtr>();
            foreach (KeyValuePair<IntPtr, List<WeakReference<Delegate>>> e in delegateCache)
            {
                e.Value.RemoveAll(w => !w.TryGetTarget(out _));
                if (e.Value.Count == 0)
                    dead.Add(e.Key);
            }
            foreach (IntPtr key in dead)
                delegateCache.Remove(key);
            delegateCacheLimit = Math.Max(256, delegateCache.Count * 2);
        }
    }
}
