/*
 * Abstract base for a FairyGUI view. It holds the view's package name, resource name and created
 * GObject, and declares the hooks each view implements for init, dispose and registering or
 * removing listeners. Show has an empty default.
 */
using System.Diagnostics;
using FairyGUI;
using UnityEngine;


public abstract class UIBase
{
    /// <summary>
    /// The backing fields are hidden from the debugger so only the properties show.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_strPkgName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_strUIResName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GObject m_GObjUI;

    /// <summary>
    /// These properties are plain get/set with no checks, so any caller may replace the values at
    /// any time.
    /// </summary>
    public string PackageName
    {
        get
        {
            return m_strPkgName;
        }
        set
        {
            m_strPkgName = value;
        }
    }
    public string UIResName
    {
        get
        {
            return m_strUIResName;
        }
        set
        {
            m_strUIResName = value;
        }
    }
    public GObject ObjUI
    {
        get
        {
            return m_GObjUI;
        }
        // The setter does not dispose the previous GObject.
        set
        {
            m_GObjUI = value;
        }
    }

    /// <summary>
    /// 视图组件加载完成，在主要模块初始化
    /// </summary>
    /// <param name="gComp"></param>
    public abstract void OnInit(GComponent gComp);

    /// <summary>
    /// 卸载视图之前释放一些资源
    /// </summary>
    public abstract void OnDispose();
   
    /// <summary>
    /// 添加事件监听，不能再OnInit添加，不同的ui显隐生命周期不同
    /// </summary>
    public abstract void AddRegister();

    /// <summary>
    /// 取消事件监听
    /// </summary>
    public abstract void RemoveRegister();

    /// <summary>
    /// 打开界面时，带数据参数。无数据则什么都不显示
    /// </summary>
    /// <param name="uiData"></param>
    public virtual void Show(object[] uiData)
    {

    }
}
