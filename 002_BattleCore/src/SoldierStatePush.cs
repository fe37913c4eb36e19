/*
 * Runs the all-out push phase. Each soldier attacks the closest soldier of its troop's
 * AtkRushDmgTroop: melee types 1 and 3 swing, and other types shoot through
 * SoldierStatePursuitAtk.DoShoot. Ranged soldiers keep firing from Execute whenever InShootCD is
 * false. On each 'atk' or 'bullet_arrival' message, while SlgLogic.InPush is false, the state
 * checks whether the rush is over. If it is, the state starts the camera push, whose callback
 * either ends the troop action or continues the push. Melee 'atk' messages trigger another swing,
 * and ranged arrivals kill both the struck soldier and the shooter.
 */
using UnityEngine;

/// <summary>
/// 总攻
/// </summary>
public class SoldierStatePush : NState<EntitySoldier>
{
    public const int c_iPushMax = 2;
    public const float c_fPushDis = 5.0f;

    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        entity.Veh.CloseAllSteer();
        // PushNum starts at zero on entry and rises by one with each swing or shot.
        entity.PushNum = 0;
        DoPush(entity, true);
        entity.PlayPushSound();
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
        //射箭兵
        if(entity.ArmyType == 2 || entity.ArmyType == 4)
        {
            // Ranged soldiers fire again on each frame in which InShootCD is false.
            if(!entity.InShootCD)
            {
                ShootAtk(entity);
            }
        }
        
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
        entity.ClearUsedTimers();
    }

    private static System.Action dvd;
    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        if(message.msgId == "atk" || message.msgId == "bullet_arrival")
        {
            // InPush is set to true before the camera push starts, so only the first message that
            // finds the rush over starts the camera push.
            if(!MonoBehaviourSingleton<SlgLogic>.Instance.InPush)
            {
                //判断所有单位全部死亡则,攻守直接结束
                bool isOver = TroopStateRush.CheckDmgOver(entity.Troop);
                if(isOver)
                {
                    MonoBehaviourSingleton<SlgLogic>.Instance.InPush = true;
                    //打击结束,摄像机直接跟随
                    MonoBehaviourSingleton<SlgLogic>.Instance.FlowCamera(false);
                    // When the camera push completes, SomeSideDeadAll decides between EndTroopDo
                    // and PushOverDo.
                    MonoBehaviourSingleton<SlgLogic>.Instance.PushCamera(() =>
                        {
                            //收到全部完毕事件
                            Debugger.Log("推摄像机结束!");
                            if(MonoBehaviourSingleton<SlgLogic>.Instance.SomeSideDeadAll())
                            {
                                MonoBehaviourSingleton<SlgLogic>.Instance.EndTroopDo();
                            }
                            else
                            {
                                MonoBehaviourSingleton<SlgLogic>.Instance.PushOverDo();
                            }
                        });
                }
            }
            bool isMelee = entity.ArmyType == 1 || entity.ArmyType == 3;
            if(isMelee && message.msgId == "atk")
            {
                DoPush(entity);
                // RandomBool(5) decides whether an extra effect appears at the attacker, on top of
                // the next swing.
                bool canFx = SlgDef.RandomBool(5);
                if(canFx)
                {
                    SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                    obj.Go.transform.position = entity.Pos;
                }
            }
            if(!isMelee && message.msgId == "bullet_arrival")
            {
                // args[0] must be the hit entity's id. Only an entity whose exact type is
                // EntitySoldier is killed; subclasses are not.
                if(message.args.Length > 0)
                {
                    int iEntityId = (int) message.args[0];
                    BattleEntity pTargetEntity = Singleton<BattleEntityFactory>.Instance.GetBtEntity(iEntityId);
                    if(pTargetEntity.GetType() == typeof(EntitySoldier))
                    {
                        var atkTarget = (EntitySoldier) pTargetEntity;
                        {
                            // Each death is given the other soldier's position as the hit point.
                            atkTarget.Troop.DeadSoldier(atkTarget, entity.Pos);
                            entity.Troop.DeadSoldier(entity, atkTarget.Pos);
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Types 1 and 3 swing; every other type shoots.
    /// </summary>
    private void DoPush(EntitySoldier entity, bool showFx = false)
    {
        if(entity.ArmyType == 1 || entity.ArmyType == 3)
        {
            MeleeAtk(entity, showFx);
        }
        else
        {
            ShootAtk(entity);
        }
    }

    private void MeleeAtk(EntitySoldier entity, bool showFx)
    {
        entity.PlayClip("atk", true, "0");
        int iTimer = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(entity.ETimeModel,
                () =>
                {
                    // The enemy troop is checked again when the timer fires, not when the swing
                    // starts.
                    if(entity.Troop.AtkRushDmgTroop != null && !entity.Troop.AtkRushDmgTroop.Dead)
                    {
                        EntitySoldier atkTarget = entity.Troop.AtkRushDmgTroop.GetCloseSoldier(entity.Pos);
                        float dis = Vector3.Distance(atkTarget.Pos, entity.Pos);
                        // Only a target closer than 3 units dies, and the attacker dies with it; a
                        // farther target is left alone.
                        if(dis < 3.0f)
                        {
                            SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(114, "slg", entity.ETimeModel);
                            obj.Go.transform.position = atkTarget.Pos;
                            atkTarget.Troop.DeadSoldier(atkTarget, entity.Pos);
                            entity.Troop.DeadSoldier(entity, atkTarget.Pos);
                        }
                    }
                    
                }, entity.ActionRoleCVo.attackAnimation);
        entity.AddTimerRef(iTimer);
        entity.PushNum++;
    }

    private void ShootAtk(EntitySoldier entity)
    {
        entity.PlayClip("atk", true, "0");
        // With no living enemy troop the clip still plays and PushNum still rises, but nothing is
        // fired.
        if(entity.Troop.AtkRushDmgTroop != null && !entity.Troop.AtkRushDmgTroop.Dead)
        {
            EntitySoldier atkTarget = entity.Troop.AtkRushDmgTroop.GetCloseSoldier(entity.Pos);
            SoldierStatePursuitAtk.DoShoot(entity, atkTarget);
        }
        entity.PushNum++;
    }

    #endregion
}
