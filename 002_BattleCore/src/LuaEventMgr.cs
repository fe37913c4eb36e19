/*
 * Forwards event subscription and dispatch to Lua. Each method calls the named Lua function
 * through LuaMgr, passing the event type as its integer value along with either the delegate or a
 * single string parameter. No listener list is kept here.
 */
using UnityEngine;
using Event = System.Object;

public class LuaEventMgr : Singleton<LuaEventMgr> 
{
    public delegate void EventDelegate(Event eventParam);

    public void AddEventListener(LuaEventType eventType, EventDelegate eventDelegate)
    {
        Singleton<LuaMgr>.Instance.VoidCallFunc("AddGameEventListener", (int)eventType, eventDelegate);
    }

    public void RemoveEventListener(LuaEventType eventType, EventDelegate eventDelegate)
    {
        Singleton<LuaMgr>.Instance.VoidCallFunc("RemoveGameEventListener", (int)eventType, eventDelegate);
    }

    /// <summary>
    /// 分发lua事件
    /// </summary>
    public void DispatchLuaEvent(LuaEventType eventId, string param1)
    {
        Singleton<LuaMgr>.Instance.VoidCallFunc("DispatchEvent", (int)eventId, param1);
    }
}
