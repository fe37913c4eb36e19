/*
 * Delivers messages to battle entities by id, either at once or after a delay counted in scaled
 * time. SendMessage with a delay of zero or less looks up the receiver through BattleEntityFactory
 * and calls HandleMessage synchronously; otherwise it queues the message. OnUpdate adds deltaTime
 * times the current scale to each queued message's passTime and delivers the message once passTime
 * reaches its delay. The scale comes from TimeScaleMgr for the chosen TimeModel and is refreshed
 * on TIMESCALE_CHANGE events once Init or RegTimeChange has registered the handler.
 */
using GameFramework.EventSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EntityMessageDispatcher : Singleton<EntityMessageDispatcher>,ITimeScale
{
    private TimeModel m_timeModel;
    /// <summary>
    /// Scale applied to delay counting; 0 pauses queued messages and 2 makes them arrive in half
    /// the time.
    /// </summary>
    private float m_fTimeScale = 1;

    private List<MessageBody> m_lisMessage = new List<MessageBody>();
    private List<MessageBody> m_lisDel = new List<MessageBody>();

    public float TScale
    {
        get
        {
            return m_fTimeScale;
        }
    }

    public TimeModel ETimeModel 
    {
        get
        {
            return m_timeModel;
        }
    }


    public void Init(TimeModel tmodel)
    {
        SetTimeModel(tmodel);
        RegTimeChange();
    }

    public void SetTimeModel(TimeModel tmodel)
    {
        m_timeModel = tmodel;
        // Reads the current scale at once, so a dispatcher whose model changes does not wait for
        // the next TIMESCALE_CHANGE event.
        m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(tmodel);
    }

    public void RegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.AddEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }
    public void UnRegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    private void TimeScaleChange(TimeModel model)
    {
        // Events for other time models are ignored.
        if(m_timeModel == model)
        {
            m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(m_timeModel);
        }
    }

    public void SendMessage(string msgId, int senderId, int receiverId)
    {
        // Immediate delivery with no arguments, so the receiver sees args as null.
        SendMessage(msgId,senderId,receiverId,0,null);
    }

    public void SendMessage(string msgId,int senderId, int receiverId, float delay, params object[] args)
    {
        MessageBody msg = new MessageBody();
        msg.msgId = msgId;
        msg.senderId = senderId;
        msg.receiveId = receiverId;
        msg.delay = delay;
        msg.args = args;
        msg.passTime = 0;

        // passTime was just set to 0, so this branch runs exactly when delay is 0 or negative, and
        // an unknown receiver drops the message silently.
        if (msg.passTime >= msg.delay)
        {
            BattleEntity entity = Singleton<BattleEntityFactory>.Instance.GetBtEntity(msg.receiveId);
            if (entity != null)
            {
                entity.HandleMessage(msg);
            }
        }
        else
        {
            m_lisMessage.Add(msg);
        }
    }

    public void OnUpdate(float deltaTime)
    {
        // Delivery happens on the update after passTime reaches the delay: with delay 0.5,
        // deltaTime 0.2 and scale 1, passTime goes 0.2, 0.4, 0.6 and the fourth call delivers.
        for (int i = 0; i < m_lisMessage.Count; i++)
        {
            if (m_lisMessage[i].passTime >= m_lisMessage[i].delay)
            {
                BattleEntity entity = Singleton<BattleEntityFactory>.Instance.GetBtEntity(m_lisMessage[i].receiveId);
                if (entity != null)
                {
                    entity.HandleMessage(m_lisMessage[i]);
                }
                // The message is dropped even when no receiver is found, so a receiver destroyed
                // before the delay ends never gets it.
                m_lisDel.Add(m_lisMessage[i]);
            }
            else
            {
                m_lisMessage[i].passTime += deltaTime * m_fTimeScale;
            }
        }

        // Removal happens after the loop so indices stay valid; messages sent during HandleMessage
        // are appended to the end and are seen in the same pass because Count is read each
        // iteration.
        for (int i = 0; i < m_lisDel.Count; i++)
        {
            m_lisMessage.Remove(m_lisDel[i]);
        }
        if (m_lisDel.Count > 0)
        {
            m_lisDel.Clear();
        }
    }
}

/// <summary>
/// One queued or delivered message; receiveId is a BattleEntityFactory id and args may be null.
/// </summary>
public class MessageBody
{
    public string msgId;
    public int senderId;
    public int receiveId;
    public float delay;
    public object[] args;
    public float passTime = 0;
}
