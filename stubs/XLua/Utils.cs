// Stand-in for xLua's Utils: the registration helpers that generated wraps call from their __Register.
using System;
using static XLua.LuaDLL;

namespace XLua
{
    /// <summary>
    /// BeginObjectRegister pushes four tables (the objects' metatable, methods, getters, setters)
    /// that RegisterFunc and RegisterObject fill by the slots below and EndObjectRegister pops;
    /// BeginClassRegister and EndClassRegister do the same for the class table that CS.* gives.
    /// Members the wrap doesn't register are looked up by reflection.
    /// </summary>
    public static class Utils
    {
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        public const int CLS_IDX = -4;
        public const int CLS_META_IDX = -3;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        /// <summary>
        /// type_id is ignored in this stub; in xLua it selects the registry metatable when type is
        /// null, and the type's metatable is reused from the registry rather than always created
        /// fresh as here.
        /// </summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            Lua.lua_createtable(L, 0, meta_count + 8);
            translator.FillObjectMeta(L, Lua.lua_gettop(L), type);
            Lua.lua_createtable(L, 0, method_count);
            Lua.lua_createtable(L, 0, getter_count);
            Lua.lua_createtable(L, 0, setter_count);
        }

        /// <summary>
        /// base_type, arrayIndexer and arrayNewIndexer are ignored in this stub, whereas xLua also
        /// passes them to the closures its xlua_mkindex and xlua_mknewindex build, so base-class
        /// members and array indexing are reached through them.
        /// </summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            int top = Lua.lua_gettop(L);
            int meta = top + 1 + OBJ_META_IDX;
            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mkindex");
            Lua.lua_pushvalue(L, top + 1 + METHOD_IDX);
            Lua.lua_pushvalue(L, top + 1 + GETTER_IDX);
            translator.PushCSFunction(L, csIndexer ?? translator.InstanceIndex(type));
            Lua.lua_pushboolean(L, false);
            Lua.lua_call(L, 4, 1);
            Lua.lua_setfield(L, meta, "__index");

            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mknewindex");
            Lua.lua_pushvalue(L, top + 1 + SETTER_IDX);
            translator.PushCSFunction(L, csNewIndexer ?? translator.InstanceNewIndex(type));
            Lua.lua_pushboolean(L, false);
            Lua.lua_call(L, 3, 1);
            Lua.lua_setfield(L, meta, "__newindex");

            translator.SetTypeMeta(L, type, meta);
            Lua.lua_settop(L, top - 4);
        }

        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Lua.lua_createtable(L, 0, class_field_count + 1);
            translator.PushAny(L, type);
            Lua.lua_setfield(L, -2, "UnderlyingSystemType");
            Lua.lua_createtable(L, 0, 3);
            if (creator != null)
            {
                translator.PushCSFunction(L, creator);
                Lua.lua_setfield(L, -2, "__call");
            }
            Lua.lua_createtable(L, 0, static_getter_count);
            Lua.lua_createtable(L, 0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            int top = Lua.lua_gettop(L);
            int cls = top + 1 + CLS_IDX;
            int meta = top + 1 + CLS_META_IDX;
            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mkindex");
            Lua.lua_newtable(L);
            Lua.lua_pushvalue(L, top + 1 + CLS_GETTER_IDX);
            translator.PushCSFunction(L, translator.StaticIndex(type));
            Lua.lua_pushboolean(L, true);
            Lua.lua_call(L, 4, 1);
            Lua.lua_setfield(L, meta, "__index");

            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mknewindex");
            Lua.lua_pushvalue(L, top + 1 + CLS_SETTER_IDX);
            translator.PushCSFunction(L, translator.StaticNewIndex(type));
            Lua.lua_pushboolean(L, true);
            Lua.lua_call(L, 3, 1);
            Lua.lua_setfield(L, meta, "__newindex");

            Lua.lua_pushvalue(L, meta);
            Lua.lua_setmetatable(L, cls);
            translator.SetClassTable(L, type, cls);
            Lua.lua_settop(L, top - 4);
        }

        /// <summary>
        /// t[name] = func, with t the table at idx.
        /// </summary>
        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            idx = Lua.lua_absindex(L, idx);
            Lua.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
            Lua.lua_rawset(L, idx);
        }

        /// <summary>
        /// t[name] = obj, with t the table at idx.
        /// </summary>
        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = Lua.lua_absindex(L, idx);
            Lua.lua_pushstring(L, name);
            translator.PushAny(L, obj);
            Lua.lua_rawset(L, idx);
        }
    }
}
