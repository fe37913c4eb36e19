/*
 * Exposes a Lua table, held by luaReference, to C# as a CSCallLua.ItfD. add calls the table's add
 * function with the table itself as the first argument, while f1 and f2 read or write the table's
 * fields of those names. Every member works on the shared stack of luaEnv and brings it back to
 * its starting height on success. Lua lookup, assignment and call failures become C# exceptions
 * through ThrowExceptionFromError.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class CSCallLuaItfDBridge : LuaBase, CSCallLua.ItfD
    {
        public CSCallLuaItfDBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Factory with the same arguments as the constructor, returning the new bridge typed as
        /// LuaBase.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new CSCallLuaItfDBridge(reference, luaenv);
        }

        public int add(int a,int b)  
        {
            RealStatePtr L = luaEnv.L;
            // Pushes the error handler and returns its index; the slot below it, oldTop - 1, is
            // the caller's original top, which every error path and the final settop return to.
            int oldTop = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "add");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(oldTop - 1);
            
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function add");
                luaEnv.ThrowExceptionFromError(oldTop - 1);
            }
            // Copies the table above the function and removes the original, leaving handler,
            // function, table, so the table is passed as the first argument in a colon-style call.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.xlua_pushinteger(L, a);
            LuaAPI.xlua_pushinteger(L, b);
            
            // The three arguments are the table, a and b; with two values on the stack beforehand,
            // the handler is at 3, the function at 4, and the single result replaces the function
            // at 4, which is oldTop + 1.
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, oldTop);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(oldTop - 1);
            int __gen_ret = LuaAPI.xlua_tointeger(L, oldTop + 1);
            // Drops the result and the handler together.
            LuaAPI.lua_settop(L, oldTop - 1);
            return __gen_ret;
        }
        
        public int f1 { 
            get
            {
                RealStatePtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "f1");
                // Replaces the key with the field's value, leaving table and value, both popped
                // after the integer is read.
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(top);

                int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
            set
            {
                RealStatePtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "f1");
                LuaAPI.xlua_pushinteger(L, value);
                // Consumes the key and the value, so only the table remains to pop.
                if (0 != LuaAPI.xlua_psettable(L, -3))
                    luaEnv.ThrowExceptionFromError(top);
                LuaAPI.lua_pop(L, 1);
            }
        }
        
        public int f2 { 
            get
            {
                RealStatePtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "f2");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(top);

                int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
            set
            {
                RealStatePtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "f2");
                LuaAPI.xlua_pushinteger(L, value);
                if (0 != LuaAPI.xlua_psettable(L, -3))
                    luaEnv.ThrowExceptionFromError(top);
                LuaAPI.lua_pop(L, 1);
            }
        }
    }
}
