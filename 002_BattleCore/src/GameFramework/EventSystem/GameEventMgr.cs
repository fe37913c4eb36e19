/*
 * Keeps one multicast delegate per GameEventType so code can subscribe, unsubscribe and raise
 * events with zero to four typed arguments. Each key is bound to the delegate type of its first
 * subscriber. Later AddEvent or RemoveEvent calls with another signature throw, while TriggerEvent
 * with another signature calls nothing. The map is created on the first AddEvent through Events.
 * Remove and trigger read the field directly and return early while it is still null. A key is
 * removed once its last handler is gone, which frees it for a new signature.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Profiling;

namespace GameFramework.EventSystem
{
    public class GameEventMgr : Singleton<GameEventMgr>
    {
        private Dictionary<GameEventType, System.Delegate> _eventMap;

        /// <summary>
        /// Creates the map on first use with LocalEventTypeComparer, which compares keys with ==
        /// and hashes them to their integer value.
        /// </summary>
        protected Dictionary<GameEventType, System.Delegate> Events
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<GameEventType, System.Delegate>(new LocalEventTypeComparer());
                }
                return _eventMap;
            }
        }

        /// <summary>
        /// Appends the handler to the key's invocation list, so adding the same handler twice makes
        /// it run twice per trigger.
        /// </summary>
        public void AddEvent(GameEventType evtName, Action evt)
        {
            Delegate del;
            if (Events.TryGetValue(evtName, out del))
            {
                // A key first registered with AddEvent<int> holds an Action<int>, so this cast
                // fails and the call throws.
                var act = del as Action;
                if (act != null)
                {
                    act += evt;
                    _eventMap[evtName] = act;
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }
            }
            else
            {
                Events.Add(evtName, evt);
            }
        }

        public void RemoveEvent(GameEventType evtName, Action evt)
        {
            // Does nothing before any AddEvent has created the map, or when the handler is null.
            if (_eventMap == null || evt == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                var e = del as Action;
                if (e != null)
                {
                    // Takes out the last matching occurrence of the handler. Removing a handler
                    // that was never added leaves the list unchanged.
                    e -= evt;
                    // An emptied list comes back as null. Dropping the key then lets a later
                    // AddEvent register any signature.
                    if (e == null)
                    {
                        _eventMap.Remove(evtName);
                    }
                    else
                    {
                        _eventMap[evtName] = e;
                    }
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }                
            }
        }

        /// <summary>
        /// Follows the same rules as the parameterless overload, for handlers that take one
        /// argument.
        /// </summary>
        public void AddEvent<T>(GameEventType evtName, Action<T> evt)
        {
            Delegate del;
            if (Events.TryGetValue(evtName, out del))
            {
                var act = del as Action<T>;
                if (act != null)
                {
                    // The profiler sample wraps only the delegate combine, so its cost shows under
                    // this label in the Unity Profiler.
                    Profiler.BeginSample("[Debug]GameEventMgr.AddEvent - 3");
                    act += evt;
                    Profiler.EndSample();
                    _eventMap[evtName] = act;
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }
            }
            else
            {
                Events.Add(evtName, evt);
            }
        }
        
        public void RemoveEvent<T>(GameEventType evtName, Action<T> evt)
        {
            if (_eventMap == null || evt == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                var e = del as Action<T>;
                if (e != null)
                {
                    e -= evt;
                    if (e == null)
                    {
                        _eventMap.Remove(evtName);
                    }
                    else
                    {
                        _eventMap[evtName] = e;
                    }
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }      
            }
        }

        // A localEvent function has two parameter.
        public void AddEvent<T, U>(GameEventType evtName, Action<T, U> evt)
        {
            Delegate del;
            if (Events.TryGetValue(evtName, out del))
            {
                var act = del as Action<T, U>;
                if (act != null)
                {
                    act += evt;
                    _eventMap[evtName] = act;
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }
            }
            else
            {
                Events.Add(evtName, evt);
            }
        }
        
        public void RemoveEvent<T, U>(GameEventType evtName, Action<T, U> evt)
        {
            if (_eventMap == null || evt == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                var e = del as Action<T, U>;
                if (e != null)
                {
                    e -= evt;
                    if (e == null)
                    {
                        _eventMap.Remove(evtName);
                    }
                    else
                    {
                        _eventMap[evtName] = e;
                    }
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }      
            }
        }

        // A localEvent function has three parameter.
        public void AddEvent<T, U, V>(GameEventType evtName, Action<T, U, V> evt)
        {
            Delegate del;
            if (Events.TryGetValue(evtName, out del))
            {
                var act = del as Action<T, U, V>;
                if (act != null)
                {
                    act += evt;
                    _eventMap[evtName] = act;
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }
            }
            else
            {
                Events.Add(evtName, evt);
            }
        }
        
        public void RemoveEvent<T, U, V>(GameEventType evtName, Action<T, U, V> evt)
        {
            if (_eventMap == null || evt == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                var e = del as Action<T, U, V>;
                if (e != null)
                {
                    e -= evt;
                    if (e == null)
                    {
                        _eventMap.Remove(evtName);
                    }
                    else
                    {
                        _eventMap[evtName] = e;
                    }
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }      
            }
        }

        // A localEvent function has four parameter.
        public void AddEvent<T, U, V, W>(GameEventType evtName, Action<T, U, V, W> evt)
        {
            Delegate del;
            if (Events.TryGetValue(evtName, out del))
            {
                var act = del as Action<T, U, V, W>;
                if (act != null)
                {
                    // Delegate.Combine here behaves the same as += in the shorter overloads.
                    act = (Action<T, U, V, W>)Delegate.Combine(act, evt);
                    _eventMap[evtName] = act;
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }
            }
            else
            {
                Events.Add(evtName, evt);
            }
        }

        public void RemoveEvent<T, U, V, W>(GameEventType evtName, Action<T, U, V, W> evt)
        {
            if (_eventMap == null || evt == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                var e = del as Action<T, U, V, W>;
                if (e != null)
                {
                    // Behaves the same as -= in the shorter overloads and removes the last
                    // matching occurrence.
                    e = (Action<T, U, V, W>)Delegate.Remove(e, evt);
                    if (e == null)
                    {
                        _eventMap.Remove(evtName);
                    }
                    else
                    {
                        _eventMap[evtName] = e;
                    }
                }
                else
                {
                    throw new Exception("EventDispatch evt type is null");
                }      
            }
        }

        public void TriggerEvent(GameEventType evtName)
        {
            if (_eventMap == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                // The invocation list is a copy, so handlers added or removed during this loop
                // take effect only on the next trigger. An exception from one handler stops the
                // handlers after it.
                Delegate[] delArray = del.GetInvocationList();
                for (int i = 0; i < delArray.Length; i++)
                {
                    // Entries that don't match the parameterless signature are skipped, so
                    // triggering a key whose handlers take an int calls none of them.
                    var action = delArray[i] as Action;
                    if (action != null)
                    {
                        action();
                    }
                }
            }
        }

        public void TriggerEvent<T>(GameEventType evtName, T V1)
        {
            if (_eventMap == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                // After AddEvent<int>(k, a) and then AddEvent<int>(k, b), TriggerEvent(k, 5) calls
                // a(5) and then b(5), in the order they were added.
                Delegate[] delArray = del.GetInvocationList();
                for (int i = 0; i < delArray.Length; i++)
                {
                    var actionT = delArray[i] as Action<T>;
                    if (actionT != null)
                    {
                        actionT(V1);
                    }
                }
            }
        }

        public void TriggerEvent<T, U>(GameEventType evtName, T V1, U V2)
        {
            if (_eventMap == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                Delegate[] delArray = del.GetInvocationList();
                for (int i = 0; i < delArray.Length; i++)
                {
                    var actionTU = delArray[i] as Action<T, U>;
                    if (actionTU != null)
                    {
                        actionTU(V1, V2);
                    }
                }
            }
        }

        public void TriggerEvent<T, U, V>(GameEventType evtName, T V1, U V2, V V3)
        {
            if (_eventMap == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                Delegate[] delArray = del.GetInvocationList();
                for (int i = 0; i < delArray.Length; i++)
                {
                    var actionTUV = delArray[i] as Action<T, U, V>;
                    if (actionTUV != null)
                    {
                        actionTUV(V1, V2, V3);
                    }
                }
            }
        }

        public void TriggerEvent<T, U, V, W>(GameEventType evtName, T V1, U V2, V V3, W V4)
        {
            if (_eventMap == null) return;
            Delegate del;
            if (_eventMap.TryGetValue(evtName, out del))
            {
                Delegate[] delArray = del.GetInvocationList();
  
                for (int i = 0; i < delArray.Length; i++)
                {
                    var actionTUVW = delArray[i] as Action<T, U, V, W>;
                    if (actionTUVW != null)
                    {
                        actionTUVW(V1, V2, V3, V4);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares GameEventType keys directly. The hash is the enum's integer value, so distinct
    /// values with distinct integers get distinct hashes.
    /// </summary>
    public struct LocalEventTypeComparer: IEqualityComparer<GameEventType>
    {
        public bool Equals(GameEventType x, GameEventType y)
        {
            return x == y;
        }

        public int GetHashCode(GameEventType obj)
        {
            return (int)obj;
        }
    }
}
