/*
 * Owns the single Lua environment and bridges C# to global Lua functions. Init builds the
 * environment, registers the protobuf.c and rapidjson built-ins, picks a script search path by
 * bundle mode and requires GameStart, after which the static Inited flag is set. Every other
 * method needs Init to have run, since each one reads from _luaEnv. Most wrappers fetch a global
 * by name and convert it to a delegate on each call, while network handling, text lookup and the
 * request-map toggle keep their delegates after the first lookup.
 */
using System.Collections.Generic;
using GameFramework;
using LitJson;
using XLua;
using UnityEngine.Profiling;

public class LuaMgr : Singleton<LuaMgr>
{
    private LuaEnv _luaEnv;
    /// <summary>
    /// Static, so other code can check readiness without touching the singleton; it is set at the
    /// end of Init.
    /// </summary>
    public static bool Inited = false;
    private LuaDelegateType.HanleMsgDelegate _hanleMsgDelegate;
    private LuaDelegateType.DlgtVoid_StageType _loadSceneDone;
    private LuaDelegateType.DlgtLuaTable _callLuaRtLuaTable;
    private LuaDelegateType.DlgtObject_Str_Strs _callGetLan = null;
    private LuaDelegateType.DlgtVoid_Bool _callGetReqMap = null;

    /// <summary>
    /// Holds argument-free language text keyed by id and is created lazily on the first GetLan
    /// call.
    /// </summary>
    private Dictionary<string, string> _langCache;

    public void Init()
    {
        Profiler.BeginSample("[Debug]LuaMgrInit  new LuaEnv()");
        _luaEnv = new LuaEnv();
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]LuaMgrInit  _luaEnv.AddBuildin protobuf.c");
        // Built-ins are registered before any require, so scripts loaded afterwards can require
        // these module names.
        _luaEnv.AddBuildin("protobuf.c", LuaDLL.Lua.LoadProtobufC);
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]LuaMgrInit  _luaEnv.AddBuildin rapidjson");
        _luaEnv.AddBuildin("rapidjson", LuaDLL.Lua.LoadRapidJson);
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]LuaMgrInit  AddSearchPath");
        // Asset-bundle mode searches the /lua/ folder; otherwise the /_LuaScripts/ folder is used.
        if (ElsaNo.ResMgr.IS_AB_MODE)
        {
            Tools.AddSearchPath(_luaEnv, "/lua/");
        }
        else
        {
            Tools.AddSearchPath(_luaEnv, "/_LuaScripts/");
        }
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]LuaMgrInit  _luaEnv.Require GameStart");
        // Requiring GameStart runs the Lua entry script; Inited is set only if this returns
        // without throwing.
        Tools.Require(_luaEnv, "GameStart");
        Profiler.EndSample();

        Inited = true;
    }

    public void CallFunc(string func)
    {
        // The name is compiled as Lua source with "()" appended, so it may be any callable
        // expression such as a table field, but no arguments can be passed.
        _luaEnv.DoString(func + "()");
    }

    public T GetFuncByName<T>(string funcName)
    {
        // Reads a global of any convertible type; the type argument decides which delegate or
        // value xLua produces.
        return _luaEnv.Global.Get<T>(funcName);
    }
    
    public void HandleServerMsg(int msgId, int msgIndex, byte[] msBytes)
    {
        if (_hanleMsgDelegate == null)
        {
            // Looked up once and reused for every later message.
            _hanleMsgDelegate = _luaEnv.Global.Get<LuaDelegateType.HanleMsgDelegate>("HandleRecvNetworkMsg");
        }
        _hanleMsgDelegate(msgId, msgIndex, msBytes);
    }

    /// <summary>
    /// Results are cached by lanId only for calls without args; calls with args always build
    /// fresh text.
    /// </summary>
    public string GetLan(string lanId, string[] args)
    {        
        if (_langCache == null)
            _langCache = new Dictionary<string, string>();
        
        string cachedStr;        
        // A null array and an empty array both count as no arguments, so either form can be served
        // from the cache.
        bool noArgs = args == null || args.Length == 0;
        if (noArgs && _langCache.TryGetValue(lanId, out cachedStr))
        {
            return cachedStr;
        }
        else
        {
            if (_callGetLan == null)
            {
                _callGetLan = _luaEnv.Global.Get<LuaDelegateType.DlgtObject_Str_Strs>("GetLan");
            }

            var retStr = _callGetLan(lanId, args);
            // Nothing here removes cache entries, so an id keeps the first argument-free text Lua
            // returned for it.
            if (noArgs)
                _langCache[lanId] = retStr;

            return retStr;
        }
    }

    public string GetLan(string lanId)
    {
        // Takes the same cached path as GetLan with no arguments.
        return GetLan(lanId, null);
    }

    public void ShowReqMap(bool bShow)
    {
        if (_callGetReqMap == null)
        {
            // Cached after the first lookup, like the message handler.
            _callGetReqMap = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Bool>("OnShowReqMap");
        }

        _callGetReqMap(bShow);
    }

    public void DispatchLuaEvent(string eventId, string param1)
    {
        // Looked up on every dispatch; the returned object is discarded.
        var luaDispatcher = _luaEnv.Global.Get<LuaDelegateType.DlgtObject_Str_Str>("DispatchEvent");
        luaDispatcher(eventId, param1);
    }

    public void VoidCallFunc(string funcName)
    {
        // Each call repeats the global lookup, so a Lua function that is redefined later is picked
        // up by the next call.
        LuaDelegateType.DlgtVoid tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid>(funcName);
        tmp();
    }

    public void VoidCallFunc(string funcName, int value)
    {
        // Both the int and the long overloads box the value into the same object-taking delegate
        // type.
        LuaDelegateType.DlgtVoid_Obj tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Obj>(funcName);
        tmp(value);
    }

    public void VoidCallFunc(string funcName, long value)
    {
        var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Obj>(funcName);
        tmp(value);
    }

    public void VoidCallFunc(string funcName, string str)
    {
        LuaDelegateType.DlgtVoid_String tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_String>(funcName);
        tmp(str);
    }

    public void VoidCallFunc(string funcName, GameStageType stageType)
    {
        LuaDelegateType.DlgtVoid_StageType tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_StageType>(funcName);
        tmp(stageType);
    }
    
    public void VoidCallFunc(string funcName, LuaTable value)
    {
        LuaDelegateType.DlgtVoid_Obj tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Obj>(funcName);
        tmp(value);
    }

    public LuaTable LuaTableCallFunc(string funcName)
    {
       var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtLuaTable>(funcName);
       LuaTable retTable = tmp();
        return retTable;
    }

    public LuaTable LuaTableCallFunc(string funcName, string args)
    {
        var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtLuaTable_Str>(funcName);
        LuaTable retTable = tmp(args);
        return retTable;
    }

    public void VoidCallFunc(string funcName, int val1, int val2)
    {
        LuaDelegateType.DlgtVoid_Int_Int tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Int_Int>(funcName);
        tmp(val1, val2);
    }

    public object ObjectCallFunc(string funcName, int val1, int val2)
    {
        var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtObject_Int_Int>(funcName);
        var retObj = tmp(val1, val2);
        return retObj;
    }

    public object ObjectCallFunc(string funcName, int val1)
    {
        var tmp = _luaEnv.Global.Get<System.Func<int, object>>(funcName);
        return tmp(val1);
    }

    public object ObjectCallFunc(string funcName, string val1, string val2)
    {
        var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtObject_Str_Str>(funcName);
        var retObj = tmp(val1, val2);
        return retObj;
    }

    public void VoidCallFunc(string funcName, object obj1, object obj2)
    {
        LuaDelegateType.DlgtVoid_Obj_Obj tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Obj_Obj>(funcName);
        tmp(obj1, obj2);
    }

    public void VoidCallFunc<T1, T2>(string funcName, T1 val1, T2 val2)
    {
        // The generic overloads build Action delegates from the caller's type arguments, so the
        // Lua function receives values converted from T1, T2 and T3.
        var tmp = _luaEnv.Global.Get<System.Action<T1, T2>>(funcName);
        tmp(val1, val2);
    }

    public void VoidCallFunc<T1, T2, T3>(string funcName, T1 val1, T2 val2, T3 val3)
    {
        var tmp = _luaEnv.Global.Get<System.Action<T1, T2, T3>>(funcName);
        tmp(val1, val2, val3);
    }

    public void VoidCallFunc(string funcName, object obj1, object obj2, object obj3)
    {
        LuaDelegateType.DlgtVoid_Obj_Obj_Obj tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Obj_Obj_Obj>(funcName);
        tmp(obj1, obj2, obj3);
    }

    public LuaFunction LuaFuncCallFunc(string funcName)
    {
        var tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtLuaFunc>(funcName);
        // Returns the Lua function that the named function itself returns, not the named function.
        LuaFunction retFunc = tmp();
        return retFunc;
    }

    public LuaTable CreateLuaTable()
    {
        // Running "return {}" yields one result, a new empty table, which is taken from index 0 of
        // the returned array.
        LuaTable retTable = (LuaTable)_luaEnv.DoString("return {}")[0];
        return retTable;
    }

    public void VoidCallFunc(string funcName, bool b)
    {
        LuaDelegateType.DlgtVoid_Bool tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Bool>(funcName);
        tmp(b);
    }

    public void VoidCallFunc(string funcName, int val1, string val2)
    {
        LuaDelegateType.DlgtVoid_Int_String tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_Int_String>(funcName);
        tmp(val1, val2);
    }

    public void VoidCallFunc(string funcName, List<int> units)
    {
        LuaDelegateType.DlgtVoid_ListInt tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_ListInt>(funcName);
        tmp(units);
    }

    public void VoidCallFunc(string funcName, int v1, LuaEventMgr.EventDelegate eventDelegate)
    {
        LuaDelegateType.DlgtVoid_StringEventDelegate tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_StringEventDelegate>(funcName);
        tmp(v1, eventDelegate);
    }

    public void VoidCallFunc(string funcName, string v1, LuaTable v2)
    {
        LuaDelegateType.DlgtVoid_String_LuaTable tmp = _luaEnv.Global.Get<LuaDelegateType.DlgtVoid_String_LuaTable>(funcName);
        tmp(v1, v2);
    }
}
