// Stand-in for FairyGUI.Timers: the game's general timer, driven each frame by a hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void TimerCallback(object param);

    public class Timers
    {
        class Entry
        {
            public float interval;
            public int repeat;
            public TimerCallback callback;
            public object param;
            public float elapsed;
            public bool deleted;
        }

        static Timers _inst;
        readonly List<Entry> _items = new List<Entry>();

        /// <summary>The first use creates a GameObject (kept across scene loads) whose Update drives the timers.</summary>
        public static Timers inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Timers();
                    var go = new GameObject("[FairyGUI.Timers]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    go.AddComponent<TimersEngine>();
                }
                return _inst;
            }
        }

        Entry Find(TimerCallback callback)
        {
            foreach (var item in _items)
                if (!item.deleted && item.callback == callback)
                    return item;
            return null;
        }

        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Add(interval, repeat, callback, null);
        }

        /// <summary>
        /// Calls back every interval seconds, repeat times; repeat 0 or below repeats until removed.
        /// Adding a callback already present only updates its interval, repeat and param.
        /// </summary>
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            if (callback == null)
                return;
            var item = Find(callback);
            if (item == null)
            {
                item = new Entry { callback = callback };
                _items.Add(item);
            }
            item.interval = interval;
            item.repeat = repeat;
            item.param = callbackParam;
        }

        public void CallLater(TimerCallback callback)
        {
            Add(0, 1, callback);
        }

        public void AddUpdate(TimerCallback callback)
        {
            Add(0, 0, callback);
        }

        public bool Exists(TimerCallback callback)
        {
            return Find(callback) != null;
        }

        public void Remove(TimerCallback callback)
        {
            var item = Find(callback);
            if (item != null)
                item.deleted = true;
        }

        /// <summary>Advances every timer by dt seconds and fires those that are due (called once a frame).</summary>
        public void Update(float dt)
        {
            foreach (var item in _items.ToArray())
            {
                if (item.deleted)
                    continue;
                item.elapsed += dt;
                if (item.elapsed < item.interval)
                    continue;
                item.elapsed -= item.interval;
                if (item.elapsed > item.interval)
                    item.elapsed = item.interval;
                if (item.repeat > 0 && --item.repeat == 0)
                    item.deleted = true;
                try
                {
                    item.callback(item.param);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            _items.RemoveAll(item => item.deleted);
        }
    }

    /// <summary>Hidden behaviour on a DontDestroyOnLoad GameObject; the engine's frame loop drives the timers through it.</summary>
    public class TimersEngine : MonoBehaviour
    {
        void Update()
        {
            Timers.inst.Update(Time.unscaledDeltaTime);
        }
    }
}
