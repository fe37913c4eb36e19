/*
 * Keeps a time scale and a scaled running time for each TimeModel module, and runs timers that
 * count in a chosen module's scaled time. TimeScaleMgr.Update adds Time.deltaTime × scale to each
 * registered module's running time; ChangeScale clamps and stores a scale and raises
 * TIMESCALE_CHANGE, and its delayed form schedules the restore through ModelTimerMgr.
 * ModelTimerMgr buffers additions and removals, applies them at the start of each UpTimer call,
 * then advances every timer by its module's current scale.
 */
using UnityEngine;
using UnityEngine.Profiling;
using System.Collections.Generic;

public class TimeScaleMgr : MonoBehaviourSingleton<TimeScaleMgr>
{
    /// <summary>
    /// Only the modules listed here are registered; GetTS, ChangeScale and the constructor all go
    /// by these keys, and each starts at normal speed.
    /// </summary>
    private Dictionary<TimeModel, float> _scales = new Dictionary<TimeModel, float> {
        { TimeModel.SlgBattle, 1.0f },
        { TimeModel.Hero, 1.0f },
        { TimeModel.HeroGhost, 1.0f },
        { TimeModel.Others, 1.0f },
        { TimeModel.InHome, 1.0f },
        { TimeModel.UI, 1.0f }
    };

    private Dictionary<TimeModel, float> _passTime = new Dictionary<TimeModel, float>();


    /// <summary>
    /// Gives _passTime a 0 entry for each registered module, so Update's += never meets a missing
    /// key.
    /// </summary>
    public TimeScaleMgr()
    {
        foreach (KeyValuePair<TimeModel, float> kvp in _scales)
        {
            _passTime.Add(kvp.Key, 0f);
        }
    }
    /// <summary>
    /// 获得当前的模块时间缩放
    /// </summary>
    public float GetTS(TimeModel model)
    {
        if (_scales.ContainsKey(model))
            return _scales[model];

        Debugger.LogFormat("未注册的时间模块{0}", model.ToString());
        // Unregistered modules run at normal speed instead of failing.
        return 1f;
    }

    /// <summary>
    /// 改变模块时间缩放
    /// </summary>
    /// <param name="value">范围建议0~10</param>
    public void ChangeScale(TimeModel model, float value)
    {
        if (!_scales.ContainsKey(model))
        {
            Debugger.LogFormat("未注册的时间模块{0}", model.ToString());
            return;
        }
        // Out-of-range values are clamped, not rejected: 15 becomes 10 and -1 becomes 0, and the
        // event fires even when the value is unchanged.
        value = Mathf.Clamp(value, 0, 10);
        _scales[model] = value;
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.TriggerEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, model);
    }

    /// <summary>
    /// 改变模块时间缩放
    /// </summary>
    /// <param name="value">范围建议0~10</param>
    public void ChangeScale(TimeModel model, float value, float delay)
    {
        // The timer restores the scale from before this call, so calls made together nest:
        // ChangeScale(Hero, 2, 3) then ChangeScale(Hero, 0.5, 1) gives Hero 2 after one second and
        // 1 after three.
        float desVal = GetTS(model);
        // The restore timer runs on the Others module (UI when Others itself changes), so the delay
        // is measured in that module's scaled time, not in the changed module's time.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(model == TimeModel.Others ? TimeModel.UI : TimeModel.Others, () =>
        {
            ChangeScale(model, desVal);
        }, delay, string.Format("修改时间缩放模块:{0} {1}秒后恢复至:{2}", model, delay, desVal));
        ChangeScale(model, value);
    }

    /// <summary>
    /// 获得当前模块运行的时间
    /// </summary>
    public float GetTime(TimeModel model)
    {
        // Unregistered modules report 0.
        if (_passTime.ContainsKey(model))
            return _passTime[model];

        return 0f;
    }

    /// <summary>
    /// 清空执行的时间
    /// </summary>
    public void ClearPassTime(TimeModel model)
    {
        if (_passTime.ContainsKey(model))
        {
            _passTime[model] = 0f;
        }
    }

    private void Update()
    {
        // At scale 0.5 a module gains half of each deltaTime; at scale 0 its running time stands
        // still.
        foreach (TimeModel model in _scales.Keys)
        {
            _passTime[model] += Time.deltaTime * _scales[model];
        }
    }
}

/// <summary>
/// 模块计时器管理类
/// </summary>
public class ModelTimerMgr : MonoBehaviourSingleton<ModelTimerMgr>
{
    /// <summary>
    /// 计时器类
    /// </summary>
    public class TimerVo
    {
        /// <summary>
        /// Module whose scale drives this timer.
        /// </summary>
        public TimeModel tModel;
        public int id;
        /// <summary>
        /// 需要执行的计时器回调
        /// </summary>
        public System.Action action;
        /// <summary>
        /// 计数器周期，单位秒
        /// </summary>
        public float duration;
        /// <summary>
        /// 已经过时的时间
        /// </summary>
        public float passTime;
        /// <summary>
        /// 循环次数，为0表示无限次
        /// </summary>
        public int repet;
        /// <summary>
        /// 已经执行的次数
        /// </summary>
        public int count;

        /// <summary>
        /// Description returned by ToString and used in the profiler sample name when the timer
        /// fires.
        /// </summary>
        public string toString;

        public TimerVo(TimeModel tModel, int id, System.Action action, float duration, int repet, string toString)
        {
            this.tModel = tModel;
            this.id = id;
            this.action = action;
            this.duration = duration;
            this.repet = repet;
            this.count = 0;
            this.toString = toString;
            passTime = 0;
        }

        public override string ToString()
        {
            return toString;
        }
    }

    /// <summary>
    /// 计时器列表
    /// </summary>
    private List<TimerVo> m_lisTimer;

    /// <summary>
    /// 缓存添加列表
    /// </summary>
    private List<TimerVo> m_lisAdder;

    /// <summary>
    /// 缓存删除列表
    /// </summary>
    private List<TimerVo> m_lisRemoveIds;

    /// <summary>
    /// 记录计时器ID
    /// </summary>
    private int m_iTimerId = 100;

    public ModelTimerMgr()
    {
        m_lisTimer = new List<TimerVo>();
        m_lisAdder = new List<TimerVo>();
        m_lisRemoveIds = new List<TimerVo>();
    }

    /// <summary>
    /// 计算计时器时间
    /// </summary>
    /// <param name="deltaTime">相距上一帧的时间</param>
    public void UpTimer(float deltaTime)
    {
        Profiler.BeginSample("[Debug]TimeScaleMgr.UpTimer - add");
        // Timers added since the last call join here, so ones added from a callback during the
        // check below wait for the next call instead of changing the list being walked.
        if (m_lisAdder.Count > 0)
        {
            for (int i = 0; i < m_lisAdder.Count; ++i)
                m_lisTimer.Add(m_lisAdder[i]);

            m_lisAdder.Clear();
        }
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]TimeScaleMgr.UpTimer - Remove");
        // Removals are applied after additions, so a timer deleted while still pending is added
        // and removed in the same call and never fires.
        if (m_lisRemoveIds.Count > 0)
        {
            for (int i = 0; i < m_lisRemoveIds.Count; ++i)
            {
                if (m_lisTimer.Contains(m_lisRemoveIds[i]))
                    m_lisTimer.Remove(m_lisRemoveIds[i]);
            }
            m_lisRemoveIds.Clear();
        }
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]TimeScaleMgr.UpTimer - check");
        for (int i = 0; i < m_lisTimer.Count; ++i)
        {
            // Progress uses the module's scale at this moment; e.g. duration 2 at scale 0.5 with
            // deltaTime 0.1 needs 40 calls.
            m_lisTimer[i].passTime += MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(m_lisTimer[i].tModel) * deltaTime;
            if (m_lisTimer[i].passTime >= m_lisTimer[i].duration)
            {
                Profiler.BeginSample("[Debug]TimeScaleMgr.UpTimer - do:"+ m_lisTimer[i].toString);
                m_lisTimer[i].action();
                m_lisTimer[i].count++;
                // Reset to 0 rather than reduced by duration, so overshoot is dropped; with
                // duration 0 the timer fires on every call.
                m_lisTimer[i].passTime = 0;
                //如果循环次数不为0时，则记录取消次数
                if (m_lisTimer[i].repet != 0 && m_lisTimer[i].count >= m_lisTimer[i].repet)
                {
                    // A finished timer is only queued; it leaves the list at the start of the next
                    // call.
                    m_lisRemoveIds.Add(m_lisTimer[i]);
                }
                Profiler.EndSample();
            }
        }
        Profiler.EndSample();
    }

    /// <summary>
    /// 增加一个通用的计时器
    /// </summary>
    /// <param name="action">计时器周期执行函数</param>
    /// <param name="delay">添加计时器到第一次运行时的时间间隔</param>
    /// <returns>返回计时器ID</returns>
    public int AddTimer(TimeModel tModel, System.Action action, float delay, string toString = "")
    {
        // Repeat count 1: the timer fires once after delay and is then removed; ids start at 101
        // because the counter begins at 100 and is incremented first.
        ++m_iTimerId;
        TimerVo timer = new TimerVo(tModel, m_iTimerId, action, delay, 1, toString);
        m_lisAdder.Add(timer);
        return timer.id;
    }

    /// <summary>
    /// 增加一个通用计时器
    /// </summary>
    /// <param name="action">计时器周期执行函数</param>
    /// <param name="delay">添加计时器到第一次运行时的时间间隔</param>
    /// <param name="repeat">计时器循环次数</param>
    /// <returns>返回计时器ID</returns>
    public int AddTimer(TimeModel tModel, System.Action action, float delay, int repeat, string toString = "")
    {
        // repeat 0 keeps the timer firing every delay seconds until deleted.
        ++m_iTimerId;
        TimerVo timer = new TimerVo(tModel, m_iTimerId, action, delay, repeat, toString);
        m_lisAdder.Add(timer);
        return timer.id;
    }

    /// <summary>
    /// 删除一个计时器
    /// </summary>
    public void DelTimer(int id)
    {
        // Both active and pending lists are searched because a just-added timer is not yet in
        // m_lisTimer; an unknown id does nothing.
        for (int i = 0; i < m_lisTimer.Count; ++i)
        {
            if (m_lisTimer[i].id == id)
            {
                //避免重复删除计时器
                if (!m_lisRemoveIds.Contains(m_lisTimer[i]))
                    m_lisRemoveIds.Add(m_lisTimer[i]);
            }
        }
        for (int i = 0; i < m_lisAdder.Count; ++i)
        {
            if (m_lisAdder[i].id == id)
            {
                //避免重复删除计时器
                if (!m_lisRemoveIds.Contains(m_lisAdder[i]))
                    m_lisRemoveIds.Add(m_lisAdder[i]);
            }
        }
    }

    public void DelAllTimer(TimeModel tModel)
    {
        for (int i = 0; i < m_lisTimer.Count; i++)
        {
            if (m_lisTimer[i].tModel == tModel)
            {
                DelTimer(m_lisTimer[i].id);
            }
        }

        for (int i = 0; i < m_lisAdder.Count; i++)
        {
            if (m_lisAdder[i].tModel == tModel)
            {
                // Pending timers are dropped at once, while active ones above wait for the next
                // UpTimer; the i-- keeps the element that shifts into slot i from being skipped.
                m_lisAdder.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// 立刻调用已经设置的定时器
    /// </summary>
    public void DoNow(int id)
    {
        // Filling the elapsed time makes the timer fire at the next UpTimer check, not during this
        // call; timers already queued for removal are left alone.
        for (int i = 0; i < m_lisTimer.Count; ++i)
        {
            if (m_lisTimer[i].id == id)
            {
                if (!m_lisRemoveIds.Contains(m_lisTimer[i]))
                    m_lisTimer[i].passTime = m_lisTimer[i].duration;
            }
        }
        for (int i = 0; i < m_lisAdder.Count; ++i)
        {
            if (m_lisAdder[i].id == id)
            {
                if (!m_lisRemoveIds.Contains(m_lisAdder[i]))
                    m_lisAdder[i].passTime = m_lisAdder[i].duration;
            }
        }
    }
}
