// Stand-in for xLua's XLua.LuaDLL.Lua: the raw Lua API on an IntPtr state, bound to the native Lua 5.4 that KeraLua ships ("lua54").
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5
    }

    /// <summary>
    /// LUA_REGISTRYINDEX is a constant fixed to Lua 5.4's value here. In xLua it is a static field
    /// that LuaEnv fills from the native library when it starts, so it follows whichever Lua the
    /// library was built with.
    /// </summary>
    public class LuaIndexes
    {
        // Lua 5.4: -LUAI_MAXSTACK - 1000.
        public const int LUA_REGISTRYINDEX = -1001000;
    }

    /// <summary>
    /// A class rather than a namespace, so that both XLua.LuaDLL.Lua and, under "using XLua",
    /// LuaDLL.Lua name the API, as the project's callers do.
    /// </summary>
    public static class LuaDLL
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int lua_CSFunction(IntPtr L);

        public static class Lua
        {
            const string LUADLL = "lua54";
            public const int LUA_MULTRET = -1;
            public const int LUA_RIDX_MAINTHREAD = 1;
            public const int LUA_RIDX_GLOBALS = 2;
            // Registry field holding the table that marks an error raised by luaL_error from C#.
            internal const string ErrorMarkKey = "xlua_csharp_error";

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr luaL_newstate();

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void luaL_openlibs(IntPtr L);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_close(IntPtr L);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_gettop(IntPtr L);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_settop(IntPtr L, int newTop);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_absindex(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_rotate(IntPtr L, int idx, int n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_checkstack(IntPtr L, int n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushvalue(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern LuaTypes lua_type(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_isinteger(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")]
            static extern int lua_toboolean_native(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern UIntPtr lua_rawlen(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_touserdata(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_tothread(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_topointer(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_rawequal(IntPtr L, int idx1, int idx2);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushnil(IntPtr L);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushnumber(IntPtr L, double n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushinteger(IntPtr L, long n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushboolean(IntPtr L, int b);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_getfield(IntPtr L, int idx, string k);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_rawget(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_rawgeti(IntPtr L, int idx, long n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_createtable(IntPtr L, int narr, int nrec);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_getmetatable(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_setfield(IntPtr L, int idx, string k);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_rawset(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_rawseti(IntPtr L, int idx, long n);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_setmetatable(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void lua_callk(IntPtr L, int nargs, int nresults, IntPtr ctx, IntPtr k);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int luaL_ref(IntPtr L, int t);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern void luaL_unref(IntPtr L, int t, int r);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_next(IntPtr L, int idx);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lua_gc(IntPtr L, LuaGCOptions what, int data);

            [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);

            // Macros and xLua's own helpers, on top of the functions above.

            public static void lua_pop(IntPtr L, int n)
            {
                lua_settop(L, -n - 1);
            }

            public static void lua_remove(IntPtr L, int idx)
            {
                lua_rotate(L, idx, -1);
                lua_pop(L, 1);
            }

            public static void lua_newtable(IntPtr L)
            {
                lua_createtable(L, 0, 0);
            }

            public static bool lua_isnil(IntPtr L, int idx)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TNIL;
            }

            public static bool lua_isfunction(IntPtr L, int idx)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TFUNCTION;
            }

            public static bool lua_istable(IntPtr L, int idx)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TTABLE;
            }

            public static bool lua_toboolean(IntPtr L, int idx)
            {
                return lua_toboolean_native(L, idx) != 0;
            }

            public static void lua_pushboolean(IntPtr L, bool b)
            {
                lua_pushboolean(L, b ? 1 : 0);
            }

            public static double lua_tonumber(IntPtr L, int idx)
            {
                return lua_tonumberx(L, idx, IntPtr.Zero);
            }

            public static long lua_toint64(IntPtr L, int idx)
            {
                if (lua_isinteger(L, idx) != 0)
                    return lua_tointegerx(L, idx, IntPtr.Zero);
                return (long)lua_tonumberx(L, idx, IntPtr.Zero);
            }

            /// <summary>
            /// A number that is not whole is truncated here: 2.5 gives 2, through the cast in
            /// lua_toint64. xLua's native xlua_tointeger converts with lua_tointeger, which under
            /// Lua 5.3 and later gives 0 for such a value.
            /// </summary>
            public static int xlua_tointeger(IntPtr L, int idx)
            {
                return (int)lua_toint64(L, idx);
            }

            public static void xlua_pushinteger(IntPtr L, int n)
            {
                lua_pushinteger(L, n);
            }

            public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
            {
                return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);
            }

            public static void lua_call(IntPtr L, int nArgs, int nResults)
            {
                lua_callk(L, nArgs, nResults, IntPtr.Zero, IntPtr.Zero);
            }

            public static void lua_getref(IntPtr L, int reference)
            {
                lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
            }

            public static void lua_unref(IntPtr L, int reference)
            {
                luaL_unref(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
            }

            public static int luaL_ref(IntPtr L)
            {
                return luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            }

            public static void lua_pushstring(IntPtr L, string str)
            {
                if (str == null)
                {
                    lua_pushnil(L);
                    return;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
            }

            public static void xlua_pushasciistring(IntPtr L, string str)
            {
                lua_pushstring(L, str);
            }

            public static void lua_pushstring(IntPtr L, byte[] bytes)
            {
                if (bytes == null)
                {
                    lua_pushnil(L);
                    return;
                }
                lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
            }

            /// <summary>
            /// The bytes of a string (or of a number's text); null for any other value. A number is
            /// converted on a copy, so the slot itself keeps its type (lua_next depends on that).
            /// </summary>
            public static byte[] lua_tobytes(IntPtr L, int idx)
            {
                LuaTypes t = lua_type(L, idx);
                if (t != LuaTypes.LUA_TSTRING && t != LuaTypes.LUA_TNUMBER)
                    return null;
                idx = lua_absindex(L, idx);
                lua_pushvalue(L, idx);
                UIntPtr len;
                IntPtr p = lua_tolstring(L, -1, out len);
                byte[] ret = new byte[(int)len];
                Marshal.Copy(p, ret, 0, ret.Length);
                lua_pop(L, 1);
                return ret;
            }

            public static string lua_tostring(IntPtr L, int idx)
            {
                byte[] bytes = lua_tobytes(L, idx);
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }

            public static bool xlua_is_eq_str(IntPtr L, int idx, string str)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TSTRING && lua_tostring(L, idx) == str;
            }

            /// <summary>
            /// Raises a Lua error with the message. Native Lua may not unwind through C# frames, so
            /// the error is handed back as two results (the error mark, the message) that the Lua
            /// closure around every C# function turns into error(); a C# function returns this value.
            /// </summary>
            public static int luaL_error(IntPtr L, string message)
            {
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, ErrorMarkKey);
                lua_pushstring(L, message);
                return 2;
            }

            /// <summary>
            /// Pushes the error handler kept under the reference and returns its stack slot.
            /// </summary>
            public static int load_error_func(IntPtr L, int reference)
            {
                lua_getref(L, reference);
                return lua_gettop(L);
            }

            /// <summary>
            /// t[k] with t at idx and k on top, run protected: pops k and pushes the value, or pushes
            /// the error message and returns non-zero.
            /// </summary>
            public static int xlua_pgettable(IntPtr L, int idx)
            {
                idx = lua_absindex(L, idx);
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_pgettable");
                lua_pushvalue(L, idx);
                lua_rotate(L, -3, 2);
                return lua_pcall(L, 2, 1, 0);
            }

            /// <summary>
            /// t[k] = v with t at idx and k, v on top, run protected: pops k and v, or leaves the error
            /// message and returns non-zero.
            /// </summary>
            public static int xlua_psettable(IntPtr L, int idx)
            {
                idx = lua_absindex(L, idx);
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_psettable");
                lua_pushvalue(L, idx);
                lua_rotate(L, -4, 2);
                return lua_pcall(L, 3, 0, 0);
            }

            /// <summary>
            /// The builtin module "rapidjson": decode(string) and encode(value[, options]).
            /// </summary>
            public static int LoadRapidJson(IntPtr L)
            {
                return RapidJson.Open(L);
            }

            /// <summary>
            /// The builtin module "protobuf.c": a plain stand-in, an empty module table. The game's
            /// protocol messages are handled by protobuf-net on the C# side.
            /// </summary>
            public static int LoadProtobufC(IntPtr L)
            {
                lua_newtable(L);
                return 1;
            }
        }
    }
}
