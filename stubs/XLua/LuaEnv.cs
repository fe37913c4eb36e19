// Stand-in for xLua's LuaEnv: one native Lua 5.4 state with the CS table, typeof, custom loaders and builtin modules for require.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using static XLua.LuaDLL;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public IntPtr L { get; private set; }
        public ObjectTranslator translator;
        public int errorFuncRef;

        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        readonly Dictionary<string, lua_CSFunction> buildinInitializers = new Dictionary<string, lua_CSFunction>();
        readonly ConcurrentQueue<int> refsToRelease = new ConcurrentQueue<int>();
        LuaTable global;

        // Helpers every C# function goes through: 'wrap' puts a Lua closure around a C# function
        // that turns its error mark (see Lua.luaL_error) into error(); the others back the
        // protected table access and the registration of generated wraps.
        const string InitHelpers = @"
local mark = ...
local select, error, rawequal, tostring, traceback = select, error, rawequal, tostring, debug.traceback
local function check(...)
    if rawequal((...), mark) then error(select(2, ...), 2) end
    return ...
end
local function wrap(f)
    return function(...) return check(f(...)) end
end
local function pgettable(t, k) return t[k] end
local function psettable(t, k, v) t[k] = v end
local function errorfunc(msg) return traceback(tostring(msg), 2) end
local function mkindex(methods, getters, fallback, static)
    return function(o, k)
        local v = methods[k]
        if v ~= nil then return v end
        local g = getters[k]
        if g ~= nil then
            if static then return g() end
            return g(o)
        end
        return fallback(o, k)
    end
end
local function mknewindex(setters, fallback, static)
    return function(o, k, v)
        local s = setters[k]
        if s ~= nil then
            if static then return s(v) end
            return s(o, v)
        end
        return fallback(o, k, v)
    end
end
return wrap, pgettable, psettable, errorfunc, mkindex, mknewindex
";

        // The CS table (namespaces resolved on first use: a name that is no type is taken as a
        // namespace), typeof, and the searcher for builtins and custom loaders.
        const string InitCS = @"
local import, search = ...
local rawset, rawget, setmetatable, type = rawset, rawget, setmetatable, type
local function namespace(path)
    return setmetatable({}, { __index = function(t, k)
        if type(k) ~= 'string' then return nil end
        local full = path and (path .. '.' .. k) or k
        local v = import(full)
        if v == nil then v = namespace(full) end
        rawset(t, k, v)
        return v
    end })
end
CS = namespace(nil)
function typeof(cls)
    return rawget(cls, 'UnderlyingSystemType')
end
table.insert(package.searchers, 2, search)
";

        public LuaEnv()
        {
            L = Lua.luaL_newstate();
            Lua.luaL_openlibs(L);
            translator = new ObjectTranslator(this, L);
            ObjectTranslatorPool.Instance.Add(L, translator);

            Lua.lua_newtable(L);
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, Lua.ErrorMarkKey);
            LoadChunk(InitHelpers, "xlua_init");
            Lua.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, Lua.ErrorMarkKey);
            Lua.lua_call(L, 1, 6);
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mknewindex");
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_mkindex");
            errorFuncRef = Lua.luaL_ref(L);
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_psettable");
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_pgettable");
            Lua.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_wrap");

            translator.Init(L);

            LoadChunk(InitCS, "xlua_cs");
            translator.PushCSFunction(L, translator.ImportType);
            translator.PushCSFunction(L, SearchModule);
            Lua.lua_call(L, 2, 0);

            Lua.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, Lua.LUA_RIDX_GLOBALS);
            global = new LuaTable(Lua.luaL_ref(L), this);
        }

        void LoadChunk(string code, string name)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(code);
            if (Lua.luaL_loadbufferx(L, bytes, (UIntPtr)bytes.Length, name, null) != 0)
                throw new LuaException(Lua.lua_tostring(L, -1));
        }

        public LuaTable Global
        {
            get { return global; }
        }

        /// <summary>
        /// A loader gets the module name as given to require and may change it to the file path
        /// it used (which becomes the chunk name); it returns the chunk's bytes, or null to pass.
        /// </summary>
        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>
        /// A builtin module for require: the initializer pushes the module's value and returns 1.
        /// </summary>
        public void AddBuildin(string name, lua_CSFunction initer)
        {
            buildinInitializers[name] = initer;
        }

        int SearchModule(IntPtr L)
        {
            string name = Lua.lua_tostring(L, 1);
            lua_CSFunction initer;
            if (buildinInitializers.TryGetValue(name, out initer))
            {
                translator.PushCSFunction(L, initer);
                Lua.lua_pushstring(L, ":buildin");
                return 2;
            }
            foreach (CustomLoader loader in customLoaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes == null)
                    continue;
                if (Lua.luaL_loadbufferx(L, bytes, (UIntPtr)bytes.Length, "@" + path, null) != 0)
                    return Lua.luaL_error(L, "error loading module " + name + " from CustomLoader, " + Lua.lua_tostring(L, -1));
                Lua.lua_pushstring(L, path);
                return 2;
            }
            Lua.lua_pushstring(L, "no such file '" + name + "' in CustomLoaders!");
            return 1;
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(Encoding.UTF8.GetBytes(chunk), chunkName, env);
        }

        /// <summary>
        /// Runs the chunk (with env as its _ENV when given) and returns all its results.
        /// </summary>
        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            Tick();
            int oldTop = Lua.lua_gettop(L);
            int errFunc = Lua.load_error_func(L, errorFuncRef);
            if (Lua.luaL_loadbufferx(L, chunk, (UIntPtr)chunk.Length, chunkName, null) != 0)
                ThrowExceptionFromError(oldTop);
            if (env != null)
            {
                env.Push(L);
                if (Lua.lua_setupvalue(L, -2, 1) == IntPtr.Zero)
                    Lua.lua_pop(L, 1);
            }
            if (Lua.lua_pcall(L, 0, Lua.LUA_MULTRET, errFunc) != 0)
                ThrowExceptionFromError(oldTop);
            int nRet = Lua.lua_gettop(L) - errFunc;
            object[] ret = new object[nRet];
            for (int i = 0; i < nRet; i++)
                ret[i] = translator.GetObject(L, errFunc + 1 + i, typeof(object));
            Lua.lua_settop(L, oldTop);
            return ret;
        }

        public LuaTable NewTable()
        {
            Lua.lua_newtable(L);
            return new LuaTable(Lua.luaL_ref(L), this);
        }

        /// <summary>
        /// Takes the error value on top of the stack, resets the stack to oldTop and throws it.
        /// </summary>
        public void ThrowExceptionFromError(int oldTop)
        {
            object err = translator.GetObject(L, -1, typeof(object));
            Lua.lua_settop(L, oldTop);
            Exception e = err as Exception;
            if (e != null)
                throw e;
            throw new LuaException(err == null ? "unknown exception" : err.ToString());
        }

        internal void ReleaseReference(int reference, bool now)
        {
            if (L == IntPtr.Zero)
                return;
            if (now)
                Lua.lua_unref(L, reference);
            else
                refsToRelease.Enqueue(reference);
        }

        /// <summary>
        /// Releases the references of LuaTable, LuaFunction and delegate handles that C# has
        /// dropped (also done on each call from C# into Lua).
        /// </summary>
        public void Tick()
        {
            int reference;
            if (L == IntPtr.Zero)
                return;
            while (refsToRelease.TryDequeue(out reference))
                Lua.lua_unref(L, reference);
        }

        public void GC()
        {
            Tick();
            Lua.lua_gc(L, LuaGCOptions.LUA_GCSTEP, 0);
        }

        public void FullGc()
        {
            Tick();
            Lua.lua_gc(L, LuaGCOptions.LUA_GCCOLLECT, 0);
        }

        public void Dispose()
        {
            if (L == IntPtr.Zero)
                return;
            IntPtr state = L;
            Lua.lua_close(state);
            ObjectTranslatorPool.Instance.Remove(state);
            L = IntPtr.Zero;
        }
    }
}
