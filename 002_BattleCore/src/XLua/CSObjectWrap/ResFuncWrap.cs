/*
 * Exposes the static methods of ResFunc to Lua through xLua. __Register installs each C# callback
 * under its Lua name on the ResFunc class table. At call time each callback reads its arguments
 * off the Lua stack by position, converts them, forwards them to the matching ResFunc method and
 * pushes any result back. No instance members are registered, so Lua reaches ResFunc only through
 * the class table and its constructor. Methods with optional trailing parameters pick a form by
 * argument count and type and fill in defaults; the rest read fixed positions with no checks, and
 * every C# exception becomes a Lua error carrying the exception text.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using UnityEngine.SceneManagement;
    using UnityEngine;
    using ElsaNo;
    using LuaAPI = XLua.LuaDLL.Lua;

    /// <summary>
    /// Holds no state of its own: every callback is static and takes the raw Lua state pointer, so
    /// one set of callbacks serves any Lua state whose translator is in the pool.
    /// </summary>
    public class ResFuncWrap
    {
        public ResFuncWrap()
        {
        }

        /// <summary>
        /// Builds the Lua-side class table for ResFunc and must run before Lua code touches
        /// ResFunc. The strings given to RegisterFunc are the exact names Lua must use, including
        /// the spellings ReadMatrialForLua and UnloadUnUseResources; renaming one here breaks its
        /// Lua callers with no compile error.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            // The translator is looked up per Lua state and performs the conversions between Lua
            // values and C# objects that the callbacks rely on.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ResFunc);
            // Object registration is opened and closed with all counts zero and null tables, so no
            // instance methods, fields or properties are registered for ResFunc objects here.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // __CreateInstance becomes the constructor Lua reaches through the class table; each
            // RegisterFunc below adds one static function to the class part of the registration
            // (CLS_IDX) before EndClassRegister finishes it.
            Utils.BeginClassRegister(type, L, __CreateInstance, 18, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadPrefabForLua", _m_ReadPrefabForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadPrefabSyncForLua", _m_ReadPrefabSyncForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadTextureForLua", _m_ReadTextureForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadMatrialForLua", _m_ReadMatrialForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadShaderForLua", _m_ReadShaderForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadTextAssetForLua", _m_ReadTextAssetForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadTextAssetSyncForLua", _m_ReadTextAssetSyncForLua_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddLifeRef", _m_AddLifeRef_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AssetBundleName2FilePath", _m_AssetBundleName2FilePath_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnloadBundleOnly", _m_UnloadBundleOnly_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadSprites", _m_ReadSprites_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadUIList", _m_ReadUIList_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadUI", _m_ReadUI_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnloadUI", _m_UnloadUI_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadScene", _m_ReadScene_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnloadAsset", _m_UnloadAsset_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnloadUnUseResources", _m_UnloadUnUseResources_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Constructor callback for Lua. The MonoPInvokeCallback attribute, carried by every
        /// callback in this class, marks the static method as one the native Lua runtime calls back
        /// into, which ahead-of-time compiled platforms require.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A call through the class table passes the table itself as the only argument, so
                // a stack height of exactly 1 means a parameterless construction; any extra
                // argument falls through to the invalid-arguments error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    ResFunc gen_ret = new ResFunc();
                    // The new object is handed to the translator to push onto the Lua stack, and
                    // the 1 returned tells Lua there is one result.
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (Exception gen_e)
            {
                // An exception from the constructor is reported to Lua as an error whose message
                // holds the full exception text, including its stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the stack height is not 1.
            return LuaAPI.luaL_error(L, "invalid arguments to ResFunc constructor!");
        }

        /// <summary>
        /// Lua signature (operator, path, assetBundleName, callback). Arguments are read by
        /// position with no count or type check, so a missing trailing argument is read as nil
        /// rather than rejected.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadPrefabForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The first argument may be any Lua value; the translator converts it to a plain
                // object, which ResFunc receives as the operator.
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                System.String _path = LuaAPI.lua_tostring(L, 2);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 3);
                // The Lua function is turned into a ResFunc.LoadPrefabDoneHandler delegate so
                // ResFunc can call back into Lua when loading is done; the delegate's parameters
                // are defined on ResFunc.
                ResFunc.LoadPrefabDoneHandler _callBack = translator.GetDelegate<ResFunc.LoadPrefabDoneHandler>(L, 4);
                System.Int32 gen_ret = ResFunc.ReadPrefabForLua(_operator, _path, _assetBundleName, _callBack);
                // Whatever int ResFunc returns is pushed back unchanged as a Lua integer and is
                // the single result of the Lua call.
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Same argument layout as ReadPrefabForLua, but the callback is a plain Action taking a
        /// GameObject and an int, so the Lua function is called with those two values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadPrefabSyncForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                System.String _path = LuaAPI.lua_tostring(L, 2);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 3);
                System.Action<UnityEngine.GameObject, System.Int32> _callBack = translator.GetDelegate<System.Action<UnityEngine.GameObject, System.Int32>>(L, 4);
                System.Int32 gen_ret = ResFunc.ReadPrefabSyncForLua(_operator, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Texture2D variant of the same four-argument pattern; the Lua callback receives the
        /// texture and an int.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadTextureForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                System.String _path = LuaAPI.lua_tostring(L, 2);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 3);
                System.Action<UnityEngine.Texture2D, System.Int32> _callBack = translator.GetDelegate<System.Action<UnityEngine.Texture2D, System.Int32>>(L, 4);
                System.Int32 gen_ret = ResFunc.ReadTextureForLua(_operator, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Material variant of the four-argument pattern; the Lua-side name keeps the spelling
        /// ReadMatrialForLua registered above.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadMatrialForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                System.String _path = LuaAPI.lua_tostring(L, 2);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 3);
                System.Action<UnityEngine.Material, System.Int32> _callBack = translator.GetDelegate<System.Action<UnityEngine.Material, System.Int32>>(L, 4);
                System.Int32 gen_ret = ResFunc.ReadMatrialForLua(_operator, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Shader variant of the four-argument pattern; the Lua callback receives the shader and an
        /// int.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadShaderForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                System.String _path = LuaAPI.lua_tostring(L, 2);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 3);
                System.Action<UnityEngine.Shader, System.Int32> _callBack = translator.GetDelegate<System.Action<UnityEngine.Shader, System.Int32>>(L, 4);
                System.Int32 gen_ret = ResFunc.ReadShaderForLua(_operator, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Takes five arguments: the ResExtType at index 2 shifts path, bundle name and callback
        /// one slot to the right compared with the prefab readers, so Lua callers must pass the
        /// type second.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadTextAssetForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                // Get converts the value at index 2 into a ResExtType through the translator; no
                // Assignable check runs first.
                ResExtType _extType;translator.Get(L, 2, out _extType);
                System.String _path = LuaAPI.lua_tostring(L, 3);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 4);
                System.Action<UnityEngine.TextAsset, System.Int32> _callBack = translator.GetDelegate<System.Action<UnityEngine.TextAsset, System.Int32>>(L, 5);
                System.Int32 gen_ret = ResFunc.ReadTextAssetForLua(_operator, _extType, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Same five-argument layout as ReadTextAssetForLua; only the callback type differs, being
        /// ResFunc.LoadTextAssetDoneHandler.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadTextAssetSyncForLua_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                ResExtType _extType;translator.Get(L, 2, out _extType);
                System.String _path = LuaAPI.lua_tostring(L, 3);
                System.String _assetBundleName = LuaAPI.lua_tostring(L, 4);
                ResFunc.LoadTextAssetDoneHandler _callBack = translator.GetDelegate<ResFunc.LoadTextAssetDoneHandler>(L, 5);
                System.Int32 gen_ret = ResFunc.ReadTextAssetSyncForLua(_operator, _extType, _path, _assetBundleName, _callBack);
                LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Forwards (operator, assetBundleName) to ResFunc and returns 0, so the Lua call yields no
        /// values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_AddLifeRef_xlua_st_(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
			    System.String _assetBundleName = LuaAPI.lua_tostring(L, 2);
			    ResFunc.AddLifeRef( _operator, _assetBundleName );
			    return 0;
			}
			catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// A pure string mapping: it needs no translator, reads one string from index 1 and pushes
        /// ResFunc's string result back to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_AssetBundleName2FilePath_xlua_st_(IntPtr L)
        {
            try {
                System.String _assetBundleFileName = LuaAPI.lua_tostring(L, 1);
                System.String gen_ret = ResFunc.AssetBundleName2FilePath( _assetBundleFileName );
                LuaAPI.lua_pushstring(L, gen_ret);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Two Lua forms: (bundleName, isAdditive) and (bundleName). For example UnloadBundleOnly
        /// with only a name is forwarded as UnloadBundleOnly(name, false).
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_UnloadBundleOnly_xlua_st_(IntPtr L)
        {
            try
            {
                // The argument count picks the form, and each test also requires an exact count,
                // so the order of the two tests does not change which one matches.
                int gen_param_count = LuaAPI.lua_gettop(L);
                // lua_isnil lets a nil name through, which lua_tostring then reads as a null
                // string; a number in the name slot fails the LUA_TSTRING test even though Lua
                // could convert it.
                if (gen_param_count == 2 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TBOOLEAN)
                {
                    System.String _bundleName = LuaAPI.lua_tostring(L, 1);
                    // Guarded by the LUA_TBOOLEAN test, so only true or false reach here; nil or 0
                    // as the second argument does not select this form.
                    System.Boolean _isAdditive = LuaAPI.lua_toboolean(L, 2);
                    ResFunc.UnloadBundleOnly(_bundleName, _isAdditive);
                    return 0;
                }
                if (gen_param_count == 1 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    System.String _bundleName = LuaAPI.lua_tostring(L, 1);
                    ResFunc.UnloadBundleOnly(_bundleName, false);
                    return 0;
                }
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when no form matches, for example with three arguments or a number where the
            // bundle name goes.
            return LuaAPI.luaL_error(L, "invalid arguments to ResFunc.UnloadBundleOnly!");
        }

        /// <summary>
        /// Accepts (operator, path, callback, isPacker) or (operator, path, callback); the
        /// three-argument form passes isPacker as false. Every argument is type-checked before
        /// conversion, so a wrong type ends in the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadSprites_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                // Index 1 is tested against object, the widest type, so the path, callback and
                // boolean tests do most of the filtering.
                if (gen_param_count == 4 && translator.Assignable<System.Object>(L, 1) && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<Action<UnityEngine.Sprite[]>>(L, 3) && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN)
                {
                    System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                    System.String _path = LuaAPI.lua_tostring(L, 2);
                    // The Lua callback receives the loaded sprites as one array.
                    System.Action<UnityEngine.Sprite[]> _callback = translator.GetDelegate<System.Action<UnityEngine.Sprite[]>>(L, 3);
                    System.Boolean _isPacker = LuaAPI.lua_toboolean(L, 4);
                    ResFunc.ReadSprites(_operator, _path, _callback, _isPacker);
                    return 0;
                }
                if (gen_param_count == 3 && translator.Assignable<System.Object>(L, 1) && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<Action<UnityEngine.Sprite[]>>(L, 3))
                {
                    System.Object _operator = (System.Object)translator.GetObject(L, 1, typeof(System.Object));
                    System.String _path = LuaAPI.lua_tostring(L, 2);
                    System.Action<UnityEngine.Sprite[]> _callback = translator.GetDelegate<System.Action<UnityEngine.Sprite[]>>(L, 3);
                    ResFunc.ReadSprites(_operator, _path, _callback, false);
                    return 0;
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any count other than 3 or 4, or when a value fails its type test.
            return LuaAPI.luaL_error(L, "invalid arguments to ResFunc.ReadSprites!");
        }

        /// <summary>
        /// Takes (data, callback) by position with no checks; data must convert to an ElsaNo.UICfg
        /// array, and the callback is a parameterless Action.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadUIList_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find( L );
                // The translator is asked for a UICfg array directly, so the conversion of the Lua
                // value at index 1 is left entirely to it.
                ElsaNo.UICfg[] _data = (ElsaNo.UICfg[])translator.GetObject(L, 1, typeof(ElsaNo.UICfg[]));
                System.Action _callback = translator.GetDelegate<System.Action>(L, 2);
                ResFunc.ReadUIList( _data, _callback );
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Three Lua forms by count: (uiName, path, callback, isFromAssetBundle), (uiName, path,
        /// callback) and (uiName, path). Missing values become a null callback and
        /// isFromAssetBundle false, so a call with only a name and a path is forwarded as
        /// ReadUI(name, path, null, false).
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadUI_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                // uiName and path may each be nil; Assignable<Action> tests whether index 3 can
                // become a parameterless Action, and index 4 must be a real boolean.
                if (gen_param_count == 4 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<Action>(L, 3) && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN)
                {
                    System.String _uiName = LuaAPI.lua_tostring(L, 1);
                    System.String _path = LuaAPI.lua_tostring(L, 2);
                    System.Action _callback = translator.GetDelegate<System.Action>(L, 3);
                    System.Boolean _isFromAssetBundle = LuaAPI.lua_toboolean(L, 4);
                    ResFunc.ReadUI(_uiName, _path, _callback, _isFromAssetBundle);
                    return 0;
                }
                if (gen_param_count == 3 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<Action>(L, 3))
                {
                    System.String _uiName = LuaAPI.lua_tostring(L, 1);
                    System.String _path = LuaAPI.lua_tostring(L, 2);
                    System.Action _callback = translator.GetDelegate<System.Action>(L, 3);
                    ResFunc.ReadUI(_uiName, _path, _callback, false);
                    return 0;
                }
                if (gen_param_count == 2 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    System.String _uiName = LuaAPI.lua_tostring(L, 1);
                    System.String _path = LuaAPI.lua_tostring(L, 2);
                    // The two-argument form passes null as the callback, so Lua gets no completion
                    // call from this form.
                    ResFunc.ReadUI(_uiName, _path, null, false);
                    return 0;
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for fewer than 2 or more than 4 arguments, or a value of the wrong type.
            return LuaAPI.luaL_error(L, "invalid arguments to ResFunc.ReadUI!");
        }

        /// <summary>
        /// Reads uiName and path as strings at indices 1 and 2 with no checks, so nil or missing
        /// values are forwarded as null.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_UnloadUI_xlua_st_(IntPtr L)
        {
            try {
                System.String _uiName = LuaAPI.lua_tostring(L, 1);
                System.String _path = LuaAPI.lua_tostring(L, 2);
                ResFunc.UnloadUI( _uiName, _path );
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Four Lua forms by count, from (sceneName, progress, complete, mode) down to (sceneName).
        /// Omitted callbacks become null and an omitted mode becomes LoadSceneMode.Additive; for
        /// example a call with a name and a progress function is forwarded as ReadScene(name,
        /// progress, null, Additive).
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReadScene_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                // Both delegate slots are tested with Assignable against the ResFunc handler
                // types, and index 4 must be assignable to LoadSceneMode before any conversion
                // happens.
                if (gen_param_count == 4 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && translator.Assignable<ResFunc.LoadProgressHandler>(L, 2) && translator.Assignable<ResFunc.LoadSceneCompleteHandler>(L, 3) && translator.Assignable<UnityEngine.SceneManagement.LoadSceneMode>(L, 4))
                {
                    System.String _sceneName = LuaAPI.lua_tostring(L, 1);
                    ResFunc.LoadProgressHandler _progressCallback = translator.GetDelegate<ResFunc.LoadProgressHandler>(L, 2);
                    ResFunc.LoadSceneCompleteHandler _completeCallback = translator.GetDelegate<ResFunc.LoadSceneCompleteHandler>(L, 3);
                    UnityEngine.SceneManagement.LoadSceneMode _loadSceneMode;
                    // The mode has already passed the Assignable test above; Get reads it out into
                    // the local enum.
                    translator.Get<UnityEngine.SceneManagement.LoadSceneMode>(L, 4, out _loadSceneMode);
                    ResFunc.ReadScene(_sceneName, _progressCallback, _completeCallback, _loadSceneMode);
                    return 0;
                }
                if (gen_param_count == 3 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && translator.Assignable<ResFunc.LoadProgressHandler>(L, 2) && translator.Assignable<ResFunc.LoadSceneCompleteHandler>(L, 3))
                {
                    System.String _sceneName = LuaAPI.lua_tostring(L, 1);
                    ResFunc.LoadProgressHandler _progressCallback = translator.GetDelegate<ResFunc.LoadProgressHandler>(L, 2);
                    ResFunc.LoadSceneCompleteHandler _completeCallback = translator.GetDelegate<ResFunc.LoadSceneCompleteHandler>(L, 3);
                    // When Lua omits the mode, Additive is used, not Unity's own default of Single
                    // for scene loading.
                    ResFunc.ReadScene(_sceneName, _progressCallback, _completeCallback, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    return 0;
                }
                if (gen_param_count == 2 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING) && translator.Assignable<ResFunc.LoadProgressHandler>(L, 2))
                {
                    System.String _sceneName = LuaAPI.lua_tostring(L, 1);
                    ResFunc.LoadProgressHandler _progressCallback = translator.GetDelegate<ResFunc.LoadProgressHandler>(L, 2);
                    ResFunc.ReadScene(_sceneName, _progressCallback, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    return 0;
                }
                if (gen_param_count == 1 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    System.String _sceneName = LuaAPI.lua_tostring(L, 1);
                    ResFunc.ReadScene(_sceneName, null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    return 0;
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for zero arguments, more than four, or a value of the wrong type in any
            // position.
            return LuaAPI.luaL_error(L, "invalid arguments to ResFunc.ReadScene!");
        }

        /// <summary>
        /// Converts index 1 to a UnityEngine.Object and hands it to ResFunc; no type check precedes
        /// the conversion, and nothing is returned to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_UnloadAsset_xlua_st_(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find( L );
                UnityEngine.Object _asset = (UnityEngine.Object)translator.GetObject(L, 1, typeof(UnityEngine.Object));
                ResFunc.UnloadAsset( _asset );
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Takes no arguments, ignores any that Lua passes, and returns no values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_UnloadUnUseResources_xlua_st_(IntPtr L)
        {
            try
            {
                ResFunc.UnloadUnUseResources();
                return 0;
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
