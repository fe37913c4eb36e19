/*
 * Runs repeating Lua callbacks from the singleton's Update. AddTimer returns an id for StopTimer,
 * and each frame Update asks every timer whether it is finished and removes those that are. A
 * timer fires when its accumulated delta time reaches the interval, then restarts from zero. A
 * positive count limits the number of calls, while a negative count repeats until stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class LuaTimerMgr : MonoBehaviourSingleton<LuaTimerMgr>
{
    private class LuaTimer
    {
        public readonly int Index;

        private readonly LuaFunction _func;
        private readonly LuaTable _thisLuaTb;

        private readonly float _interval;

        private float _timeBegin = 0;
        private int _count = 0;

        public bool IsStop = false;

        public LuaTimer(int tIndex, float t, int co, LuaFunction f, LuaTable thisLuaTb)
        {
            Index = tIndex;
            _interval = t;
            _count = co;
            _func = f;
            _thisLuaTb = thisLuaTb; 
        }

        public bool Running()
        { 
            // True means remove: a stopped timer, or one whose count reached zero. E.g. count 3
            // fires three times and is removed on the next frame, and count 0 is removed without
            // firing.
            if (IsStop || _count == 0)
                return true;

            if (_timeBegin >= _interval)
            {
                if (_count > 0)
                    _count--;
                // The count is already decremented, so a call that throws is logged and still
                // counts as one run.
                try
                {
                    if (_thisLuaTb != null)
                        _func.Call(_thisLuaTb);
                    else
                        _func.Call();
                }
                catch (Exception e)
                {
                    Debug.LogError("Lua timer 调用异常:" + Index + e);
                }
                 
                _timeBegin = 0;
            }
            else
            {
                _timeBegin += Time.deltaTime;
            }
            return false;
        }
    }

    private static int _timerIndex = 1;
    
    readonly List<LuaTimer> _timerList = new List<LuaTimer>();

    public int AddTimer(float interval, int count, LuaFunction func, LuaTable thisLuaTb)
    {
        // Incremented before use, so the first id returned is 2.
        _timerIndex++;
        _timerList.Add(new LuaTimer(_timerIndex, interval, count, func, thisLuaTb ));
        return _timerIndex;
    }

    public void StopTimer(int timerIndex)
    {
        for (int i = 0; i < _timerList.Count; i++)
        {
            // Only flags the timer; it is removed on the next Update.
            if (_timerList[i].Index == timerIndex)
                _timerList[i].IsStop = true;
        }
    }

    void Start()
    {
         
    }

    public void Update()
    {
        int i = 0;
        while (i < _timerList.Count)
        {
            if (_timerList[i].Running())
                _timerList.RemoveAt(i);
            else i++;
        }
         
    }

}
