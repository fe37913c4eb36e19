/*
 * Makes a ranged soldier fire one shot at a random unit of its troop's AtkTroop, after a delay
 * given in args[0]. If the enemy troop is missing or dead at entry, the soldier returns to Idle
 * and sends 'shoot_over' to its troop. If that is found only when the shot is due, no bullet is
 * created. Otherwise the soldier idles through the delay, plays a one-shot attack clip, and
 * creates the bullet after attackAnimation. An 'atk' message returns the soldier to Idle and sends
 * 'shoot_over'.
 */
using UnityEngine;

/// <summary>
/// 射爆状态(只能用在射箭兵,巫师)
/// </summary>
public class SoldierStateShoot : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        entity.Veh.CloseAllSteer();
        if(NeedToIdle(entity))
        {
            entity.ChangeState(SoldierState.Idle);
            Singleton<EntityMessageDispatcher>.Instance.SendMessage("shoot_over", entity.Id, entity.Troop.Id);
            return;
        }
        float fDelayTime = 0.0f;
        if(args.Length > 0)
        {
            // args[0] must be a boxed float. With zero or no delay, nothing is scheduled, no clip
            // starts and ShootTime is not set.
            fDelayTime = (float) args[0];
        }
        int iTimer;
        if(fDelayTime > 0)
        {
            iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    // The timers are nested: the outer one waits out the delay and starts the
                    // clip, and the inner one spawns the bullet. For example, a delay of 0.5 with
                    // an animation of 0.3 fires at 0.8.
                    int iAtkTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                        () =>
                        {
                            // The target troop is checked again at fire time, so a troop that died
                            // during the wait gets no bullet.
                            if(!NeedToIdle(entity))
                            {
                                var bulletVo = new BulletVo()
                                     {
                                        dmg = 0,
                                        config = entity.BulletConfig
                                    };
                                EntityUnit atkUnit = entity.Troop.AtkTroop.GetRandomUnit();
                                var shootPos = entity.GoRoot.transform.rotation * entity.BulletConfig.pos + entity.Pos;
                                var shootAngle = entity.GoRoot.transform.eulerAngles + entity.BulletConfig.angle;
                                var bullet = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityBullet>(entity.ETimeModel);
                                bullet.OnCreate(atkUnit.Id, bulletVo, atkUnit.GetRandomPos(entity.GoRoot.transform.position), shootPos, shootAngle, entity.ActionRoleCVo.slgShootType);
                                entity.InsertChild(bullet.Id);                                
                                bullet.SetParent(entity);
                            }
                        },
                        entity.ActionRoleCVo.attackAnimation);
                    entity.PlayClip("atk", false, "0");
                    entity.AddTimerRef(iAtkTimer);
                },
                fDelayTime);
            entity.PlayClip("idle", true);
            entity.AddTimerRef(iTimer);
            // ShootTime is set to the end of the delay, not to the moment the bullet leaves.
            entity.ShootTime = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(entity.ETimeModel) + fDelayTime;
        }
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
        entity.ClearUsedTimers();
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        if(message.msgId == "atk")
        {
            entity.ChangeState(SoldierState.Idle);
            Singleton<EntityMessageDispatcher>.Instance.SendMessage("shoot_over", entity.Id, entity.Troop.Id);
        }
        return false;
    }

    #endregion

    private bool NeedToIdle(EntitySoldier entity)
    {
        // A missing target troop counts as needing idle; otherwise the soldier idles only once
        // that troop is dead.
        if(entity.Troop.AtkTroop == null)
        {
            return true;
        }
        else
        {
            //目标没死,需要继续射击
            if(!entity.Troop.AtkTroop.Dead)
            {
                return false;
            }
        }
        return true;
    }
}
