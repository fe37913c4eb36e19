/*
 * Stores named game attributes as a boxed value plus a VarType code. Each GameAttr's typed setters
 * overwrite both the value and the type code, and its typed getters convert whatever is stored
 * through System.Convert. GameAttrList keys attributes by name in a SortedList and reports bad
 * input through Debugger logging instead of throwing. VarType supplies the codes 2 to 7 that the
 * list's range check depends on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏属性值
/// </summary>
public class GameAttr
{
    ///属性名称
    private string m_sName = "";
    ///属性类型
    private int m_nType = VarType.Int;
    ///属性值
    private object m_Value = 0;

    /// <summary>
    /// Leaves the defaults: empty name, type Int, value 0.
    /// </summary>
    public GameAttr()
    {
    }

    public GameAttr(string name)
    {
        m_sName = name;
    }

    public GameAttr(string name, int type, object value)
    {
        m_sName = name;
        m_nType = type;
        m_Value = value;
    }

    public override string ToString()
    {
        string strType = "";
        switch (m_nType)
        {
            case VarType.Int:
                strType = "int_";
                break;
            case VarType.Int64:
                strType = "int64_";
                break;
            case VarType.Float:
                strType = "float_";
                break;
            case VarType.Double:
                strType = "double_";
                break;
            case VarType.String:
                strType = "string_";
                break;
        }
        // Builds type prefix, name and value, so name "hp", Int, 5 gives "int_hp_5". Object has no
        // case, so it gets no prefix and gives "hp_5".
        strType = strType + m_sName + "_" + m_Value.ToString();
        return strType;
    }

    ///属性名称
    public string Name
    {
        get { return m_sName; }
    }

    ///属性类型
    public int Type
    {
        get { return m_nType; }
    }

    ///整型值
    public int IntVal
    {
        // Converts rather than casts, so a stored float 2.7f reads back as 3 and a stored string
        // "12" parses to 12.
        get { return Convert.ToInt32(m_Value); }
        set { m_nType = VarType.Int; m_Value = value; }
    }

    //浮点值
    public float FloatVal
    {
        get { return Convert.ToSingle(m_Value); }
        set { m_nType = VarType.Float; m_Value = value; }
    }

    //字符串值
    public string StringVal
    {
        get { return Convert.ToString(m_Value); }
        set { m_nType = VarType.String; m_Value = value; }
    }

    ///长整形
    public long Int64Val
    {
        get { return Convert.ToInt64(m_Value); }
        set { m_nType = VarType.Int64; m_Value = value; }
    }

    ///double
    public double DoubleVal
    {
        get { return Convert.ToDouble(m_Value); }
        set { m_nType = VarType.Double; m_Value = value; }
    }

    ///object
    public object ObjectVal
    {
        get { return m_Value; }
        set { m_nType = VarType.Object; m_Value = value; }
    }
}

/// <summary>
/// 游戏属性列表
/// </summary>
public class GameAttrList
{
    //游戏属性队列
    private SortedList<string, GameAttr> m_List = new SortedList<string, GameAttr>();

    public GameAttrList()
    {
    }

    public void AddAttr(string name, int type, object value)
    {
        // Relies on Int being the lowest code and Object the highest, so type 1 or 8 is logged and
        // not added.
        if (type < VarType.Int || type > VarType.Object)
        {
            Debugger.LogFormat("AddAttr Error {0} {1} {2}", name, type, value);
        }
        else if (string.IsNullOrEmpty(name))
        {
            Debugger.LogFormat("AddAttr Error {0} is null", name);
        }
        else if (m_List.ContainsKey(name))
        {
            // A duplicate name keeps the first attribute; the new value is discarded.
            Debugger.LogFormat("AddAttr Error {0} is already Added", name);
        }
        else
        {
            m_List.Add(name, new GameAttr(name, type, value));
        }
    }

    public void ClearAttr()
    {
        m_List.Clear();
    }

    public GameAttr this[string name]
    {
        // There is no setter, so entries are only created through AddAttr. Callers must check for
        // null, since a missing name only logs.
        get
        {
            if (m_List.ContainsKey(name))
            {
                return m_List[name];
            }
            else 
            {
                Debugger.LogFormat("No Attr {0}", name);
                return null;
            }
        }
    }
}

/// <summary>
/// 变量类型常量定义
/// </summary>
public class VarType
{
    //int变量
    public const int Int = 2;
    //GameFloat变量
    public const int Float = 3;
    //string变量
    public const int String = 4;
    //64位整数
    public const int Int64 = 5;
    //double变量
    public const int Double = 6;
    //物体
    public const int Object = 7;
}
