/// <summary>
/// Declares delegate signatures that C# code uses to call Lua functions, each marked with xLua's
/// CSharpCallLua attribute so xLua can bind a Lua function to that delegate type when C# reads it
/// from Lua. Names list the return type first, then the parameter types in order. The class holds
/// no state, and callers use the delegates as nested types such as LuaDelegateType.DlgtVoid.
/// </summary>
public class LuaDelegateType
{
    public LuaDelegateType() { }

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid();

    [XLua.CSharpCallLua]
    public delegate XLua.LuaTable DlgtLuaTable();

    [XLua.CSharpCallLua]
    public delegate XLua.LuaFunction DlgtLuaFunc();

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Obj(object obj1);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Bool(bool b);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_String(string str1);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_LuaTable(XLua.LuaTable lt);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_StageType(GameStageType gameStageType);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Str_Str(string str1, string str2);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Obj_Obj(object obj1, object obj2);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Int_Int(int val1, int val2);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Int_String(int val1, string val2);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_LuaTab_GComp(XLua.LuaTable lt, FairyGUI.GComponent gCom);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_Obj_Obj_Obj(object obj1, object obj2, object obj3);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_ListInt(System.Collections.Generic.List<int> l);

    /// <summary>
    /// Despite the String in its name, the first parameter is an int, so callers must pass an int
    /// id along with the LuaEventMgr.EventDelegate.
    /// </summary>
    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_StringEventDelegate(int str1, LuaEventMgr.EventDelegate eventDelegate);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_LuaTab_LuaTab(XLua.LuaTable lt1, XLua.LuaTable lt2);

    [XLua.CSharpCallLua]
    public delegate void DlgtVoid_String_LuaTable(string v1, XLua.LuaTable lt);

    // luaMessageCenter委托定义
    [XLua.CSharpCallLua]
    public delegate void HanleMsgDelegate(int msgId, int msgIndex, byte[] msgBuf);

    [XLua.CSharpCallLua]
    public delegate object DlgtObject_Int_Int(int val1, int val2);

    [XLua.CSharpCallLua]
    public delegate object DlgtObject_Str_Str(string val1, string val2);

    /// <summary>
    /// This delegate returns string, not object, so the Lua function's result is converted to a
    /// string for the C# caller.
    /// </summary>
    [XLua.CSharpCallLua]
    public delegate string DlgtObject_Str_Strs(string val1, string[] val2);

    [XLua.CSharpCallLua]
    public delegate XLua.LuaTable DlgtLuaTable_Str(string str1);
}
