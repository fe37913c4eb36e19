/*
 * Raises Lua time events once the EnterGameRt event has arrived. A new-day pair is raised when the
 * day's zero time changes, and a DayTime event carrying the hour is raised each time a whole hour
 * since zero time is passed. Checks run from OnUpdate at most once per 5 seconds of Time.time,
 * starting once Time.time reaches 5.
 */
using System;
using GameFramework.EventSystem;
using UnityEngine;

namespace game.main
{
    public class GameComModule : BaseModule
    {
        private float _refDayTime;

        private int _lastZeroTime;
        private int _lastDaySec;

        private bool _isEnterGame = false;

        public override void OnInit()
        {
            Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.EnterGameRt, OnEnterGameRt);
        }

        void OnEnterGameRt()
        {
            _lastZeroTime = TimeUtil.Instance.GetZeroTime();
            _lastDaySec = TimeUtil.Instance.GetTimeSec() - _lastZeroTime;
            _isEnterGame = true;
        }

        public override void OnUpdate()
        {
            CheckIsNewDay();
        }

        private void CheckIsNewDay()
        {
            if(!_isEnterGame)
                return;
            float time = Time.time;
            if (time - _refDayTime < 5)
                return;
            _refDayTime = time;

            int zeroTime = TimeUtil.Instance.GetZeroTime();
            if (_lastZeroTime != zeroTime)
            {
                Debug.LogFormat("[C#] is new day:{0}", DateTime.Now.ToString("R"));
                Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.TimeChangeNewDay, "0");
                Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.DayTime, "0");
                _lastZeroTime = zeroTime;
            }

            int currtSec = TimeUtil.Instance.GetTimeSec();
            int sec = currtSec - zeroTime;

            int lastSec = _lastDaySec;
            _lastDaySec = sec;

            // Each hour boundary from 1 to 23 crossed since the last check fires once: lastSec
            // 3590 and sec 3605 fire "1". Across midnight lastSec is still from the old day, for
            // example 86390 then 5, so no hour fires, and hour 0 comes from the new-day branch
            // instead.
            for (int i = 1; i < 24; ++i)
            {
                int i_sec = i*3600;
                if (lastSec < i_sec && sec >= i_sec)
                {
                    Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.DayTime, i.ToString());
                }
            }
        }
    }
}
