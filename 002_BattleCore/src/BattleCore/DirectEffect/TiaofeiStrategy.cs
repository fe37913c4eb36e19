/*
 * Launches the target in place. Eligibility uses the same rigid check and OnControl buff veto as
 * knockdown and knockback. DoEffect sets the target's own current position as the fly destination,
 * sets a duration and DartSpeed, and switches the target to the fly state. Unlike knockdown, it
 * also sets FlySpeed and logs it.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;
using UnityEngine;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 跳飞
    /// </summary>
    public class TiaofeiStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            if (targetEntity.IsRigid)
            {
                return false;
            }
            else
            {
                // One failing OnControl check handler on any buff is enough to reject the effect;
                // an empty BuffMap accepts it.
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
        
        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            // The destination equals the current position, so the target keeps its coordinates.
            var x = targetEntity.GetIntProperty((int)RecordPropertyEnum.PosX);
            var y = targetEntity.GetIntProperty((int)RecordPropertyEnum.PosY);
            // The interrupt comes first, so any move, attack or skill in progress is cut off
            // before the fly state is entered.
            targetEntity.Interrupt(
                StateEnum.MoveState,StateEnum.AttackState,StateEnum.SkillState);
            targetEntity.FlyTargetX = x;
            targetEntity.FlyTargetY = y;
            // The duration is 1000 by default, overridden by a nonzero AuraHandler.
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            targetEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            // DartSpeed is assigned even though the destination is unchanged, and it is logged as
            // MoveSpeed.
            targetEntity.FlySpeed = skillEffect.SkillEffectProto.DartSpeed;
            targetEntity.ChangeState(StateEnum.FlyState);
            
            // The log holds the ids and the speed but no destination.
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.MoveSpeed] = targetEntity.FlySpeed;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
