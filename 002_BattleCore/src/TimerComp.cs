/*
 * Runs a repeating callback from a MonoBehaviour. ChangeComponent sets the period and targets.
 * Each Update adds frame time until a period passes, then calls the Lua function and the C#
 * callback. Stop and DeActive both pause it; ReStart clears both.
 */
using System;
using UnityEngine;
using XLua;

public class TimerComp : MonoBehaviour
{
    public int m_TimerId;
    private bool _run;
    public bool _bIgnoreTimeScale = false;
    private float _frequency;
    private int _count;
    private LuaTable _luaSelf;
    private LuaFunction _luaFunc;
    private LuaTable _parms;
    private float _updateTimes;
    private int _runCount;
    private Action<object> _callBack;
    private object _callBackParams;

    private static int _timerId = 0;

    public bool DeActive = false;

    private void Start()
    {
        // The static counter gives ids 1, 2, 3 in the order components reach Start.
        ++_timerId;
        m_TimerId = _timerId;
        _run = true;
        _updateTimes = 0;
        _runCount = 0;
        DeActive = false;
    }

    private void Update()
    {
        if (!_run || DeActive)
            return;

        _updateTimes += Time.deltaTime;

        if (_updateTimes < _frequency)
            return;

        // Subtracting keeps the overshoot for the next period; at most one call fires per frame,
        // even after a long frame.
        _updateTimes -= _frequency;

        if (_luaFunc != null)
        {
            // Counted only for Lua calls, and only when count is positive; the timer stops after
            // count calls.
            if (_count > 0)
                _runCount += 1;
            // With count 3, the third call still runs because the call comes after this check; the
            // C# callback stops too.
            if (_count > 0 && _runCount >= _count)
                _run = false;

            _luaFunc.Call(_luaSelf, _parms);
        }

        if (_callBack != null)
        {
            _callBack(_callBackParams);
        }
    }

    public void ChangeComponent(long frequency, int count, LuaTable luaSelf, LuaFunction luaFunc, LuaTable parms, Action<object> csCallBack = null, object csParams = null)
    {
        // Frequency is in milliseconds, floored at 200: 50 becomes 0.2 s and 1500 becomes 1.5 s.
        if (frequency < 200)
            frequency = 200;

        _frequency = frequency * 0.001f;
        _count = count;
        _luaSelf = luaSelf;
        _luaFunc = luaFunc;
        _parms = parms;
        _runCount = 0;
        _callBack = csCallBack;
        _callBackParams = csParams;
        _run = true;
    }

    public void Stop()
    {
        _run = false;
    }

    public void ReStart()
    {
        _run = true;
        DeActive = false;
    }
}
