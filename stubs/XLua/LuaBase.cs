// Stand-in for xLua's LuaBase, LuaFunction and LuaException: C# handles on Lua values kept in the registry.
using System;
using static XLua.LuaDLL;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds a registry reference to a Lua value. The reference is released on Dispose, or, after
    /// the garbage collector finalises the handle, on the env's next Tick.
    /// </summary>
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        protected readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposeManagedResources)
        {
            if (disposed)
                return;
            disposed = true;
            if (luaEnv != null)
                luaEnv.ReleaseReference(luaReference, disposeManagedResources);
        }

        internal int Reference
        {
            get { return luaReference; }
        }

        internal LuaEnv Env
        {
            get { return luaEnv; }
        }

        internal void Push(IntPtr L)
        {
            Lua.lua_getref(L, luaReference);
        }

        public override bool Equals(object o)
        {
            LuaBase other = o as LuaBase;
            if (other == null || other.luaEnv != luaEnv)
                return false;
            if (other.luaReference == luaReference)
                return true;
            IntPtr L = luaEnv.L;
            Lua.lua_getref(L, luaReference);
            Lua.lua_getref(L, other.luaReference);
            bool eq = Lua.lua_rawequal(L, -1, -2) != 0;
            Lua.lua_pop(L, 2);
            return eq;
        }

        public override int GetHashCode()
        {
            IntPtr L = luaEnv.L;
            Lua.lua_getref(L, luaReference);
            int hash = Lua.lua_topointer(L, -1).GetHashCode();
            Lua.lua_pop(L, 1);
            return hash;
        }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>
        /// Calls the function with the arguments; returns all its results (an empty array when it
        /// returns none). A Lua error becomes a LuaException.
        /// </summary>
        public object[] Call(params object[] args)
        {
            luaEnv.Tick();
            IntPtr L = luaEnv.L;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = Lua.lua_gettop(L);
            int errFunc = Lua.load_error_func(L, luaEnv.errorFuncRef);
            int nArgs = args == null ? 0 : args.Length;
            Lua.lua_checkstack(L, nArgs + 2);
            Lua.lua_getref(L, luaReference);
            for (int i = 0; i < nArgs; i++)
                translator.PushAny(L, args[i]);
            if (Lua.lua_pcall(L, nArgs, Lua.LUA_MULTRET, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(oldTop);
            int nRet = Lua.lua_gettop(L) - errFunc;
            object[] ret = new object[nRet];
            for (int i = 0; i < nRet; i++)
                ret[i] = translator.GetObject(L, errFunc + 1 + i, typeof(object));
            Lua.lua_settop(L, oldTop);
            return ret;
        }

        /// <summary>
        /// A delegate of type T that calls this function.
        /// </summary>
        public T Cast<T>()
        {
            IntPtr L = luaEnv.L;
            Lua.lua_getref(L, luaReference);
            T ret = (T)(object)luaEnv.translator.GetDelegate(L, -1, typeof(T));
            Lua.lua_pop(L, 1);
            return ret;
        }

        public override string ToString()
        {
            return "function :" + GetHashCode();
        }
    }
}
