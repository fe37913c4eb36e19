/*
 * Maps message ids to lists of MsgMethod handlers, which NetworkManager reads through GetMsg.
 * Registration rejects a second handler from the same class and method name, and keeps each list
 * sorted by priority. Handlers can be removed for an id as a whole or by method name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameFramework;
using GameFramework.Network;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// 服务器消息处理
/// </summary>
class ServerMsgMgr : Singleton<ServerMsgMgr>
{
    // Function

    /// <summary>
    /// 消息列表
    /// </summary>
    internal Dictionary<int, List<MsgMethod>> DicMsgHandle = new Dictionary<int, List<MsgMethod>>();

    /// <summary>
    /// 消息对应函数 
    /// </summary>
    public void RegisterHandle<T>(int msgNo, object methodObj, GameMsgFunc<T> handle, MsgMethod.HandlePriority priority = MsgMethod.HandlePriority.Normal)
    {
        // The list for an id is created on first registration, and the id keeps it even after all
        // its handlers are removed.
        if (!DicMsgHandle.ContainsKey(msgNo))
        {
            DicMsgHandle.Add(msgNo, new List<MsgMethod>());
        }

        List<MsgMethod> msgList = DicMsgHandle[msgNo];
        // Handlers are matched by declaring type plus method name, so a second object of the same
        // class cannot register the same method. The first registration wins.
        string newMethodName = GetMsgMethodName(handle.Method);
        foreach (MsgMethod ms in msgList)
        {
            if (GetMsgMethodName(ms.GetCallback().Method).Equals(newMethodName))
            {
                Debug.LogWarningFormat("消息重复注册:{0}", newMethodName);
                return;
            }
        }

        bool isAdd = false;
        MsgMethod newMethod = new MsgMethod(priority, typeof(T), methodObj, handle);
        // The new handler goes before the first entry with a larger priority, so handlers of equal
        // priority stay in registration order.
        for (int i = 0; i < msgList.Count; i++)
        {
            if (priority < msgList[i].Priority)
            {
                isAdd = true;
                msgList.Insert(i, newMethod);
                break;
            }
        }

        if (!isAdd)
        {
            msgList.Add(newMethod);
        }
    }

    public List<MsgMethod> GetMsg(int msgNo)
    {
        if (DicMsgHandle.ContainsKey(msgNo))
        {
            return DicMsgHandle[msgNo];
        }

        return null;
    }

    public void UnRegisterHandle(int msgNo)
    {
        // Drops every handler for the id at once.
        if (DicMsgHandle.ContainsKey(msgNo))
            DicMsgHandle.Remove(msgNo);
    }

    public void UnRegisterHandle<T>(int msgNo, GameMsgFunc<T> handle)
    {
        if (!DicMsgHandle.ContainsKey(msgNo))
        {
            return;
        }

        List<MsgMethod> msgList = DicMsgHandle[msgNo];
        string name = GetMsgMethodName(handle.Method);
        // 挨个判断移除的方法，解决msgHandle类方法名一样的问题
        int count = msgList.Count;
        // Walks backwards so RemoveAt does not shift entries that have not been checked yet. Every
        // entry with a matching name is removed.
        for (int i = count - 1; i >= 0; --i)
        {
            if (name.Equals(GetMsgMethodName(msgList[i].GetCallback().Method)))
            {
                msgList.RemoveAt(i);
            }
        }
    }

    private string GetMsgMethodName(MethodInfo method)
    {
        // Example: a method Foo on class Bar gives "Bar_Foo". A method with no declaring type
        // gives "NULL".
        return method.DeclaringType == null ? "NULL" : method.DeclaringType + "_" + method.Name;
    }

    /// <summary>
    /// T is contravariant, so a handler taking a base type fits a delegate for a derived type.
    /// </summary>
    public delegate void GameMsgFunc<in T>(T arg);
}
