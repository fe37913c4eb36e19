/*
 * Publishes the static methods of ComLuaCaller to Lua. __Register fills that type's class table
 * with ten named functions and a constructor, and registers no instance members. Each function is
 * a callback that Lua invokes with its arguments on the stack from index 1. The callback converts
 * those arguments by position, calls the matching ComLuaCaller method, pushes any result and
 * returns how many values it pushed. A C# exception is caught inside the callback and reported as
 * a Lua error carrying the full exception text, so it is raised in Lua instead of passing through
 * the native call.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ComLuaCallerWrap
    {
        public ComLuaCallerWrap()
        {
        }

        public static void __Register(RealStatePtr L)
        {
            // The translator is bound to this Lua state; each callback below looks it up again
            // from L instead of keeping a reference.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(global::ComLuaCaller);
            // With zero counts and null lists, Lua instances of ComLuaCaller get no methods,
            // fields or properties from this wrapper, and only the class-level functions
            // registered below are reachable.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // __CreateInstance is installed as the constructor run when Lua calls the class table.
            Utils.BeginClassRegister(type, L, __CreateInstance, 11, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SendMsg", _m_SendMsg_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "WWWGet", _m_WWWGet_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "WWWPost", _m_WWWPost_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "TryConnectNetwork", _m_TryConnectNetwork_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetStringsSource", _m_SetStringsSource_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DoTweenRotation", _m_DoTweenRotation_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DoTweenText", _m_DoTweenText_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ChangeComma", _m_ChangeComma_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DoFillAmount", _m_DoFillAmount_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "KillDoTweenText", _m_KillDoTweenText_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Marks the method as a native callback, which ahead-of-time builds such as IL2CPP need so
        /// that Lua can call it through a function pointer.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack holding exactly one value creates an instance; any other count
                // skips this block and ends in the invalid-arguments error after the try.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var gen_ret = new global::ComLuaCaller();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ComLuaCaller constructor!");
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendMsg_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Because these are static calls there is no self slot: the integer comes from
                // slot 1, the byte array from slot 2, and the int result is pushed as the single
                // return value.
                int gen_param_0 = LuaAPI.xlua_tointeger(L, 1);
                byte[] gen_param_1 = LuaAPI.lua_tobytes(L, 2);
                int gen_ret = global::ComLuaCaller.SendMsg(gen_param_0, gen_param_1);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_WWWGet_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                string gen_param_0 = LuaAPI.lua_tostring(L, 1);
                // The value in slot 2 is turned into a delegate taking two strings and returning
                // nothing, so the Lua function passed there can be invoked later from C#.
                LuaDelegateType.DlgtVoid_Str_Str gen_param_1 = translator.GetDelegate<LuaDelegateType.DlgtVoid_Str_Str>(L, 2);

                global::ComLuaCaller.WWWGet(gen_param_0, gen_param_1);


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_WWWPost_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                string gen_param_0 = LuaAPI.lua_tostring(L, 1);
                string gen_param_1 = LuaAPI.lua_tostring(L, 2);
                string gen_param_2 = LuaAPI.lua_tostring(L, 3);
                // Three strings come from slots 1 to 3 and the callback from slot 4, converted the
                // same way as in WWWGet.
                LuaDelegateType.DlgtVoid_Str_Str gen_param_3 = translator.GetDelegate<LuaDelegateType.DlgtVoid_Str_Str>(L, 4);

                global::ComLuaCaller.WWWPost(gen_param_0, gen_param_1, gen_param_2, gen_param_3);


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_TryConnectNetwork_xlua_st_(RealStatePtr L)
        {
            try
            {

                // Reads no arguments and pushes nothing, so it returns 0 whatever Lua passed in.
                global::ComLuaCaller.TryConnectNetwork();


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetStringsSource_xlua_st_(RealStatePtr L)
        {
            try
            {
                string gen_param_0 = LuaAPI.lua_tostring(L, 1);

                global::ComLuaCaller.SetStringsSource(gen_param_0);


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DoTweenRotation_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The object in slot 1 is fetched through the translator as a GObject; slots 2 to
                // 4 are Lua numbers narrowed to float.
                FairyGUI.GObject gen_param_0 = (FairyGUI.GObject)translator.GetObject(L, 1, typeof(FairyGUI.GObject));
                float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 2);
                float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 3);
                float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 4);

                global::ComLuaCaller.DoTweenRotation(gen_param_0, gen_param_1, gen_param_2, gen_param_3);


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DoTweenText_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The number of arguments selects the overload, and the branches are tried from
                // six arguments down to four.
                int gen_param_count = LuaAPI.lua_gettop(L);

                // The six-argument form needs a GTextField in slot 1, numbers in slots 2 to 4, and
                // nil or a string in each of slots 5 and 6; any other type fails the match.
                if (gen_param_count == 6 && translator.Assignable<FairyGUI.GTextField>(L, 1) && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TNUMBER && (LuaAPI.lua_isnil(L, 5) || LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TSTRING) && (LuaAPI.lua_isnil(L, 6) || LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TSTRING))
                {
                    FairyGUI.GTextField gen_param_0 = (FairyGUI.GTextField)translator.GetObject(L, 1, typeof(FairyGUI.GTextField));
                    float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 2);
                    float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 3);
                    float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 4);
                    string gen_param_4 = LuaAPI.lua_tostring(L, 5);
                    string gen_param_5 = LuaAPI.lua_tostring(L, 6);

                    var gen_ret = global::ComLuaCaller.DoTweenText(gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4, gen_param_5);
                    // The return value is pushed through the translator as one result, so Lua
                    // holds a reference to the object rather than a copy of a primitive.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                // Same checks as the six-argument form, minus slot 6.
                if (gen_param_count == 5 && translator.Assignable<FairyGUI.GTextField>(L, 1) && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TNUMBER && (LuaAPI.lua_isnil(L, 5) || LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TSTRING))
                {
                    FairyGUI.GTextField gen_param_0 = (FairyGUI.GTextField)translator.GetObject(L, 1, typeof(FairyGUI.GTextField));
                    float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 2);
                    float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 3);
                    float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 4);
                    string gen_param_4 = LuaAPI.lua_tostring(L, 5);

                    var gen_ret = global::ComLuaCaller.DoTweenText(gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4);
                    translator.Push(L, gen_ret);
                    return 1;
                }
                // Example: DoTweenText(field, 0, 100, 1) gives a count of 4, fails the first two
                // branches on count and runs this one; a string in slot 2 fails all three.
                if (gen_param_count == 4 && translator.Assignable<FairyGUI.GTextField>(L, 1) && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TNUMBER)
                {
                    FairyGUI.GTextField gen_param_0 = (FairyGUI.GTextField)translator.GetObject(L, 1, typeof(FairyGUI.GTextField));
                    float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 2);
                    float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 3);
                    float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 4);

                    var gen_ret = global::ComLuaCaller.DoTweenText(gen_param_0, gen_param_1, gen_param_2, gen_param_3);
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }

            // Reached only when no branch matched and no exception was thrown.
            return LuaAPI.luaL_error(L, "invalid arguments to ComLuaCaller.DoTweenText!");
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ChangeComma_xlua_st_(RealStatePtr L)
        {
            try
            {
                // The Lua number is narrowed to float before the call, so values beyond float
                // precision are rounded first.
                float gen_param_0 = (float)LuaAPI.lua_tonumber(L, 1);

                string gen_ret = global::ComLuaCaller.ChangeComma(gen_param_0);
                // The returned string is pushed as a Lua string and counted as one result.
                LuaAPI.lua_pushstring(L, gen_ret);

                return 1;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DoFillAmount_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The object in slot 1 must be a GLoader; the float from slot 2 is passed with it.
                FairyGUI.GLoader gen_param_0 = (FairyGUI.GLoader)translator.GetObject(L, 1, typeof(FairyGUI.GLoader));
                float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 2);

                var gen_ret = global::ComLuaCaller.DoFillAmount(gen_param_0, gen_param_1);
                // The result goes through the translator, the same as the DoTweenText return
                // value.
                translator.Push(L, gen_ret);
                return 1;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_KillDoTweenText_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The Tweener is taken from slot 1 through the translator; nothing is returned to
                // Lua.
                DG.Tweening.Tweener gen_param_0 = (DG.Tweening.Tweener)translator.GetObject(L, 1, typeof(DG.Tweening.Tweener));

                global::ComLuaCaller.KillDoTweenText(gen_param_0);


                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
