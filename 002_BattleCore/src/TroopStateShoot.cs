/*
 * Ranged-attack state for a troop. Enter reads LongShoot from args[0] and picks a target. With a
 * target, every alive soldier enters Defense with a random 0–1 argument; without one, the troop
 * marches horizontally to its stop line. Execute re-targets every 0.3 s of scaled time and puts
 * soldiers whose shoot cooldown has ended back into Defense. Bullet arrivals may kill one soldier
 * of the shooter's troop, and Exit restores base speeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class TroopStateShoot : NState<EntityTroop>
{
    /// <summary>
    /// Nearest candidate of the last check; these fields live on the shared state instance and are
    /// overwritten on every call.
    /// </summary>
    EntityUnit tempTroops;
    List<EntitySoldier> tempSoldiers;
    List<EntityUnit> searchTroops = new List<EntityUnit>();
    List<EntityUnit> inRangeTroops = new List<EntityUnit>();
    public void Enter(EntityTroop entity, params object[] args)
    {
        // args[0] must be a boxed bool; an empty args array or a value of another type throws
        // here.
        entity.LongShoot = (bool) args[0];
        CheckTarget(entity);

        List<EntitySoldier> tempSoldiers = entity.GetAliveChild();
        if (entity.AtkTroop != null)
        {
            for (int i = 0; i < tempSoldiers.Count; i++)
            {
                tempSoldiers[i].ChangeState(TroopState.Defense, false, UnityEngine.Random.Range(0f, 1f));
            }
        }
        else
        {
            TroopMoveHor(entity);
        }
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        // Uses the same 0.3 throttle as the trap state; CheckTarget resets LastCheckT to 0.
        if (entity.LastCheckT > 0.3f)
        {
            CheckTarget(entity);
        }
        else
        {
            entity.LastCheckT += Time.deltaTime * MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(entity.ETimeModel);
        }

        tempSoldiers = entity.GetAliveChild();
        if (entity.AtkTroop != null)
        {
            for (int i = 0; i < tempSoldiers.Count; i++)
            {
                // Only soldiers out of shoot cooldown are sent back to Defense, each with a new
                // random 0–1 value.
                if (!tempSoldiers[i].InShootCD)
                {
                    tempSoldiers[i].ChangeState(TroopState.Defense, false, UnityEngine.Random.Range(0f, 1f));
                }
            }
        }
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
        List<EntitySoldier> tempSoldiers = entity.GetAliveChild();
        for (int i = 0; i < tempSoldiers.Count; i++)
        {
            tempSoldiers[i].Veh.MaxSpeed = tempSoldiers[i].Veh.InitMaxSpeed;
        }
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        if (message.msgId == "bullet_arrival")
        {
            // Here args[0] is the attacker id and args[1] the bullet id.
            int att = (int)message.args[0];
            int bullet = (int)message.args[1];
            EntityUnit attacker = Singleton<BattleEntityFactory>.Instance.GetBtEntity(att) as EntityUnit;
            EntityBullet bulletEntity = Singleton<BattleEntityFactory>.Instance.GetBtEntity(bullet) as EntityBullet;
            if (attacker.UnitType == EntityUnit.EmUnitType.Troop)
            {
                EntityTroop troop = attacker as EntityTroop;
                float disSqr = Vector3.Distance(troop.GetPos(), bulletEntity.m_pGameObj.transform.position);

                // For a troop attacker, a bullet landing under 3 units from that troop's position
                // may, on a RandomBool(10) roll, kill one random soldier of that troop at this
                // troop's position.
                if (disSqr < 3 && !troop.Dead)
                {
                    bool deadDice = SlgDef.RandomBool(10);
                    if (deadDice)
                    {
                        troop.RandomDeadSoldier(1, entity.GetPos());
                        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                    }
                }
            }

            if (attacker.UnitType == EntityUnit.EmUnitType.Soldier)
            {
                EntitySoldier soldier = attacker as EntitySoldier;
                float disSqr = UnityEngine.Vector3.Distance(soldier.GetPos(), bulletEntity.m_pGameObj.transform.position);
                if (disSqr < 3 && !soldier.Dead && soldier.Troop != null && !soldier.Troop.Dead)
                {
                    bool deadDice = SlgDef.RandomBool(10);
                    Debugger.Log("弩箭 死亡概率：" + deadDice);
                    if (deadDice)
                    {
                        soldier.Troop.DeadSoldier(soldier, bulletEntity.m_pGameObj.transform.position);
                        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                    }
                }
            }

            // Wall and trap attackers lose nothing here; this troop sends them MgsOnHit instead.
            if (attacker.UnitType == EntityUnit.EmUnitType.Wall
                || attacker.UnitType == EntityUnit.EmUnitType.Trap)
            {
                Singleton<EntityMessageDispatcher>.Instance.SendMessage("MgsOnHit", entity.Id, attacker.Id);
            }
        }
        return false;
    }

    /// <summary>
    /// Candidates are alive enemy troops of the Sh, Kn and Bat army types plus enemy walls and
    /// traps, and LongShoot widens the range to 9999. With ShootSearchByDis the nearest is taken if
    /// it is in range; otherwise a random in-range candidate is taken. With range 20 and candidates
    /// at 8 and 15, by-distance picks the one at 8 and random picks either; with both beyond 20, no
    /// target is set.
    /// </summary>
    private void CheckTarget(EntityTroop entity)
    {
        entity.LastCheckT = 0f;
        entity.AtkTroop = null;
        tempTroops = null;
        searchTroops.Clear();
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalAliveTroopsByArmyType(!entity.Left, new List<int>() {SlgDef.ArmyType_Sh, SlgDef.ArmyType_Kn,SlgDef.ArmyType_Bat},
            troop =>
            {
                searchTroops.Add(troop);
            });
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalAliveUnit<EntityWall>(!entity.Left, EntityUnit.EmUnitType.Wall,
            wall =>
            {
                searchTroops.Add(wall);
            });
        
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalAliveUnit<EntityTrap>(!entity.Left, EntityUnit.EmUnitType.Trap,
            trap =>
            {
                searchTroops.Add(trap);
            });
        
        inRangeTroops.Clear();
        float minDis = 99999;
        float shootRange = entity.LongShoot ? 9999 : entity.ShootRange;
        for (int i = 0; i < searchTroops.Count; i++)
        {
            if (!searchTroops[i].Dead)
            {
                float dis = UnityEngine.Vector3.Distance(searchTroops[i].GetPos(), entity.GetPos());
                if (dis < minDis)
                {
                    minDis = dis;
                    tempTroops = searchTroops[i];
                }
                if (dis < shootRange )
                {
                    inRangeTroops.Add(searchTroops[i]);
                }
            }
        }

        if (SlgLogic.ShootSearchByDis)
        {
            if (minDis < shootRange)
            {
                entity.AtkTroop = tempTroops;
            }
        }
        else
        {
            if (inRangeTroops.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, inRangeTroops.Count);
                entity.AtkTroop = inRangeTroops[index];
            }
        }
    }

    /// <summary>
    /// Sends each alive soldier at double speed to a point built from the stop line. Left troops
    /// head for RightStop, or RightStopHaveWall when a wall exists, and right troops head for
    /// LeftStop. On arrival, a soldier's speed is restored and it goes Idle.
    /// </summary>
    public static void TroopMoveHor(EntityTroop entity)
    {
        List<EntitySoldier> tempSoldiers = entity.GetAliveChild();
        for (int i = 0; i < tempSoldiers.Count; i++)
        {
            EntitySoldier soldier = tempSoldiers[i];
            soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed * 2;
            Vector3 tarHPos = SlgDef.GetHorV3(entity.Left ? (MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall ? SlgDef.RightStopHaveWall : SlgDef.RightStop): SlgDef.LeftStop, tempSoldiers[i].Pos);
            System.Action onMoveOver = () =>
            {
                soldier.Veh.MaxSpeed = soldier.Veh.InitMaxSpeed;
                soldier.ChangeState(TroopState.Idle);
            };
            soldier.ChangeState(TroopState.BreakRun, false, tarHPos, onMoveOver, false, SlgLogic.BreakFirstMoveWeight, false);
        }
    }
}
