/*
 * On entering, sets every alive soldier's WinPos and picks an opponent troop, trying
 * GetSameYRandomXAliveTroop first and GetRandomEnemyTroop second. It then pairs free soldiers of
 * both troops one-to-one in mutual PursuitAtk. Each surplus free soldier of this troop chases a
 * randomly chosen alive soldier of the opponent, while surplus enemy soldiers are left as they
 * are. Execute, Exit and OnMessage do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopStateConfrontation : NState<EntityTroop>
{
    public void Enter(EntityTroop entity, params object[] args)
    {
        TroopStateRush.AssignEndPos(entity);
        entity.AtkRushDmgTroop = MonoBehaviourSingleton<SlgLogic>.Instance.GetSameYRandomXAliveTroop(entity);
        if (entity.AtkRushDmgTroop == null)
        {
            entity.AtkRushDmgTroop = MonoBehaviourSingleton<SlgLogic>.Instance.GetRandomEnemyTroop(entity);
        }

        if (entity.AtkRushDmgTroop != null)
        {
            List<EntitySoldier> selfSoldier = entity.GetAliveChild();
            List<EntitySoldier> oppoSoldier = entity.AtkRushDmgTroop.GetAliveChild();

            List<EntitySoldier> mysoldiers = entity.GetFreeSoldier();
            List<EntitySoldier> enemysoldiers = entity.AtkRushDmgTroop.GetFreeSoldier();
            // Example: 7 own and 4 enemy free soldiers pair up indices 0 to 3, then own soldiers 4
            // to 6 pick random targets.
            int num = Mathf.Min(mysoldiers.Count, enemysoldiers.Count);
            for (int i = 0; i < num; i++)
            {
                mysoldiers[i].ChangeState(SoldierState.PursuitAtk, false, enemysoldiers[i], true);
                enemysoldiers[i].ChangeState(SoldierState.PursuitAtk, false, mysoldiers[i], false);
            }
            if (mysoldiers.Count > enemysoldiers.Count)
            {
                for (int i = num; i < mysoldiers.Count; i++)
                    mysoldiers[i].ChangeState(SoldierState.PursuitAtk, false, oppoSoldier[SlgDef.RandomInt(0, oppoSoldier.Count - 1)], true);
            }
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
