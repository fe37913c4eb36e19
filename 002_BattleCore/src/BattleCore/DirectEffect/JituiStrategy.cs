/*
 * Knocks a target back. Eligibility uses the same rigid check and OnControl buff veto as
 * knockdown. DoEffect gets a destination from FightHelper.CalMovedPos2, using the caster, the
 * target and the effect's SkillEffExtraPoint, and flies the target there at DartSpeed. The move,
 * attack and skill states are interrupted before the fly fields are set and the fly state entered;
 * a log entry with the ids, destination and speed follows.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;
using UnityEngine;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 击退目标触发后退
    /// </summary>
    public class JituiStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            if (targetEntity.IsRigid)
            {
                return false;
            }
            else
            {
                // Any buff holding an OnControl check handler that returns false blocks the
                // knockback. Buffs without such handlers never block it.
                foreach (var pair in targetEntity.BuffMap)
                {
                    var buffList = pair.Value;
                    for(var i = 0; i < buffList.Count; i++)
                    {
                        var buff = buffList[i];
                        if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnControl, out var handlers))
                        {
                            continue;
                        }
                        
                        
                        for (var index = 0; index < handlers.Count; index++)
                        {
                            var checkHandler = handlers[index];
                            if (!checkHandler(buff))
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }
        public void DoEffect(SkillEffect skillEffect,Entity targetEntity)
        {
            // 计算击退后的位置
            var pos = FightHelper.CalMovedPos2(skillEffect.LaunchEntity, targetEntity,skillEffect.SkillEffectProto.SkillEffExtraPoint);
            var x = pos.Key;
            var y = pos.Value;
            
            // 进入强行位移
            targetEntity.Interrupt(StateEnum.MoveState,StateEnum.AttackState,StateEnum.SkillState);
            targetEntity.FlyTargetX = x;
            targetEntity.FlyTargetY = y;
            // The default duration is 1000, replaced by AuraHandler when it is nonzero; for
            // example, AuraHandler 600 gives ActionEndTime = CurrentTime + 600.
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            targetEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            // The speed comes from DartSpeed and is read back into the log below, so it must be
            // assigned before the log entry is built.
            targetEntity.FlySpeed = skillEffect.SkillEffectProto.DartSpeed;
            targetEntity.ChangeState(StateEnum.FlyState);
            
            // The log records the skill and effect ids, the computed destination and the speed.
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.ToPosX] = x;
            dic[(int)RecordPropertyEnum.ToPosY] = y;
            dic[(int)RecordPropertyEnum.MoveSpeed] = targetEntity.FlySpeed;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
