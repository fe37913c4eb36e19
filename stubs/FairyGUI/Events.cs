// Stand-in for FairyGUI's events: EventListener holds the callbacks of one event and fires them.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender;
        public string type;
    }

    public class EventListener
    {
        readonly object _owner;
        readonly string _type;
        readonly List<Delegate> _callbacks = new List<Delegate>();

        public EventListener(object owner, string type)
        {
            _owner = owner;
            _type = type;
        }

        public void Add(EventCallback0 callback) { if (!_callbacks.Contains(callback)) _callbacks.Add(callback); }
        public void Set(EventCallback0 callback) { _callbacks.Clear(); if (callback != null) _callbacks.Add(callback); }
        public void Set(EventCallback1 callback) { _callbacks.Clear(); if (callback != null) _callbacks.Add(callback); }
        public void Clear() { _callbacks.Clear(); }

        /// <summary>Fires every callback in the order added (a callback may change the list while it runs); false when there is none.</summary>
        public bool Call()
        {
            if (_callbacks.Count == 0)
                return false;
            var context = new EventContext { sender = _owner, type = _type };
            foreach (var callback in _callbacks.ToArray())
            {
                if (callback is EventCallback1 cb1)
                    cb1(context);
                else
                    ((EventCallback0)callback)();
            }
            return true;
        }
    }
}
