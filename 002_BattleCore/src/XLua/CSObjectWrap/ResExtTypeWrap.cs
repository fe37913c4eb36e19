/*
 * Exposes the ResExtType enum to Lua through xLua. __Register installs no instance methods on the
 * enum's object metatable, then fills the Lua class table with each named value and a __CastFrom
 * converter. __CastFrom turns a Lua number or exact name string into a ResExtType and pushes it
 * through the translator, so Lua code can get enum values either by field or by conversion.
 * __Register must run on a state before Lua can reach these fields.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class ResExtTypeWrap 
    {	
        /// <summary>
        /// Looks up the translator that belongs to this Lua state, since every pushed value goes
        /// through it.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All four member counts are zero because the enum has no instance methods, fields or
			// properties to expose.
			Utils.BeginObjectRegister(typeof(ResExtType), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(ResExtType), L, translator, null, null, null, null, null);

		    // The 16 here equals the fifteen named values plus __CastFrom registered below; keep
		    // them in step when adding a value.
		    Utils.BeginClassRegister(typeof(ResExtType), L, null, 16, 0, 0);
			// Each value is stored under its exact C# name, so Lua sees the spelling "Matrial" as
			// written.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Prefab", ResExtType.Prefab);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Texture", ResExtType.Texture);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Matrial", ResExtType.Matrial);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Scriptable", ResExtType.Scriptable);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Shader", ResExtType.Shader);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LightMap", ResExtType.LightMap);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Text", ResExtType.Text);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Xml", ResExtType.Xml);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Bytes", ResExtType.Bytes);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AnimationClip", ResExtType.AnimationClip);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Font", ResExtType.Font);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "VideoClip", ResExtType.VideoClip);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AudioClip", ResExtType.AudioClip);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AudioClipOgg", ResExtType.AudioClipOgg);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AudioClipWav", ResExtType.AudioClipWav);
			
			
			// Registered on the class table, so Lua calls it as ResExtType.__CastFrom(x).
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
			Utils.EndClassRegister(typeof(ResExtType), L, translator);
        }
        
		
		/// <summary>
		/// The attribute marks this as a native Lua callback, as platforms with ahead-of-time
		/// compilation require.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			// A number is cast straight to the enum with no range check, so an integer that
			// matches no named value still yields a ResExtType holding that integer.
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				translator.PushResExtType(L, (ResExtType)LuaAPI.xlua_tointeger(L, 1));
			}
			else if (lua_type == LuaTypes.LUA_TSTRING)
			{
				// Names are compared exactly and in order, so case or spelling differences fall
				// through to the error branch.
				if(LuaAPI.xlua_is_eq_str(L, 1, "Prefab"))
				{
					translator.PushResExtType(L, ResExtType.Prefab);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Texture"))
				{
					translator.PushResExtType(L, ResExtType.Texture);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Matrial"))
				{
					translator.PushResExtType(L, ResExtType.Matrial);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Scriptable"))
				{
					translator.PushResExtType(L, ResExtType.Scriptable);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Shader"))
				{
					translator.PushResExtType(L, ResExtType.Shader);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "LightMap"))
				{
					translator.PushResExtType(L, ResExtType.LightMap);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Text"))
				{
					translator.PushResExtType(L, ResExtType.Text);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Xml"))
				{
					translator.PushResExtType(L, ResExtType.Xml);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Bytes"))
				{
					translator.PushResExtType(L, ResExtType.Bytes);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "AnimationClip"))
				{
					translator.PushResExtType(L, ResExtType.AnimationClip);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Font"))
				{
					translator.PushResExtType(L, ResExtType.Font);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "VideoClip"))
				{
					translator.PushResExtType(L, ResExtType.VideoClip);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "AudioClip"))
				{
					translator.PushResExtType(L, ResExtType.AudioClip);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "AudioClipOgg"))
				{
					translator.PushResExtType(L, ResExtType.AudioClipOgg);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "AudioClipWav"))
				{
					translator.PushResExtType(L, ResExtType.AudioClipWav);
				}
				else 
				{
					// luaL_error raises a Lua error and does not return normally, so no value is
					// pushed.
					return LuaAPI.luaL_error(L, "invalid string for ResExtType!");
				}
			}
			else
			{
				// Any type other than number or string, including nil, is rejected here.
				return LuaAPI.luaL_error(L, "invalid lua type for ResExtType! Expect number or string, got + " + lua_type);
			}
			// Reports the single enum value pushed by whichever branch matched.
			return 1;
        }
	}
}
