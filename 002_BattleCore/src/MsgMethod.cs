/*
 * Binds a message type to a handler delegate, the handler's owner object and a priority, and turns
 * raw bytes into a message object by calling the type's static Deserialize(byte[]) through
 * reflection.
 */
using System;
using System.Reflection;
using UnityEngine;


public class MsgMethod
{
    public enum HandlePriority
    {
        High = 1,
        Normal = 2,
    };

    private readonly Type _msgType;
    private readonly Delegate _callback;
    private readonly MethodInfo _deserialize;
    private readonly object _methodObj;
    public HandlePriority Priority;

    public MsgMethod(HandlePriority priority, Type msgType, object methodObj, Delegate callback)
    {
        _msgType = msgType;
        _callback = callback;
        _methodObj = methodObj;
        Priority = priority; 
        // The lookup matches only a public method taking exactly one byte[]; when there is none,
        // just an error is logged, the instance is still built, and Deserialize then returns null
        // for every input.
        MethodInfo method = msgType.GetMethod("Deserialize",new Type[]{typeof(byte[])});
        if(method!=null) _deserialize = method;
        else Debug.LogError("[消息] 消息没有对应Deserialize静态方法:"+msgType);
    }
    

    public object Deserialize(byte[] data)
    {
        return _deserialize!=null?_deserialize.Invoke(_msgType, new object[] { data }):null;
    }

    public Delegate GetCallback()
    {
        return _callback;
    }

    public object GetMethodObj()
    {
        return _methodObj;
    }
}
