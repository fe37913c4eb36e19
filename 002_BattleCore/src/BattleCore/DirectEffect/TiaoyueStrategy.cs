/*
 * Makes the caster jump relative to its normal-attack target. CheckEffective only rejects a rigid
 * caster. DoEffect takes the first entity from Finder.FindNormalAtkTarget, gets a destination from
 * CalMovedPos1 at a distance of SkillEffBasePoint, and flies the caster there. The log names the
 * caster as both source and target.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 跳跃
    /// </summary>
    public class TiaoyueStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            if (skillEffect.LaunchEntity.IsRigid)
            {
                return false;
            }

            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            // 获取普通攻击目标
            var findTargetList = Finder.FindNormalAtkTarget(skillEffect.LaunchEntity);
            // If there is no attack target, there is no jump and no log entry.
            if (findTargetList.Count == 0)
            {
                return;
            }
            
            var targetE = findTargetList[0];
            
            // The distance is the fixed SkillEffBasePoint, not a value derived from the current
            // gap as in the pull and flash effects.
            var pos = FightHelper.CalMovedPos1(skillEffect.LaunchEntity, targetE,skillEffect.SkillEffectProto.SkillEffBasePoint);
            
            
            //然后移动到此处

            var x = pos.Key;
            var y = pos.Value;
            
            
            
            // The interrupt precedes the fly fields and ChangeState, so the caster's running move,
            // attack or skill ends first.
            skillEffect.LaunchEntity.Interrupt(
                StateEnum.MoveState,StateEnum.AttackState,StateEnum.SkillState);
            skillEffect.LaunchEntity.FlyTargetX = x;
            skillEffect.LaunchEntity.FlyTargetY = y;
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            // The end time uses the clock of targetEntity's manager, while every other field set
            // here belongs to the caster.
            skillEffect.LaunchEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            skillEffect.LaunchEntity.FlySpeed = skillEffect.SkillEffectProto.DartSpeed;
            skillEffect.LaunchEntity.ChangeState(StateEnum.FlyState);
            
            // The log records the ids, the destination and a speed value.
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.ToPosX] = x;
            dic[(int)RecordPropertyEnum.ToPosY] = y;
            dic[(int)RecordPropertyEnum.MoveSpeed] = targetEntity.FlySpeed;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , skillEffect.LaunchEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
