// Stand-in for xLua's type registration: class tables for CS.*, metatables of C# objects, generated wraps found by name, reflection for the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using static XLua.LuaDLL;

namespace XLua
{
    public partial class ObjectTranslator
    {
        internal const string TypeIdKey = "__xlua_tid";
        const string WrapNamespace = "XLua.CSObjectWrap";

        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly HashSet<Type> wrapsRun = new HashSet<Type>();
        readonly Dictionary<Type, int> typeIds = new Dictionary<Type, int>();
        readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        readonly Dictionary<Type, TypeMembers> typeMembers = new Dictionary<Type, TypeMembers>();

        // Generated code in XLua.CSObjectWrap, by class name: "<type's full name without dots>Wrap"
        // with __Register(IntPtr), and "<interface's full name without dots>Bridge" with __Create.
        static readonly Dictionary<string, MethodInfo> wrapRegisters = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, MethodInfo> bridgeCreators = new Dictionary<string, MethodInfo>();
        static readonly HashSet<Assembly> scannedAssemblies = new HashSet<Assembly>();

        enum MemberKind { Field, Property, Method, Event, NestedType }

        sealed class Member
        {
            public MemberKind Kind;
            public FieldInfo Field;
            public PropertyInfo Property;
            public MethodBase[] Methods;
            public EventInfo Event;
            public Type Nested;
        }

        sealed class TypeMembers
        {
            public readonly Dictionary<string, Member> Instance = new Dictionary<string, Member>();
            public readonly Dictionary<string, Member> Static = new Dictionary<string, Member>();
            public readonly Dictionary<string, int> FunctionRefs = new Dictionary<string, int>();
        }

        static readonly string[,] operators =
        {
            { "op_Addition", "__add" }, { "op_Subtraction", "__sub" }, { "op_Multiply", "__mul" },
            { "op_Division", "__div" }, { "op_UnaryNegation", "__unm" }, { "op_LessThan", "__lt" },
            { "op_LessThanOrEqual", "__le" }
        };

        // ---- generated wraps and bridges ----

        static void ScanGeneratedCode()
        {
            // Wraps and bridges are found in this stub by scanning every loaded assembly for the
            // naming pattern, while xLua's generated code registers each wrap's __Register with
            // the translator through a generated loader table.
            lock (scannedAssemblies)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!scannedAssemblies.Add(asm))
                        continue;
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type type in types)
                    {
                        if (type == null || type.Namespace != WrapNamespace)
                            continue;
                        MethodInfo m = type.GetMethod("__Register", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr) }, null);
                        if (m != null && type.Name.EndsWith("Wrap"))
                            wrapRegisters[type.Name] = m;
                        m = type.GetMethod("__Create", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int), typeof(LuaEnv) }, null);
                        if (m != null && type.Name.EndsWith("Bridge"))
                            bridgeCreators[type.Name] = m;
                    }
                }
            }
        }

        static string GeneratedName(Type type)
        {
            // Generic types never match a generated wrap in this stub, while the xLua generator
            // also emits wraps for the closed generic types that are configured for generation.
            if (type.FullName == null || type.IsGenericType)
                return null;
            return type.FullName.Replace(".", "").Replace("+", "");
        }

        static MethodInfo FindGenerated(Dictionary<string, MethodInfo> found, Type type, string suffix)
        {
            string name = GeneratedName(type);
            if (name == null)
                return null;
            ScanGeneratedCode();
            MethodInfo m;
            lock (scannedAssemblies)
                found.TryGetValue(name + suffix, out m);
            return m;
        }

        /// <summary>
        /// The creator of the generated bridge that implements the interface over a Lua table.
        /// </summary>
        internal Func<int, LuaEnv, LuaBase> FindBridge(Type type)
        {
            if (!type.IsInterface)
                return null;
            MethodInfo create = FindGenerated(bridgeCreators, type, "Bridge");
            if (create == null)
                return null;
            return (reference, env) => (LuaBase)create.Invoke(null, new object[] { reference, env });
        }

        // Runs the type's generated __Register once, which registers its metatable and class table.
        void RunWrap(IntPtr L, Type type)
        {
            if (!wrapsRun.Add(type))
                return;
            MethodInfo register = FindGenerated(wrapRegisters, type, "Wrap");
            if (register == null)
                return;
            try
            {
                register.Invoke(null, new object[] { L });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // ---- metatables and class tables ----

        internal int TypeId(Type type)
        {
            int id;
            if (!typeIds.TryGetValue(type, out id))
            {
                id = typeIds.Count + 1;
                typeIds[type] = id;
            }
            return id;
        }

        internal void PushTypeMeta(IntPtr L, Type type)
        {
            int r;
            if (!metaRefs.TryGetValue(type, out r))
            {
                RunWrap(L, type);
                if (!metaRefs.TryGetValue(type, out r))
                {
                    Lua.lua_newtable(L);
                    int meta = Lua.lua_gettop(L);
                    FillObjectMeta(L, meta, type);
                    SetField(L, meta, "__index", InstanceIndex(type));
                    SetField(L, meta, "__newindex", InstanceNewIndex(type));
                    r = Lua.luaL_ref(L);
                    metaRefs[type] = r;
                }
            }
            Lua.lua_getref(L, r);
        }

        internal void SetTypeMeta(IntPtr L, Type type, int index)
        {
            Lua.lua_pushvalue(L, index);
            metaRefs[type] = Lua.luaL_ref(L);
        }

        internal void SetClassTable(IntPtr L, Type type, int index)
        {
            Lua.lua_pushvalue(L, index);
            classRefs[type] = Lua.luaL_ref(L);
        }

        void SetField(IntPtr L, int table, string name, lua_CSFunction f)
        {
            PushCSFunction(L, f);
            Lua.lua_setfield(L, table, name);
        }

        /// <summary>
        /// The entries every C# object's metatable has besides __index and __newindex.
        /// </summary>
        internal void FillObjectMeta(IntPtr L, int meta, Type type)
        {
            Lua.lua_pushinteger(L, TypeId(type));
            Lua.lua_setfield(L, meta, TypeIdKey);
            PushGcFunction(L);
            Lua.lua_setfield(L, meta, "__gc");
            SetField(L, meta, "__tostring", state =>
            {
                object o = SafeGetCSObj(state, 1);
                Lua.lua_pushstring(state, o == null ? "null" : o.ToString());
                return 1;
            });
            SetField(L, meta, "__eq", state =>
            {
                Lua.lua_pushboolean(state, Equals(SafeGetCSObj(state, 1), SafeGetCSObj(state, 2)));
                return 1;
            });
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                MethodBase[] invoke = { type.GetMethod("Invoke") };
                SetField(L, meta, "__call", state => CallMethods(state, invoke, SafeGetCSObj(state, 1), 2, type.Name));
            }
            if (typeof(ICollection).IsAssignableFrom(type))
            {
                SetField(L, meta, "__len", state =>
                {
                    ICollection c = SafeGetCSObj(state, 1) as ICollection;
                    Lua.lua_pushinteger(state, c == null ? 0 : c.Count);
                    return 1;
                });
            }
            // This stub gives metamethods to only the seven operators in the table, while xLua's
            // reflection binding also maps others, such as op_Modulus to __mod and op_Equality to
            // __eq.
            for (int i = 0; i < operators.GetLength(0); i++)
            {
                string op = operators[i, 0];
                MethodBase[] ops = type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == op).ToArray();
                if (ops.Length > 0)
                    SetField(L, meta, operators[i, 1], state => CallMethods(state, ops, null, 1, op));
            }
        }

        internal void PushClassTable(IntPtr L, Type type)
        {
            int r;
            if (!classRefs.TryGetValue(type, out r))
            {
                RunWrap(L, type);
                if (!classRefs.TryGetValue(type, out r))
                {
                    Lua.lua_newtable(L);
                    int cls = Lua.lua_gettop(L);
                    PushAny(L, type);
                    Lua.lua_setfield(L, cls, "UnderlyingSystemType");
                    Lua.lua_newtable(L);
                    int meta = Lua.lua_gettop(L);
                    SetField(L, meta, "__index", StaticIndex(type));
                    SetField(L, meta, "__newindex", StaticNewIndex(type));
                    SetField(L, meta, "__call", Constructor(type));
                    Lua.lua_setmetatable(L, cls);
                    r = Lua.luaL_ref(L);
                    classRefs[type] = r;
                }
            }
            Lua.lua_getref(L, r);
        }

        /// <summary>
        /// CS.a.b.c: the class table of the type with that full name, or nil.
        /// </summary>
        internal int ImportType(IntPtr L)
        {
            Type type = FindType(Lua.lua_tostring(L, 1));
            if (type == null)
                Lua.lua_pushnil(L);
            else
                PushClassTable(L, type);
            return 1;
        }

        Type FindType(string name)
        {
            Type type;
            if (name == null)
                return null;
            if (typesByName.TryGetValue(name, out type))
                return type;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(name, false);
                if (type != null)
                    break;
            }
            typesByName[name] = type;
            return type;
        }

        // ---- members by reflection ----

        Member GetMember(Type type, string name, bool isStatic)
        {
            TypeMembers tm;
            if (!typeMembers.TryGetValue(type, out tm))
            {
                tm = new TypeMembers();
                typeMembers[type] = tm;
            }
            Dictionary<string, Member> cache = isStatic ? tm.Static : tm.Instance;
            Member m;
            if (cache.TryGetValue(name, out m))
                return m;
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            FieldInfo field = type.GetField(name, flags);
            PropertyInfo prop = type.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
            MethodBase[] methods = type.GetMethods(flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition)
                .OrderByDescending(x => Depth(x.DeclaringType)).ToArray();
            EventInfo evt = type.GetEvent(name, flags);
            Type nested = isStatic ? type.GetNestedType(name, BindingFlags.Public) : null;
            if (field != null)
                m = new Member { Kind = MemberKind.Field, Field = field };
            else if (prop != null)
                m = new Member { Kind = MemberKind.Property, Property = prop };
            else if (methods.Length > 0)
                m = new Member { Kind = MemberKind.Method, Methods = methods };
            else if (evt != null)
                m = new Member { Kind = MemberKind.Event, Event = evt };
            else if (nested != null)
                m = new Member { Kind = MemberKind.NestedType, Nested = nested };
            cache[name] = m;
            return m;
        }

        static int Depth(Type t)
        {
            int d = 0;
            for (; t != null; t = t.BaseType)
                d++;
            return d;
        }

        // The Lua function for a method group or event, made once per type and name.
        void PushMemberFunction(IntPtr L, Type type, string name, Member m, bool isStatic)
        {
            TypeMembers tm = typeMembers[type];
            string key = (isStatic ? "s." : "i.") + name;
            int r;
            if (!tm.FunctionRefs.TryGetValue(key, out r))
            {
                if (m.Kind == MemberKind.Event)
                    PushCSFunction(L, EventFunction(m.Event, isStatic));
                else if (isStatic)
                    PushCSFunction(L, state => CallMethods(state, m.Methods, null, 1, name));
                else
                    PushCSFunction(L, state =>
                    {
                        object target = SafeGetCSObj(state, 1);
                        if (target == null || !m.Methods[0].DeclaringType.IsInstanceOfType(target))
                            return Lua.luaL_error(state, "invalid target for " + type.Name + "." + name + ": call instance methods with ':'");
                        return CallMethods(state, m.Methods, target, 2, name);
                    });
                r = Lua.luaL_ref(L);
                tm.FunctionRefs[key] = r;
            }
            Lua.lua_getref(L, r);
        }

        // obj:Event('+', f) / obj:Event('-', f), CS.T.Event('+', f) for static events.
        lua_CSFunction EventFunction(EventInfo evt, bool isStatic)
        {
            return L =>
            {
                int arg = isStatic ? 1 : 2;
                object target = isStatic ? null : SafeGetCSObj(L, 1);
                string op = Lua.lua_tostring(L, arg);
                Delegate handler = GetDelegate(L, arg + 1, evt.EventHandlerType);
                if (op == "+")
                    evt.AddEventHandler(target, handler);
                else if (op == "-")
                    evt.RemoveEventHandler(target, handler);
                else
                    return Lua.luaL_error(L, "invalid operation for event " + evt.Name + ", use '+' or '-'");
                return 0;
            };
        }

        internal lua_CSFunction InstanceIndex(Type type)
        {
            return L =>
            {
                object obj = SafeGetCSObj(L, 1);
                LuaTypes kt = Lua.lua_type(L, 2);
                if (kt == LuaTypes.LUA_TSTRING)
                {
                    string name = Lua.lua_tostring(L, 2);
                    Member m = GetMember(type, name, false);
                    if (m != null)
                    {
                        switch (m.Kind)
                        {
                            case MemberKind.Field: PushAny(L, m.Field.GetValue(obj)); return 1;
                            case MemberKind.Property: PushAny(L, m.Property.GetValue(obj)); return 1;
                            default: PushMemberFunction(L, type, name, m, false); return 1;
                        }
                    }
                }
                if (kt == LuaTypes.LUA_TNUMBER && obj is IList list)
                {
                    long i = Lua.lua_toint64(L, 2);
                    PushAny(L, i >= 0 && i < list.Count ? list[(int)i] : null);
                    return 1;
                }
                if (obj is IDictionary dict)
                {
                    Type keyType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                    object key = Score(L, 2, keyType) > 0 ? GetObject(L, 2, keyType) : null;
                    PushAny(L, key != null && dict.Contains(key) ? dict[key] : null);
                    return 1;
                }
                Lua.lua_pushnil(L);
                return 1;
            };
        }

        internal lua_CSFunction InstanceNewIndex(Type type)
        {
            return L =>
            {
                object obj = SafeGetCSObj(L, 1);
                LuaTypes kt = Lua.lua_type(L, 2);
                if (kt == LuaTypes.LUA_TSTRING)
                {
                    string name = Lua.lua_tostring(L, 2);
                    Member m = GetMember(type, name, false);
                    if (m != null && m.Kind == MemberKind.Field)
                    {
                        m.Field.SetValue(obj, GetObject(L, 3, m.Field.FieldType));
                        return 0;
                    }
                    if (m != null && m.Kind == MemberKind.Property && m.Property.CanWrite)
                    {
                        m.Property.SetValue(obj, GetObject(L, 3, m.Property.PropertyType));
                        return 0;
                    }
                }
                if (kt == LuaTypes.LUA_TNUMBER && obj is IList list)
                {
                    Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                    list[(int)Lua.lua_toint64(L, 2)] = GetObject(L, 3, elem);
                    return 0;
                }
                if (obj is IDictionary dict)
                {
                    Type[] kv = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                    dict[GetObject(L, 2, kv[0])] = GetObject(L, 3, kv[1]);
                    return 0;
                }
                return Lua.luaL_error(L, "no writable member " + Lua.lua_tostring(L, 2) + " in " + type.FullName);
            };
        }

        internal lua_CSFunction StaticIndex(Type type)
        {
            return L =>
            {
                if (Lua.lua_type(L, 2) != LuaTypes.LUA_TSTRING)
                    return 0;
                string name = Lua.lua_tostring(L, 2);
                Member m = GetMember(type, name, true);
                if (m == null)
                {
                    Lua.lua_pushnil(L);
                    return 1;
                }
                bool constant = true;
                switch (m.Kind)
                {
                    case MemberKind.Field:
                        PushAny(L, m.Field.GetValue(null));
                        constant = m.Field.IsLiteral;
                        break;
                    case MemberKind.Property:
                        PushAny(L, m.Property.GetValue(null));
                        constant = false;
                        break;
                    case MemberKind.NestedType:
                        PushClassTable(L, m.Nested);
                        break;
                    default:
                        PushMemberFunction(L, type, name, m, true);
                        break;
                }
                if (constant)
                {
                    Lua.lua_pushvalue(L, 2);
                    Lua.lua_pushvalue(L, -2);
                    Lua.lua_rawset(L, 1);
                }
                return 1;
            };
        }

        internal lua_CSFunction StaticNewIndex(Type type)
        {
            return L =>
            {
                string name = Lua.lua_tostring(L, 2);
                Member m = name == null ? null : GetMember(type, name, true);
                if (m != null && m.Kind == MemberKind.Field && !m.Field.IsLiteral && !m.Field.IsInitOnly)
                {
                    m.Field.SetValue(null, GetObject(L, 3, m.Field.FieldType));
                    return 0;
                }
                if (m != null && m.Kind == MemberKind.Property && m.Property.CanWrite)
                {
                    m.Property.SetValue(null, GetObject(L, 3, m.Property.PropertyType));
                    return 0;
                }
                return Lua.luaL_error(L, "no writable static member " + name + " in " + type.FullName);
            };
        }

        internal lua_CSFunction Constructor(Type type)
        {
            return L =>
            {
                int top = Lua.lua_gettop(L);
                if (type.IsValueType && top == 1)
                {
                    PushAny(L, Activator.CreateInstance(type));
                    return 1;
                }
                if (typeof(Delegate).IsAssignableFrom(type) && top == 2)
                {
                    PushAny(L, GetDelegate(L, 2, type));
                    return 1;
                }
                return CallMethods(L, type.GetConstructors(), null, 2, type.Name);
            };
        }

        // ---- calls ----

        static bool IsOutOnly(ParameterInfo p)
        {
            return p.IsOut && !p.IsIn && p.ParameterType.IsByRef;
        }

        static bool IsParams(ParameterInfo[] ps, int i)
        {
            return i == ps.Length - 1 && ps[i].ParameterType.IsArray && ps[i].IsDefined(typeof(ParamArrayAttribute), false);
        }

        // A single Lua value left for a params parameter is taken as the whole array when it fits
        // the array at least as well as an element.
        bool ParamsAsArray(IntPtr L, int li, int top, ParameterInfo p)
        {
            if (li != top)
                return false;
            int asArray = Score(L, li, p.ParameterType);
            return asArray > 0 && asArray >= Score(L, li, p.ParameterType.GetElementType());
        }

        int MatchScore(IntPtr L, MethodBase m, int argStart, int top)
        {
            ParameterInfo[] ps = m.GetParameters();
            int li = argStart;
            int score = 0;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                if (IsOutOnly(p))
                    continue;
                if (IsParams(ps, i))
                {
                    if (ParamsAsArray(L, li, top, p))
                        return score + Score(L, li, p.ParameterType);
                    for (; li <= top; li++)
                    {
                        int s = Score(L, li, p.ParameterType.GetElementType());
                        if (s == 0)
                            return -1;
                        score += s;
                    }
                    return score;
                }
                if (li > top)
                {
                    if (p.IsOptional)
                        continue;
                    return -1;
                }
                int sc = Score(L, li, p.ParameterType);
                if (sc == 0)
                    return -1;
                score += sc;
                li++;
            }
            return li > top ? score : -1;
        }

        /// <summary>
        /// Calls the overload that best fits the Lua arguments from argStart on, and pushes its
        /// result followed by its ref and out parameters.
        /// </summary>
        internal int CallMethods(IntPtr L, MethodBase[] methods, object target, int argStart, string name)
        {
            int top = Lua.lua_gettop(L);
            MethodBase best = null;
            int bestScore = -1;
            foreach (MethodBase m in methods)
            {
                int s = MatchScore(L, m, argStart, top);
                if (s > bestScore)
                {
                    best = m;
                    bestScore = s;
                }
            }
            if (best == null && target == null && argStart == 1 && Lua.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
                return CallMethods(L, methods, null, 2, name);
            if (best == null)
                return Lua.luaL_error(L, "invalid arguments to " + name);

            ParameterInfo[] ps = best.GetParameters();
            object[] args = new object[ps.Length];
            int li = argStart;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                if (IsOutOnly(p))
                    continue;
                if (IsParams(ps, i))
                {
                    if (ParamsAsArray(L, li, top, p))
                    {
                        args[i] = GetObject(L, li, p.ParameterType);
                        break;
                    }
                    Type elem = p.ParameterType.GetElementType();
                    Array rest = Array.CreateInstance(elem, Math.Max(0, top - li + 1));
                    for (int j = 0; li <= top; j++, li++)
                        rest.SetValue(GetObject(L, li, elem), j);
                    args[i] = rest;
                    break;
                }
                if (li > top)
                    args[i] = p.HasDefaultValue ? p.DefaultValue : Default(p.ParameterType);
                else
                    args[i] = GetObject(L, li++, p.ParameterType);
            }

            object ret = null;
            try
            {
                ret = best is ConstructorInfo ctor ? ctor.Invoke(args) : best.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            int nRet = 0;
            if (best is ConstructorInfo || ((MethodInfo)best).ReturnType != typeof(void))
            {
                PushAny(L, ret);
                nRet++;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].ParameterType.IsByRef)
                {
                    PushAny(L, args[i]);
                    nRet++;
                }
            }
            return nRet;
        }
    }
}
