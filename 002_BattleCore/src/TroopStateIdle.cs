/*
 * Idle troop state: entering it puts every alive soldier into the soldier Idle state, and the
 * per-frame, exit and message callbacks do nothing.
 */
using System.Collections.Generic;

public class TroopStateIdle : NState<EntityTroop>
{
    public void Enter(EntityTroop entity, params object[] args)
    {
        List<EntitySoldier> tempSoldiers = entity.GetAliveChild();
        for (int i = 0; i < tempSoldiers.Count; i++)
        {
            tempSoldiers[i].ChangeState(TroopState.Idle);
        }
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
        
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        
        return false;
    }
}
