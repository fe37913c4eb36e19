/*
 * Drives a troop's charge. Enter gives each alive soldier a stop position, stores it in WinPos and
 * moves the soldier there. Enter also picks a same-row opponent troop and resets the rush flags
 * and each soldier's InPerformDead. Execute calls CheckRushDmgTroop every tick, and this runs the
 * close-range random deaths and the paired fights at most once each per charge. The static helpers
 * act on every troop of one side through SlgLogic.TraversalUnit: they check for soldiers still in
 * performed deaths, scale speed, and send soldiers to their stored WinPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TroopStateRush : NState<EntityTroop>
{
    public void Enter(EntityTroop entity, params object[] args)
    {
        List<EntitySoldier> soldiers = entity.GetAliveChild();
        for (int i = 0; i < soldiers.Count; i++)
        {
            EntitySoldier soldier = soldiers[i];
            // Left-side troops aim at RightStop, or at RightStopHaveWall when a wall exists.
            // Right-side troops aim at LeftStop. GetHorV3 builds the target from that value and
            // the soldier's position.
            Vector3 pos = SlgDef.GetHorV3(entity.Left
                                              ? MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall
                                                    ? SlgDef.RightStopHaveWall
                                                    : SlgDef.RightStop
                                              : SlgDef.LeftStop, soldiers[i].Pos);
            // Soldiers of the winning side use the shared win stand point when WinStandCube is
            // set, or their own GetWinPos otherwise. AssignEndPos repeats this choice.
            if (soldier.Troop.Left == MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin)
            {
                pos = MonoBehaviourSingleton<SlgLogic>.Instance.WinStandCube ? MonoBehaviourSingleton<SlgLogic>.Instance.GetWinStandPoint() : soldier.GetWinPos();
            }
            // Stored so that MoveToEnd can later send the soldier back to the same point.
            soldier.WinPos = pos;

            // On arrival this restores the speed that OverUpSpeed may have scaled. Winners then go
            // Idle and trigger CheckDmgOver; losers switch to Atk.
            Action cb = () =>
            {
                soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed;
                if (MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin == entity.Left)
                {
                    soldier.ChangeState(SoldierState.Idle);
                    CheckDmgOver(soldier.Troop);
                }
                else
                {
                    soldier.ChangeState(SoldierState.Atk);
                }
            };
            soldier.ChangeState(SoldierState.MovePoint, false, pos, cb);
        }

        // Unlike the confrontation state there is no random-enemy fallback. A null opponent only
        // logs, and CheckRushDmgTroop then skips all its checks.
        entity.AtkRushDmgTroop = MonoBehaviourSingleton<SlgLogic>.Instance.GetSameYRandomXAliveTroop(entity);
        if (entity.AtkRushDmgTroop == null)
        {
            Debugger.Log("有个部队没有冲刺对手");
        }

        // Both flags are cleared so that each new charge can trigger the close hit and the paired
        // fights once.
        entity.IsRushedDmgTroop = false;
        entity.IsPerDmgTroop = false;

        // SomeSoldierInPer reads this flag, so it starts cleared on each charge.
        List<EntitySoldier> allSoldier = entity.GetAllChild(false);
        for (int i = 0; i < allSoldier.Count; i++)
        {
            allSoldier[i].InPerformDead = false;
        }
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        CheckRushDmgTroop(entity);
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
        // Cleared again on leaving, so no soldier stays marked after the charge ends.
        List<EntitySoldier> allSoldier = entity.GetAllChild(false);
        for (int i = 0; i < allSoldier.Count; i++)
        {
            allSoldier[i].InPerformDead = false;
        }
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        return false;
    }

    #region 冲刺检测

    /// <summary>
    /// Compares the troop and opponent centres each tick. Under 5 units, the rush is marked done
    /// and RemainDeadNum soldiers die. Otherwise, beyond 25 units, the rush also counts as done
    /// once the troop has crossed the opponent on x. Example: a left troop at x=40 facing an
    /// opponent at x=10 on the same line is 30 apart and past it, so it is marked done without
    /// deaths.
    /// </summary>
    public void CheckRushDmgTroop(EntityTroop troop)
    {
        if (!troop.IsRushedDmgTroop && troop.AtkRushDmgTroop != null && !troop.AtkRushDmgTroop.Dead)
        {
            const float defDis = 5f;
            const float perDis = 50f;
            float dis = Vector3.Distance(troop.AtkRushDmgTroop.GetPos(), troop.GetPos());

            //跑步伤害区域 健壮士兵死亡
            if (dis < defDis)
            {
                troop.IsRushedDmgTroop = true;
                SimpDead(troop, MonoBehaviourSingleton<SlgLogic>.Instance.RemainDeadNum(troop.Left, troop.ArmyType));
            }

            //另一种方式处理冲刺状态  冲过了目标 状态改变
            else
            {
                Vector3 tPos = troop.GetPos();
                Vector3 uPos = troop.AtkRushDmgTroop.GetPos();
                float tempDis = Vector3.Distance(tPos, uPos);
                if (tempDis > 25)
                {
                    if (troop.Left && tPos.x > uPos.x)
                    {
                        troop.IsRushedDmgTroop = true;
                    }
                    if (!troop.Left && tPos.x < uPos.x)
                    {
                        troop.IsRushedDmgTroop = true;
                    }
                }
            }

            //战平区域 健康士兵死亡
            if (dis < perDis && !troop.IsPerDmgTroop)
            {
                troop.IsPerDmgTroop = true;
                ComplexDead(troop, 5);
            }
        }
    }

    /// <summary>
    /// Returns false when any living troop of this side whose opponent is still alive has a soldier
    /// in a performed death. Once allDmg is false the rest of the checks are skipped, but the
    /// traversal still visits every troop. A side with no such troops returns true.
    /// </summary>
    public static bool CheckDmgOver(EntityTroop troop)
    {
        bool allDmg = true;
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalUnit<EntityTroop>(troop.Left, EntityUnit.EmUnitType.Troop, (t) =>
                                                                                                                      {
                                                                                                                          if (allDmg && !t.Dead && t.AtkRushDmgTroop != null && !t.AtkRushDmgTroop.Dead)
                                                                                                                          {
                                                                                                                              if (SomeSoldierInPer(t))
                                                                                                                                  allDmg = false;
                                                                                                                          }
                                                                                                                      });
        return allDmg;
    }

    /// <summary>
    /// Speed is set from InitMaxSpeed, not the current speed, so repeated calls don't compound.
    /// Example: rate 1.5 with InitMaxSpeed 4 gives 6. This covers soldiers of every troop and every
    /// hero on the side.
    /// </summary>
    public static void OverUpSpeed(bool bLeft, float rate)
    {
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, (troop) =>
                                                                                                                  {
                                                                                                                      List<EntitySoldier> soldiers = troop.GetAliveChild();
                                                                                                                      for (int i = 0; i < soldiers.Count; i++)
                                                                                                                      {
                                                                                                                          soldiers[i].Veh.MaxSpeed = soldiers[i].Veh.InitMaxSpeed * rate;
                                                                                                                      }
                                                                                                                  });
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalUnit<EntityHero>(bLeft, EntityUnit.EmUnitType.Hero, (hero) => { hero.Veh.MaxSpeed = hero.Veh.InitMaxSpeed * rate; });
    }

    public static void MoveToEnd(bool bLeft)
    {
        // Relies on WinPos having been set by Enter or AssignEndPos beforehand.
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, troop =>
                                                                                                                  {
                                                                                                                      List<EntitySoldier> soldiers = troop.GetAliveChild();
                                                                                                                      for (int i = 0; i < soldiers.Count; i++)
                                                                                                                      {
                                                                                                                          EntitySoldier entity = soldiers[i];

                                                                                                                          Action cb = () =>
                                                                                                                                      {
                                                                                                                                          entity.Veh.MaxSpeed = entity.Veh.InitMaxSpeed;
                                                                                                                                          if (MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin == entity.Troop.Left)
                                                                                                                                          {
                                                                                                                                              // CheckOver waits for every winner to stand in Win, as the heroes do.
                                                                                                                                              entity.ChangeState(SoldierState.Win);
                                                                                                                                              MonoBehaviourSingleton<SlgLogic>.Instance.CheckOver();
                                                                                                                                          }
                                                                                                                                          else
                                                                                                                                          {
                                                                                                                                              entity.ChangeState(SoldierState.Atk);
                                                                                                                                          }
                                                                                                                                      };
                                                                                                                          // Steering is closed before the new MovePoint order
                                                                                                                          // toward the stored WinPos is issued.
                                                                                                                          entity.Veh.CloseAllSteer();
                                                                                                                          entity.ChangeState(SoldierState.MovePoint, false, entity.WinPos, cb);
                                                                                                                      }
                                                                                                                  });
    }

    /// <summary>
    /// Makes the same position choice as Enter but issues no moves. The confrontation state calls
    /// it so that MoveToEnd has a WinPos to use.
    /// </summary>
    public static void AssignEndPos(EntityTroop entity)
    {
        List<EntitySoldier> soldiers = entity.GetAliveChild();
        for (int i = 0; i < soldiers.Count; i++)
        {
            EntitySoldier soldier = soldiers[i];

            Vector3 pos = SlgDef.GetHorV3(entity.Left
                                              ? MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall
                                                  ? SlgDef.RightStopHaveWall
                                                  : SlgDef.RightStop
                                              : SlgDef.LeftStop, soldiers[i].Pos);
            if (soldier.Troop.Left == MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin)
            {
                pos = MonoBehaviourSingleton<SlgLogic>.Instance.WinStandCube ? MonoBehaviourSingleton<SlgLogic>.Instance.GetWinStandPoint() : soldier.GetWinPos();
            }
            soldier.WinPos = pos;
        }
    }

    /// <summary>
    /// A soldier counts while InPerNum has not passed InPerMaxNum. For example, InPerNum 3 with
    /// InPerMaxNum 3 still counts, and 4 does not.
    /// </summary>
    static bool SomeSoldierInPer(EntityTroop troop)
    {
        List<EntitySoldier> soldiers = troop.GetAliveChild();
        for (int i = 0; i < soldiers.Count; i++)
        {
            if (soldiers[i].InPerformDead && soldiers[i].InPerNum <= soldiers[i].InPerMaxNum)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Kills deadNum random soldiers around the troop centre, shakes the camera and creates an
    /// effect object. When SlgDef.RandomBool(30) is true it also shows hud text at the effect's
    /// position.
    /// </summary>
    private void SimpDead(EntityTroop troop, int deadNum)
    {
        troop.RandomDeadSoldier(deadNum, troop.GetPos());

        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
        Vector3 pos = troop.GetPos();
        // Dead is read after the deaths, so the effect sits on a surviving soldier when one
        // remains, or at the troop centre otherwise.
        if (!troop.Dead)
            pos = troop.GetRandomAliveSoldier().Pos;
        SpEffectObject go = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", TimeModel.SlgBattle);
        go.Go.transform.position = pos;

        if (SlgDef.RandomBool(30))
            BattleLua.SlgHudTxt(100, go.Go.transform.position);
    }

    /// <summary>
    /// Pairs free soldiers one-to-one, as the confrontation state does, capped by num. Example: num
    /// 5 with 8 own and 3 enemy free soldiers pairs 3. The caller ensures AtkRushDmgTroop is
    /// non-null.
    /// </summary>
    private void ComplexDead(EntityTroop troop, int num)
    {
        List<EntitySoldier> mysoldiers = troop.GetFreeSoldier();
        List<EntitySoldier> enemysoldiers = troop.AtkRushDmgTroop.GetFreeSoldier();
        num = Mathf.Min(num, mysoldiers.Count, enemysoldiers.Count);
        for (int i = 0; i < num; i++)
        {
            mysoldiers[i].ChangeState(SoldierState.PursuitAtk, false, enemysoldiers[i], true);
            enemysoldiers[i].ChangeState(SoldierState.PursuitAtk, false, mysoldiers[i], false);
        }
    }

    #endregion
}
