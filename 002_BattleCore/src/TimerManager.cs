using System;
using UnityEngine;

/// <summary>
/// 时间管理行为类
/// </summary>
internal class TimerHandlerVo
{
    public int m_delay;
    public int m_loopTotal;
    public int m_loopSurplus;
    public bool m_useFrame;
    public System.Action<object[]> m_method;
    public System.Action<object[]> m_methodComplete;
    //以下为可变属性字段  
    internal int m_waitTimeMs;
    public int m_overFrame;
    public int m_overTime;
    public int m_runTimes;
    public int m_runTimeMs;
    public bool isDestroy = false;
    public TimerHandlerVo()
    {

    }

    /// <summary>
    /// Drops both callbacks and sets isDestroy, so this vo no longer keeps their targets reachable.
    /// </summary>
    public void Destroy()
    {
        isDestroy = true;
        m_method = null;
        m_methodComplete = null;
    }
}

/// <summary>
/// Lua计时类
/// </summary>
internal class TimeVo
{
    public TimeVo()
    {
    }

    public System.Action m_act;
    public System.Action<object[]> m_act2;
    public object[] m_parms;
    /** 延测时间(毫秒) **/
    public int m_delay=100;
    /** 是否为只执行一次的（执行后即释放） **/
    public bool m_isOnce = false;
    /** 总执行次数 **/
    public int m_totalCount = 0;
    /** 当前次数 **/
    public int m_currentCount = 0;
    /** 总时间(毫秒) **/
    public int m_totalDelay = 0;
    /** 计时器类型 **/
    public AETimeType m_type = AETimeType.NORMAL;
}
