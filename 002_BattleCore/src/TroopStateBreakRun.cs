/*
 * Charge state for a troop. On entry it locks onto the enemy from GetSameYAliveTroop and sends
 * every alive soldier on a double-speed BreakRun toward it. Each arrival raises the soldier's
 * BreakTimes, switches it to Shoot with the repel settings and may kill an enemy soldier, and idle
 * soldiers with charges left are sent again each frame. When no soldier has charges left, or no
 * target exists, BreakOver is raised, and Exit restores base speeds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class TroopStateBreakRun : NState<EntityTroop>
{
    /// <summary>
    /// Charge limits per soldier. BreakTimes starts at 1, and a soldier keeps charging while it is
    /// at most 6 with a wall present or 2 without. Without a wall, arrivals take it to 2 and then
    /// 3, so it charges twice.
    /// </summary>
    public const int MaxBreakTimesWall = 6;
    public const int MaxBreakTimes = 2;
    /// <summary>
    /// Reused each frame to hold the troop's alive soldiers.
    /// </summary>
    private List<EntitySoldier> aliveSoldier;
    public void Enter(EntityTroop entity, params object[] args)
    {
        EntityUnit atkEntity = MonoBehaviourSingleton<SlgLogic>.Instance.GetSameYAliveTroop(entity);
        if (atkEntity != null)
        {
            entity.AtkTroop = atkEntity;
            List<EntitySoldier> tempSoldiers = entity.GetAliveChild();
            for (int i = 0; i < tempSoldiers.Count; i++)
            {
                var index = i;
                EntitySoldier soldier = tempSoldiers[index];
                soldier.BreakTimes = 1;
                // Speed is doubled from InitMaxSpeed, not from the current value, so it does not
                // compound across charges.
                soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed * 2;
                // The first charge uses twice the first-move weight.
                DoBreak(entity, soldier, SlgLogic.BreakFirstMoveWeight * 2);
            }
            
            // Coming close to the troop in the enemy row with the same index costs the knights
            // their collision losses once.
            entity.AtkRushDmgTroop = MonoBehaviourSingleton<SlgLogic>.Instance.GetTroopByIndex(!entity.Left, entity.Index);
            entity.IsRushedDmgTroop = false;
        }
        else
        {
            // When no enemy troop is returned, the charge ends at once without moving any soldier.
            BreakRunOver(entity);
        }
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        Profiler.BeginSample("[Debug]TroopState.Execute");
        
        Profiler.BeginSample("[Debug]TroopState.Execute 1");
        
        bool allOver = true;
        
        Profiler.BeginSample("[Debug]TroopState.Execute 1.1");
        aliveSoldier = entity.GetAliveChild();
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]TroopState.Execute 1.2");
        for (int i = 0; i < aliveSoldier.Count; i++)
        {
            Profiler.BeginSample("[Debug]TroopState.Execute 1.2.1");
            if (aliveSoldier[i].BreakTimes == 1)//第一次设定了射击状态，在射击后必须设定为idle
            {
                // On the first charge the soldier is already in BreakRun, so DoBreak only
                // re-steers it toward the target's current position.
                DoBreak(entity, aliveSoldier[i], SlgLogic.BreakFirstMoveWeight * 2);
            }
            Profiler.EndSample();

            Profiler.BeginSample("[Debug]TroopState.Execute 1.2.2");
            // Idle soldiers with charges left start another charge at double speed with the normal
            // move weight.
            if (aliveSoldier[i].CurState == TroopState.Idle
                && aliveSoldier[i].BreakTimes <= (MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall ? MaxBreakTimesWall : MaxBreakTimes))
            {
                aliveSoldier[i].Veh.MaxSpeed = aliveSoldier[i].Veh.InitMaxSpeed * 2;
                DoBreak(entity, aliveSoldier[i], SlgLogic.BreakMoveWeight);
            }
            Profiler.EndSample();
            
            Profiler.BeginSample("[Debug]TroopState.Execute 1.2.3");
            // A soldier with BreakTimes from 1 up to the limit keeps the charge open; 0 (stopped)
            // or any value above the limit counts as finished.
            if (aliveSoldier[i].BreakTimes <= (MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall ? MaxBreakTimesWall : MaxBreakTimes) 
                && aliveSoldier[i].BreakTimes > 0)
            {
                allOver = false;
            }
            Profiler.EndSample();
        }
        Profiler.EndSample();
        
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]TroopState.Execute 2");
        if (allOver)//当全不满足冲锋时，也结束冲锋。
        {
            BreakRunOver(entity);
        }
        Profiler.EndSample();


        Profiler.BeginSample("[Debug]TroopState.Execute 3");
        // Runs every frame, including the frame that raises BreakOver.
        CheckKnightDmg(entity);
        Profiler.EndSample();
        
        Profiler.EndSample();
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
        // Speeds are restored on every soldier that GetAllChild(false) returns, not only on alive
        // ones.
        List<EntitySoldier> tempSoldiers = entity.GetAllChild(false);
        for (int i = 0; i < tempSoldiers.Count; i++)
        {
            tempSoldiers[i].Veh.MaxSpeed = tempSoldiers[i].Veh.InitMaxSpeed;
        }
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        
        return false;
    }

    /// <summary>
    /// Sends one soldier on a charge, or only re-steers it if it is already charging. A missing or
    /// dead target sets BreakTimes to 0 and idles the soldier, which Execute then counts as
    /// finished.
    /// </summary>
    public void DoBreak(EntityTroop troop, EntitySoldier soldier, float weight)
    {
        if (troop.AtkTroop == null)
        {
            soldier.BreakTimes = 0;
            soldier.ChangeState(TroopState.Idle);
            Profiler.EndSample();
            return;
        }
        if (troop.AtkTroop.Dead)
        {
            soldier.BreakTimes = 0;
            soldier.ChangeState(TroopState.Idle);
            return;
        }
        
        // The target point from SlgDef.GetHorV3 is recomputed on each call from the enemy's and
        // the soldier's positions, so a moving enemy is followed.
        Vector3 dir = SlgDef.GetHorV3(troop.AtkTroop.GetPos(), soldier.Pos);
        if (soldier.CurState == TroopState.BreakRun)//在冲锋的动态坐标中不再冲锋
        {
            soldier.Veh.UpdateSteerForPoint(dir);
            return;
        }
        
        System.Action onMoveOver = () =>
        {
            Profiler.BeginSample("[Debug]TroopState.DoBreak 4");
            EntitySoldier tmpRole = soldier;
            // Counted before the target check, so every arrival uses up a charge.
            tmpRole.BreakTimes++;
            if (tmpRole.Troop.AtkTroop != null && tmpRole.Troop.AtkTroop.Dead == false)
            {
                //播声音
                Profiler.BeginSample("[Debug]PlayBasicStringSound");
                BattleDef.PlayBasicStringSound("corpsBattleSEConfigSiegeByMelee", TimeModel.SlgBattle);
                Profiler.EndSample();
                //攻击
                tmpRole.Veh.CloseAllSteer();
                float repelDis = SlgLogic.RepelDis;
                float repelT = SlgLogic.RepelT;

                bool troopLeft = troop.Left;
                // Switches to Shoot aimed at a point 10 units along the soldier's facing, passing
                // the repel distance and time.
                tmpRole.ChangeState(TroopState.Shoot, false, tmpRole.Pos + tmpRole.Veh.Forward * 10, repelDis, repelT);

                // Against a wall the kill roll uses AtkWallDmgRate, and a hit may shake the camera
                // on a roll of 5. Against other targets the roll is 5 and there is no shake. Only
                // troop targets lose a random soldier; a hit on a wall only places effect 114 at
                // this soldier.
                bool disCanDead = tmpRole.Troop.AtkTroop.UnitType == EntityUnit.EmUnitType.Wall;
                bool canDead = SlgDef.RandomBool(disCanDead ? SlgLogic.AtkWallDmgRate : 5);
                bool canShake = SlgDef.RandomBool(disCanDead ? 5 : 0);

                if (canDead)
                {
                    if (tmpRole.Troop.AtkTroop.UnitType == EntityUnit.EmUnitType.Troop)
                    {
                        var atkTroop = (EntityTroop) tmpRole.Troop.AtkTroop;
                        atkTroop.RandomDeadSoldier(1, tmpRole.Pos);
                    }
                    if (canShake)
                    {
                        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                    }
                    SpEffectObject go = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", TimeModel.SlgBattle);
                    go.Go.transform.position = tmpRole.Pos;
                }
            }
            else
            {
                Debugger.Log("BreakTimes = 0  -2");
                // If the target is gone on arrival, charging stops, so Execute treats this soldier
                // as finished.
                tmpRole.BreakTimes = 0;
                tmpRole.ChangeState(TroopState.Idle);
            }
            Profiler.EndSample();

            Profiler.BeginSample("[Debug]TroopState.DoBreak 5");
            // A wall target is sent MgsOnHit on every arrival, whatever the roll result.
            if (soldier.Troop.AtkTroop != null && soldier.Troop.AtkTroop.UnitType == EntityUnit.EmUnitType.Wall)
            {
                Singleton<EntityMessageDispatcher>.Instance.SendMessage("MgsOnHit", troop.Id, soldier.Troop.AtkTroop.Id);
            }
            Profiler.EndSample();
        };


        Profiler.BeginSample("[Debug]TroopState.DoBreak 6");
        // onMoveOver is handed to the soldier's BreakRun state together with the target point and
        // the move weight.
        soldier.ChangeState(TroopState.BreakRun, false, dir, onMoveOver, false, weight, false);
        Profiler.EndSample();
    }

    public void BreakRunOver(EntityTroop troop)
    {
        // Only raises the flag; the troop's state is not changed here.
        troop.BreakOver = true;
    }

    /// <summary>
    /// Fires at most once per charge, while the same-index enemy troop is alive. Integer
    /// Random.Range(0, 2) yields 0 or 1, so it passes only when the troops are under 1 unit apart
    /// and the roll is 1. This troop then loses 1 to 3 random soldiers, the camera shakes, effect
    /// 114 is placed, and HUD text 100 shows on a RandomBool(30) roll.
    /// </summary>
    public void CheckKnightDmg(EntityTroop troop)
    {
        if (!troop.IsRushedDmgTroop && troop.AtkRushDmgTroop != null && !troop.AtkRushDmgTroop.Dead)
        {
            if (UnityEngine.Vector3.Distance(troop.AtkRushDmgTroop.GetPos(), troop.GetPos()) < UnityEngine.Random.Range(0,2))
            {
                // The effect position comes from a random alive soldier taken before the losses,
                // or from the troop position if the troop is dead.
                var tempVector = troop.GetPos();
                if (!troop.Dead)
                {
                    tempVector = troop.GetRandomAliveSoldier().Pos;
                }
                troop.IsRushedDmgTroop = true;
                troop.RandomDeadSoldier(UnityEngine.Random.Range(1, 4), troop.GetPos());
                MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                SpEffectObject go = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", TimeModel.SlgBattle);
                go.Go.transform.position = tempVector;
                if (SlgDef.RandomBool(30))
                {
                    BattleLua.SlgHudTxt(100, go.Go.transform.position);
                }
            }
        }
    }
}
