/*
 * On entering, moves every alive soldier 20 units in the direction GetDirByBLeft gives for the
 * opposite side. Each soldier switches to Defense when its move callback fires. The other hooks do
 * nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TroopStateDef : NState<EntityTroop>
{
    public void Enter(EntityTroop entity, params object[] args)
    {
        List<EntitySoldier> soldiers = entity.GetAliveChild();
        for (int i = 0; i < soldiers.Count; i++)
        {
            int index = i;
            EntitySoldier soldier = soldiers[index];
            Vector3 pos = SlgDef.GetDirByBLeft(!entity.Left) * 20f + soldier.Pos;
            // The soldier local is declared inside the loop, so each callback captures its own
            // soldier.
            Action cb = () =>
                        {
                            soldier.ChangeState(SoldierState.Defense);
                        };
            soldier.ChangeState(SoldierState.MovePoint, false, pos, cb);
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
