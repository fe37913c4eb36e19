/*
 * Attack state for a trap entity. It re-picks an enemy troop on the opposite side at most every
 * 0.3 s of scaled time. While it holds a target, has no active shoot cooldown and is not playing
 * "atk", it schedules a shot after a random delay of up to 1 s. Nu-che traps choose by army-type
 * priority and then distance in CheckTarget2, while the others go through CheckTarget. A shot
 * plays "atk" and, after the configured attack animation time, spawns a bullet or a rock-stone as
 * a child of the trap. The search lists are cleared at the start of every check.
 */
using System.Collections.Generic;
using UnityEngine.Profiling;

public class TrapStateAtk : NState<EntityTrap>
{
    /// <summary>
    /// Candidate troops for the current check, cleared and refilled on every check.
    /// </summary>
    private List<EntityUnit> searchUnit = new List<EntityUnit>();
    private List<EntityUnit> inRangeUnit = new List<EntityUnit>();
    /// <summary>
    /// Distance from the trap to each candidate, filled in CheckTarget so the sort comparator can
    /// read it instead of recomputing it.
    /// </summary>
    private Dictionary<EntityUnit, float> dicUnitDis = new Dictionary<EntityUnit, float>();

    private EntityUnit tempMinUnit;
    private EntityUnit tempMaxUnit;
    
    public void Enter(EntityTrap entity, params object[] args)
    {
        // Starts above the 0.3 threshold so the first Execute runs a target check at once.
        entity.LastCheckT = 10f;
    }

    public void Execute(EntityTrap entity, params object[] args)
    {
        Profiler.BeginSample("[Debug]TrapState.Execute");
        
        // The target check runs only once the accumulated scaled time passes 0.3. The check resets
        // it to 0, so no time is added on the frame it runs.
        if (entity.LastCheckT > 0.3f)
        {
            if (entity.ArmyType == SlgDef.ArmyType_NuChe)
                CheckTarget2(entity);
            else
            CheckTarget(entity);
        }
        else
        {
            // Delta time is multiplied by this trap's time-model scale, so re-targeting slows down
            // or speeds up with that model.
            entity.LastCheckT += UnityEngine.Time.deltaTime * MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(entity.ETimeModel);
        }

        if (entity.AtkEntity != null)
        {
            // Scheduling needs no active shoot cooldown and a current action other than "atk".
            if (!entity.InShootCD && entity.ActionName != "atk")
            {
                // Random delay in [0, 1] s, also stored as ShootTime on the trap's time-model
                // clock; a roll of 0.4 fires 0.4 s from now.
                float ts = UnityEngine.Random.Range(0f, 1f);
                entity.ShootTime = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(entity.ETimeModel) + ts;
                // The timer fires after ts on the trap's time model: rock-stone traps throw a
                // rock, and every other army type fires a bullet.
                int timerIndex = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel, () =>
                {
                    if (entity.ArmyType == SlgDef.ArmyType_RockStoneMan)
                        RockStoneShoot(entity);
                    else
                        BulletTrapShoot(entity);
                }, ts);
                // Records the timer index on the trap; Exit calls ClearUsedTimers on the same
                // trap.
                entity.AddTimerRef(timerIndex);
            }
        }
        
        Profiler.EndSample();
    }

    public void Exit(EntityTrap entity, params object[] args)
    {
        entity.ClearUsedTimers();
    }

    public bool OnMessage(EntityTrap entity, MessageBody message)
    {
        // An "atk" message switches the trap to a looping "idle2" clip.
        if (message.msgId == "atk")
        {
            entity.PlayClip("idle2", true);
        }
        
        // For a bullet arrival, senderId is the bullet and args[0] is the attacker's id; only
        // soldier attackers are handled.
        if (message.msgId == "bullet_arrival")
        {
            int att = (int)message.args[0];
            int bullet = message.senderId;
            EntityUnit attacker = Singleton<BattleEntityFactory>.Instance.GetBtEntity(att) as EntityUnit;
            EntityBullet bulletEntity = Singleton<BattleEntityFactory>.Instance.GetBtEntity(bullet) as EntityBullet;

            if (attacker.UnitType == EntityUnit.EmUnitType.Soldier)
            {
                EntitySoldier soldier = attacker as EntitySoldier;
                float disSqr = UnityEngine.Vector3.Distance(soldier.GetPos(), bulletEntity.m_pGameObj.transform.position);
                // The hit counts only if the bullet lands under 3 units from the soldier and both
                // the soldier and its troop are alive. A RandomBool(70) roll then decides whether
                // that soldier dies at the bullet's position.
                if (disSqr < 3 && !soldier.Dead && soldier.Troop != null && !soldier.Troop.Dead)
                {
                    bool deadDice = SlgDef.RandomBool(70);
                    if (deadDice)
                    {
                        soldier.Troop.DeadSoldier(soldier, bulletEntity.m_pGameObj.transform.position);
                        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                    }
                }
            }
        }
        
        // Always returns false, including for handled messages.
        return false;
    }

    /// <summary>
    /// Resets the target and the check timer, gathers alive troops on the opposite side, keeps
    /// those strictly inside ShootRange and sorts them nearest first. Only the nu-che and
    /// rock-stone army types then assign a target; any other type leaves AtkEntity null.
    /// </summary>
    private void CheckTarget(EntityTrap entity)
    {
        entity.LastCheckT = 0f;
        entity.AtkEntity = null;
        searchUnit.Clear();
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalAliveUnit<EntityTroop>(!entity.Left, EntityUnit.EmUnitType.Troop,
            troop =>
            {
                searchUnit.Add(troop);
            });
        inRangeUnit.Clear();
        dicUnitDis.Clear();
        float minDis = 99999;
        float shootRange = entity.ShootRange;
        float maxDis = 0;
        
        for (int i = 0; i < searchUnit.Count; i++)
        {
            if (!searchUnit[i].Dead)
            {
                float dis = UnityEngine.Vector3.Distance(searchUnit[i].GetPos(), entity.GetPos());
                if (dis < shootRange )
                {
                    inRangeUnit.Add(searchUnit[i]);
                }

                // A troop reported twice keeps its first distance.
                if (!dicUnitDis.ContainsKey(searchUnit[i]))
                {
                    dicUnitDis.Add(searchUnit[i], dis);
                }
            }
        }
        
        // Sorts by ascending distance, so the nearest is at index 0 and the farthest last. A unit
        // missing from the cache gets its distance computed directly.
        inRangeUnit.Sort((unitA,unitB)=> 
        {
            float disA = 0;
            float disB = 0;
            if (dicUnitDis.ContainsKey(unitA))
                disA = dicUnitDis[unitA];
            else
                disA = UnityEngine.Vector3.Distance(unitA.GetPos(), entity.GetPos());
            
            
            if (dicUnitDis.ContainsKey(unitB))
                disB = dicUnitDis[unitB];
            else
                disB = UnityEngine.Vector3.Distance(unitB.GetPos(), entity.GetPos());
            
            int compareResult;
            
            if (disA > disB)
            {
                compareResult = 1;
            }
            else if (disA == disB)
            {
                compareResult = 0;//相等为0
            }
            else {
                compareResult = -1;
            }
            
            return compareResult;
        });
        
        if (entity.ArmyType == SlgDef.ArmyType_NuChe)
        {
            if (inRangeUnit.Count > 0)
            {
                // Picks from the last ArmyTroopNum entries, the farthest ones. With 5 in range and
                // ArmyTroopNum at 3, index starts at 2, and integer Random.Range(2, 5) yields 2, 3
                // or 4. With ArmyTroopNum or fewer in range, the clamp gives 0 and any entry can
                // be chosen.
                int index = UnityEngine.Mathf.Clamp(inRangeUnit.Count - SlgDef.ArmyTroopNum, 0, inRangeUnit.Count);
                index = UnityEngine.Random.Range(index, inRangeUnit.Count);
                if (index < inRangeUnit.Count)
                {
                    entity.AtkEntity = inRangeUnit[index];
                }
            }
        }
        else if (entity.ArmyType == SlgDef.ArmyType_RockStoneMan)
        {
            if (inRangeUnit.Count > 0)
            {
                // Rock-stone traps take the nearest in-range troop.
                entity.AtkEntity = inRangeUnit[0];
            }
        }
    }
    
    /// <summary>
    /// Sorts every candidate by army-type weight times 10000 plus distance, then takes the first
    /// alive one strictly inside ShootRange, so type priority outranks distance while distances
    /// stay below 10000. For example, a weight-1 troop at 50 units scores 10050 and beats a
    /// weight-2 troop at 5 units, which scores 20005.
    /// </summary>
    private void CheckTarget2(EntityTrap entity)
    {
        entity.LastCheckT = 0f;
        entity.AtkEntity = null;
        searchUnit.Clear();
        MonoBehaviourSingleton<SlgLogic>.Instance.TraversalAliveUnit<EntityTroop>(!entity.Left, EntityUnit.EmUnitType.Troop,
            troop =>
            {
                searchUnit.Add(troop);
            });
        inRangeUnit.Clear();
        dicUnitDis.Clear();
        float shootRange = entity.ShootRange;
        searchUnit.Sort((a, b) =>
        {
            int weightA = GetArmyTypeSearchWeight(a.ArmyType);
            int weightB = GetArmyTypeSearchWeight(b.ArmyType);
            float disA = UnityEngine.Vector3.Distance(a.GetPos(), entity.GetPos());
            float disB = UnityEngine.Vector3.Distance(b.GetPos(), entity.GetPos());

            var wdis1 = 10000 * weightA + disA;
            var wdis2 = 10000 * weightB + disB;
            int compareResult;
            if (wdis1 < wdis2)
            {
                compareResult = -1;
            }
            else if (wdis1 == wdis2)
            {
                compareResult = 0;//相等为0
            }
            else{
                compareResult = 1;
            }
            return compareResult;
        });
        // Dead units stay in the sorted list and are skipped here; the break keeps the
        // highest-priority match.
        for (int i = 0; i < searchUnit.Count; i++)
        {
            if (!searchUnit[i].Dead)
            {
                float dis = UnityEngine.Vector3.Distance(searchUnit[i].GetPos(), entity.GetPos());
                if (dis < shootRange)
                {
                    entity.AtkEntity = searchUnit[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lower weight is searched first: Bat 1, Kn 2, Tank 3, Sh 4, and every other army type 5.
    /// </summary>
    int GetArmyTypeSearchWeight(int armyType)
    {
        if (armyType == SlgDef.ArmyType_Bat) return 1;
        if (armyType == SlgDef.ArmyType_Kn) return 2;
        if (armyType == SlgDef.ArmyType_Tank) return 3;
        if (armyType == SlgDef.ArmyType_Sh) return 4;
        return 5;
    }
    
    /// <summary>
    /// Plays "atk" at once and spawns the bullet after attackAnimation on the trap's time model.
    /// The target is read again when the timer fires, because a later check may have set it to
    /// null; in that case the timer only logs and skips the shot.
    /// </summary>
    private void BulletTrapShoot(EntityTrap entity)
    {

        entity.PlayClip("atk", false, "0");

        int timerIndex = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel, () =>
        {
            if (entity.AtkEntity == null)
            {
                Debugger.Log("目标丢失");
                return;
            }
            
            BulletVo boi = new BulletVo();
            // Damage is left at 0 here.
            boi.dmg = 0;
            boi.config = entity.BulletConfig;
                    
            // The bullet aims at one unit taken from the target troop, at a point from that unit's
            // GetRandomPos given the trap root's position.
            EntityUnit unit = entity.AtkEntity.GetRandomUnit();
                    
            // Rotates the config offset by the root rotation and adds it to the trap position.
            UnityEngine.Vector3 offsetPos = entity.GoRoot.transform.rotation * entity.BulletConfig.pos + entity.GetPos();
            // The launch angle is the root's Euler angles plus the configured angle offset.
            UnityEngine.Vector3 rot = entity.GoRoot.transform.eulerAngles + entity.BulletConfig.angle;
                    
            // The bullet is created on the SlgBattle time model, not on the trap's own ETimeModel.
            EntityBullet bullet = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityBullet>(TimeModel.SlgBattle);
            bullet.OnCreate(unit.Id, boi, unit.GetRandomPos(entity.GoRoot.transform.position), offsetPos, rot, entity.ActionRoleCVo.slgShootType, 0.1f);
            // Links bullet and trap both ways: the trap lists the bullet id as a child, and the
            // bullet gets the trap as its parent.
            entity.InsertChild(bullet.Id);
            bullet.SetParent(entity);
        }, entity.ActionRoleCVo.attackAnimation);
        entity.AddTimerRef(timerIndex);
    }

    /// <summary>
    /// Uses the same timing and null-target check as BulletTrapShoot but spawns an EntityRockStone.
    /// Its born position and angle are stored as entity attributes with type code 7 before OnCreate
    /// receives the first attack fly effect of the action config.
    /// </summary>
    private void RockStoneShoot(EntityTrap entity)
    {

        entity.PlayClip("atk", false, "0");
        int timerIndex = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel, () =>
        {
            if (entity.AtkEntity == null)
            {
                Debugger.Log("目标丢失");
                return;
            }
            
            var atkPos = entity.AtkEntity.GetRandomPos(entity.GoRoot.transform.position);
            UnityEngine.Vector3 offsetPos = entity.GoRoot.transform.rotation * entity.BulletConfig.pos + entity.GetPos();
            UnityEngine.Vector3 rot = entity.GoRoot.transform.eulerAngles + entity.BulletConfig.angle;
            var rock = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityRockStone>(TimeModel.SlgBattle);
            rock.EntityAttr.AddAttr("bornpos", 7, offsetPos);

            rock.EntityAttr.AddAttr("bornangle", 7, rot);
            rock.OnCreate(entity.ActionRoleCVo.GetAtkFlyEff(0));
                    
            entity.InsertChild(rock.Id);
            rock.SetParent(entity);
        }, entity.ActionRoleCVo.attackAnimation);
        entity.AddTimerRef(timerIndex);
    }
}
