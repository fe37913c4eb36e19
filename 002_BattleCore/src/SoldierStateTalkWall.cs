/*
 * A soldier state that does nothing on entry, per frame or on exit, and switches to the looping
 * idle clip when an 'atk' message arrives.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 攻击墙
/// </summary>
public class SoldierStateTalkWall : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        if(message.msgId == "atk")
        {
            entity.PlayClip("idle", true);
        }
        // Returns false even after handling 'atk'.
        return false;
    }

    #endregion
}
