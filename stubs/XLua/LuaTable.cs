// Stand-in for xLua's LuaTable: reads and writes a Lua table from C#, converting values to the requested C# types.
using System;
using System.Collections.Generic;
using static XLua.LuaDLL;

namespace XLua
{
    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>
        /// t[key] as TValue (nil gives default), honouring the table's metatable.
        /// </summary>
        public TValue Get<TKey, TValue>(TKey key)
        {
            TValue ret;
            Get(key, out ret);
            return ret;
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            IntPtr L = luaEnv.L;
            int oldTop = Lua.lua_gettop(L);
            Lua.lua_getref(L, luaReference);
            luaEnv.translator.PushAny(L, key);
            if (Lua.xlua_pgettable(L, -2) != 0)
                luaEnv.ThrowExceptionFromError(oldTop);
            try
            {
                value = (TValue)luaEnv.translator.GetObject(L, -1, typeof(TValue));
            }
            finally
            {
                Lua.lua_settop(L, oldTop);
            }
        }

        public T Get<T>(string key)
        {
            return Get<string, T>(key);
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            IntPtr L = luaEnv.L;
            int oldTop = Lua.lua_gettop(L);
            Lua.lua_getref(L, luaReference);
            luaEnv.translator.PushAny(L, key);
            luaEnv.translator.PushAny(L, value);
            if (Lua.xlua_psettable(L, -3) != 0)
                luaEnv.ThrowExceptionFromError(oldTop);
            Lua.lua_settop(L, oldTop);
        }

        public object this[string field]
        {
            get { return Get<string, object>(field); }
            set { Set(field, value); }
        }

        /// <summary>
        /// Whether the table itself holds a value under the key (no metatable lookup).
        /// </summary>
        public bool ContainsKey<TKey>(TKey key)
        {
            IntPtr L = luaEnv.L;
            int oldTop = Lua.lua_gettop(L);
            Lua.lua_getref(L, luaReference);
            luaEnv.translator.PushAny(L, key);
            Lua.lua_rawget(L, -2);
            bool ret = !Lua.lua_isnil(L, -1);
            Lua.lua_settop(L, oldTop);
            return ret;
        }

        /// <summary>
        /// The border of the sequence part, as Lua's raw length.
        /// </summary>
        public int Length
        {
            get
            {
                IntPtr L = luaEnv.L;
                Lua.lua_getref(L, luaReference);
                int len = (int)Lua.lua_rawlen(L, -1);
                Lua.lua_pop(L, 1);
                return len;
            }
        }

        /// <summary>
        /// Calls the action for every pair whose key and value convert to TKey and TValue.
        /// </summary>
        public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
        {
            IntPtr L = luaEnv.L;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = Lua.lua_gettop(L);
            try
            {
                Lua.lua_getref(L, luaReference);
                Lua.lua_pushnil(L);
                while (Lua.lua_next(L, -2) != 0)
                {
                    if (translator.Assignable(L, -2, typeof(TKey)) && translator.Assignable(L, -1, typeof(TValue)))
                    {
                        TKey key = (TKey)translator.GetObject(L, -2, typeof(TKey));
                        TValue val = (TValue)translator.GetObject(L, -1, typeof(TValue));
                        action(key, val);
                    }
                    Lua.lua_pop(L, 1);
                }
            }
            finally
            {
                Lua.lua_settop(L, oldTop);
            }
        }

        public IEnumerable<object> GetKeys()
        {
            return GetKeys<object>();
        }

        public IEnumerable<T> GetKeys<T>()
        {
            List<T> keys = new List<T>();
            ForEach<T, object>((k, v) => keys.Add(k));
            return keys;
        }

        /// <summary>
        /// The table converted to T: an interface through its generated bridge, a delegate, a
        /// list, array, dictionary, or a class or struct filled from its public fields.
        /// </summary>
        public T Cast<T>()
        {
            IntPtr L = luaEnv.L;
            Lua.lua_getref(L, luaReference);
            try
            {
                return (T)luaEnv.translator.GetObject(L, -1, typeof(T));
            }
            finally
            {
                Lua.lua_pop(L, 1);
            }
        }

        /// <summary>
        /// The value at a dotted path such as "a.b.c", each step through the tables on the way.
        /// </summary>
        public T GetInPath<T>(string path)
        {
            IntPtr L = luaEnv.L;
            int oldTop = Lua.lua_gettop(L);
            try
            {
                Lua.lua_getref(L, luaReference);
                foreach (string part in path.Split('.'))
                {
                    if (Lua.lua_type(L, -1) != LuaTypes.LUA_TTABLE && Lua.lua_type(L, -1) != LuaTypes.LUA_TUSERDATA)
                        return default(T);
                    Lua.lua_pushstring(L, part);
                    if (Lua.xlua_pgettable(L, -2) != 0)
                        luaEnv.ThrowExceptionFromError(oldTop);
                }
                return (T)luaEnv.translator.GetObject(L, -1, typeof(T));
            }
            finally
            {
                Lua.lua_settop(L, oldTop);
            }
        }

        public void SetInPath<T>(string path, T val)
        {
            int dot = path.LastIndexOf('.');
            if (dot < 0)
            {
                Set(path, val);
                return;
            }
            LuaTable parent = GetInPath<LuaTable>(path.Substring(0, dot));
            if (parent == null)
                throw new LuaException("no table at " + path.Substring(0, dot));
            parent.Set(path.Substring(dot + 1), val);
        }

        public override string ToString()
        {
            return "table :" + GetHashCode();
        }
    }
}
