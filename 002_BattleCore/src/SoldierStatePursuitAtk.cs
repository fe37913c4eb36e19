/*
 * Runs a scripted duel in which a soldier chases one target, attacks it a random number of times,
 * and finally both soldiers die. Enter stores the target, a bool flag and the hit counters on the
 * entity and starts pursuit steering; Execute starts attacking once the target is within
 * PursuitDis. Melee types 1 and 3 resolve each swing on a timer. Other types fire a bullet through
 * DoShoot, which SoldierStatePush also uses. Each 'atk' or 'bullet_arrival' message starts the
 * next attack until InPerNum passes InPerMaxNum. Exit clears the timers and InPerformDead.
 */
using DG.Tweening;
using GameFramework;
using UnityEngine;

/// <summary>
/// 冲锋
/// </summary>
public class SoldierStatePursuitAtk : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Needs args[0] as the target EntitySoldier and args[1] as a boxed bool; with fewer args
        // the state is entered with no setup at all.
        if(args.Length < 2)
        {
            return;
        }
        entity.Veh.CloseAllSteer();
        entity.PlayClip("run", true);
        var target = (EntitySoldier) args[0];
        entity.InPerWin = (bool) args[1];
        entity.PreformTarget = target;
        entity.InPerformDead = true;
        entity.InPerNum = 0;
        // With int arguments Random.Range excludes the upper bound. Types 2 and 4 get Range(1,1),
        // which returns 1; other types get 1 or 2.
        entity.InPerMaxNum = UnityEngine.Random.Range(1, (entity.ArmyType == 2 || entity.ArmyType == 4) ? 1 : 3);

        // The lambdas are read on each steering update, so pursuit follows the target's live
        // position, facing and velocity.
        entity.Veh.SetSteerPurSuit(() => target.Veh.Postion, () => target.Veh.Forward, () => target.Veh.V3Velocity);
        entity.PursuitDis = 0;
        //根据兵种,取攻击距离
        if(entity.ArmyType == 1 || entity.ArmyType == 3)
        {
            entity.PursuitDis = entity.ActionRoleCVo.slgMeleetRange;
        }
        else if(entity.ArmyType == 2 || entity.ArmyType == 4)
        {
            entity.PursuitDis = entity.ActionRoleCVo.slgShootRange;
        }
        // A random extra distance is added to the range; for example, a melee range of 2 plus a
        // roll of 0.4 makes the soldier stop at 2.4.
        entity.PursuitDis += SlgDef.RandomFloat(0, 1.0f);
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
        // The 'run' check stops this from firing again after DoAtk has switched the clip to 'atk'.
        if(entity.ActionName == "run" && Vector3.Distance(entity.Pos, entity.PreformTarget.Pos) < entity.PursuitDis)
        {
            DoAtk(entity);
        }
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
        entity.ClearUsedTimers();
        entity.InPerformDead = false;
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        // For ranged soldiers the next shot is fired before the arrival is counted. With
        // InPerMaxNum 1, the first arrival fires again and makes InPerNum 1. The second arrival
        // fires again, makes InPerNum 2 and kills both soldiers.
        if(message.msgId == "atk" || message.msgId == "bullet_arrival")
        {
            // The counter is checked before attacking; once InPerNum exceeds InPerMaxNum the
            // soldier changes to state 1010 instead.
            if(entity.InPerNum > entity.InPerMaxNum)
            {
                entity.ChangeState(1010);
            }
            else
            {
                DoAtk(entity);
            }
            //射箭兵打中目标
            if(message.msgId == "bullet_arrival")
            {
                // Ranged hits are counted when the bullet arrives, not when it is fired.
                MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
                MonoBehaviourSingleton<SlgLogic>.Instance.SoldierPushAtk();
                entity.InPerNum++;
                if(entity.InPerNum > entity.InPerMaxNum)
                {
                    SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                    obj.Go.transform.position = entity.PreformTarget.Pos;
                    entity.PreformTarget.Troop.DeadSoldier(entity.PreformTarget, entity.PreformTarget.Pos);
                    entity.Troop.DeadSoldier(entity, entity.Pos);
                }
                else
                {
                    SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                    obj.Go.transform.position = entity.PreformTarget.Pos;
                    //50%几率死亡
                    if(SlgDef.RandomBool(50))
                    {
                        // A non-final hit kills the target with even odds and passes the
                        // attacker's position as the hit point.
                        entity.PreformTarget.Troop.DeadSoldier(entity.PreformTarget, entity.Pos, true);
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Steering is turned off, then the attack is chosen by type: 1 and 3 swing, and every other
    /// type shoots.
    /// </summary>
    private void DoAtk(EntitySoldier entity)
    {
        entity.Veh.CloseAllSteer();
        if(entity.ArmyType == 1 || entity.ArmyType == 3)
        {
            MeleeAtk(entity);
        }
        else
        {
            ShootAtk(entity);
        }
    }

    private void MeleeAtk(EntitySoldier entity)
    {
        entity.PlayClip("atk", true, "0");
        entity.PlayPushSound();
        MonoBehaviourSingleton<SlgLogic>.Instance.ShakeCamera();
        MonoBehaviourSingleton<SlgLogic>.Instance.SoldierPushAtk();
        // Melee hits are counted at the swing. With InPerMaxNum 2, the third swing schedules the
        // deaths of both soldiers after attackAnimation.
        entity.InPerNum++;
        if(entity.InPerNum > entity.InPerMaxNum)
        {
            int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                    obj.Go.transform.position = entity.PreformTarget.Pos;
                    entity.PreformTarget.Troop.DeadSoldier(entity.PreformTarget, entity.PreformTarget.Pos);
                    entity.Troop.DeadSoldier(entity, entity.Pos);
                },
                entity.ActionRoleCVo.attackAnimation);
            entity.AddTimerRef(iTimer);
        }
        else
        {
            // Earlier swings show the hit effect on the target after the animation delay and then
            // kill it with even odds.
            int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
               () =>
               {
                   SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                   obj.Go.transform.position = entity.PreformTarget.Pos;
                   if(SlgDef.RandomBool(50))
                   {
                       entity.PreformTarget.Troop.DeadSoldier(entity.PreformTarget, entity.Pos, true);
                   }
               }, entity.ActionRoleCVo.attackAnimation);
        }
    }

    private void ShootAtk(EntitySoldier entity)
    {
        entity.PlayClip("atk", true, "0");
        entity.PlayPushSound();
        DoShoot(entity, entity.PreformTarget);
    }

    /// <summary>
    /// Creates the bullet only after attackAnimation has elapsed, and registers the timer so that
    /// the caller's Exit can cancel it.
    /// </summary>
    public static void DoShoot(EntitySoldier entity, EntityUnit target)
    {
        int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    var bulletVo = new BulletVo()
                    {
                        dmg = 0,
                        config = entity.BulletConfig
                    };
                    EntityUnit atkUnit = target;
                    // BulletConfig.pos is a local offset; it is rotated by the soldier's facing
                    // and then added to its position.
                    var shootPos = entity.GoRoot.transform.rotation * entity.BulletConfig.pos + entity.Pos;
                    var shootAngle = entity.GoRoot.transform.eulerAngles + entity.BulletConfig.angle;
                    var bullet = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityBullet>(entity.ETimeModel);
                    // The bullet aims at a random point on the target, and it is recorded as a
                    // child of the shooter, which also becomes its parent.
                    bullet.OnCreate(atkUnit.Id, bulletVo, atkUnit.GetRandomPos(entity.GoRoot.transform.position), shootPos, shootAngle, entity.ActionRoleCVo.slgShootType);
                    entity.InsertChild(bullet.Id);
                    bullet.SetParent(entity);
                },
                entity.ActionRoleCVo.attackAnimation);
        entity.AddTimerRef(iTimer);
        // ShootTime records the scaled clock when the shot is scheduled, not when the bullet
        // appears.
        entity.ShootTime = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(entity.ETimeModel);
    }

    #endregion
}
