/*
 * Plays a soldier's looping attack clip after turning off its steering. The state does nothing per
 * frame or on exit, and it handles no messages.
 */
using UnityEngine;

/// <summary>
/// 普通攻击状态
/// </summary>
public class SoldierStateAtk : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Steering is turned off before the clip starts, so no steering behaviour from an earlier
        // state keeps running.
        entity.Veh.CloseAllSteer();
        entity.PlayClip("atk", true, "0");
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        return false;
    }

    #endregion
}
