/*
 * Each tick, picks a new target when the current one is missing or dead, choosing the closest wall
 * or troop through FindCloseTroop. It then orders every alive soldier to attack when within range
 * of the target, or to run toward it otherwise. Enter, Exit and OnMessage do nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TroopStateSearchAtk : NState<EntityTroop>
{
    private void FindTroopTarget(EntityTroop entity)
    {
        entity.AtkTroop = MonoBehaviourSingleton<SlgLogic>.Instance.FindCloseTroop(entity, true, new List<EntityUnit.EmUnitType>
                                                                                                 {
                                                                                                     EntityUnit.EmUnitType.Wall,
                                                                                                     EntityUnit.EmUnitType.Troop,
                                                                                                 });
        
    }

    public void Enter(EntityTroop entity, params object[] args)
    {
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        // When no target is found, the troop switches to Atk and no soldier orders are given on
        // that tick.
        bool canFind = entity.AtkTroop == null || entity.AtkTroop.Dead;
        if (canFind)
            FindTroopTarget(entity);
        if (entity.AtkTroop == null)
        {
            entity.ChangeState(SoldierState.Atk);
            return;
        }

        float atkRange = 0f;
        //远近程
        if (entity.ArmyType == 1 || entity.ArmyType == 3)
        {
            atkRange = entity.MeleeRange;
        }
        else
        {
            atkRange = entity.LongShoot ? 9999 : entity.ShootRange;
        }

        //士兵行为
        entity.TraversalAliveChild((soldier) =>
                               {
                                   // The range test and the run goal both use the point GetHorV3
                                   // builds from the target position and the soldier's own
                                   // position.
                                   Vector3 pos = SlgDef.GetHorV3(entity.AtkTroop.GetPos(), soldier.Pos);
                                   float dis = Vector3.Distance(pos, soldier.Pos);
                                   if (dis < atkRange)
                                   {
                                       soldier.ChangeState(SoldierState.Atk);
                                   }
                                   else
                                   {
                                       //已经在跑了
                                       if (soldier.CurState == SoldierState.MovePoint)
                                       {
                                           soldier.Veh.UpdateSteerForPoint(pos);
                                       }
                                       else
                                       {
                                           // New runs double the max speed, and the arrival
                                           // callback sets it back to InitMaxSpeed.
                                           soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed * 2;
                                           Action cb = () =>
                                                       {
                                                           soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed;
                                                       };
                                           soldier.ChangeState(SoldierState.MovePoint, false, pos, cb, false, SlgLogic.BreakFirstMoveWeight, false);
                                       }
                                   }
                               });
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        return false;
    }
}
