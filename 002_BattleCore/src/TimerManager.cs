using System;
using System.Collections.Generic;
using FairyGUI;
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

/// <summary>
/// One-shot timers in milliseconds for callers outside a MonoBehaviour, run by the game's
/// general timer (FairyGUI Timers), which the frame loop drives. A timer is known by its
/// callback, so the same method on the same target is one timer. Both time types run on it.
/// </summary>
public static class TimerManager
{
    private static readonly Dictionary<Action, TimerCallback> _timers = new Dictionary<Action, TimerCallback>();

    /// <summary>
    /// Calls act once after delay ms; a timer already set for act is replaced.
    /// </summary>
    public static void OnceTimer(int delay, Action act, AETimeType type)
    {
        RemoveTimer(act);
        TimerCallback callback = param =>
        {
            _timers.Remove(act);
            act();
        };
        _timers[act] = callback;
        Timers.inst.Add(delay / 1000f, 1, callback);
    }

    public static void RemoveTimer(Action act)
    {
        TimerCallback callback;
        if (act != null && _timers.TryGetValue(act, out callback))
        {
            _timers.Remove(act);
            Timers.inst.Remove(callback);
        }
    }
}
