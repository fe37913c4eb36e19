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
            public float elapsed;
            public bool deleted;
        }

        static Timers _inst;
        static TimersEngine _engine;
        readonly List<Entry> _items = new List<Entry>();

        /// <summary>
        /// The first use creates a GameObject (kept across scene loads) whose Update drives the timers. Should the
        /// engine have wiped every GameObject (a reset), a new one is made and the old world's timers are dropped.
        /// </summary>
        public static Timers inst
        {
            get
            {
                if (_engine == null)
                {
                    _inst = new Timers();
                    var go = new GameObject("[FairyGUI.Timers]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _engine = go.AddComponent<TimersEngine>();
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

        /// <summary>
        /// Calls back every interval seconds, repeat times; repeat 0 or below repeats until removed.
        /// Adding a callback already present only updates its interval and repeat.
        /// </summary>
        public void Add(float interval, int repeat, TimerCallback callback)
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
        }

        public void CallLater(TimerCallback callback)
        {
            Add(0, 1, callback);
        }

        public void Remove(TimerCallback callback)
        {
            var item = Find(callback);
            if (item != null)
                item.deleted = true;
        }

        /// <summary>Advances every timer by dt seconds and fires those that are due (called once a frame).</summary>
        internal void Update(float dt)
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
                    item.callback(null);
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
