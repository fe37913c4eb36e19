/*
 * Implements the pull effect. CheckEffective rejects rigid targets. DoEffect asks
 * FightHelper.CalMovedPos1 for a destination from the caster, the target and a distance one unit
 * less than the current gap. It then interrupts the target's move, attack and skill states, sets
 * the fly destination, end time and speed, and switches the target to the fly state. Finally it
 * sends the manager a skill-effect log entry with the destination and speed.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;
using UnityEngine;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 钩人：将目标拉到施法者身前
    /// </summary>
    public class GourenStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            // Only rigidity is checked here; unlike knockback and knockdown, buffs with OnControl
            // handlers cannot block the pull.
            if (targetEntity.IsRigid)
            {
                return false;
            }
            return true;
        }
        public void DoEffect(SkillEffect skillEffect,Entity targetEntity)
        {
            // 目标当前距离
            var currentDistance = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(skillEffect.LaunchEntity, targetEntity)) / 100;
            // A target already within one unit is left alone, with no state change and no log
            // entry.
            if (currentDistance <= 1)
            {
                return;
            }

            // The move distance is one less than the gap; for example, a gap of 6 gives 5.
            var distance = currentDistance - 1;
            // 计算移动后的位置
            var pos = FightHelper.CalMovedPos1(skillEffect.LaunchEntity, targetEntity, distance);
            var x = pos.Key;
            var y = pos.Value;
            
            // 进入强行位移
            targetEntity.Interrupt(StateEnum.MoveState, StateEnum.AttackState, StateEnum.SkillState);
            targetEntity.FlyTargetX = x;
            targetEntity.FlyTargetY = y;
            // The duration defaults to 1000 in the units of Manager.CurrentTime; a nonzero
            // AuraHandler in the effect config replaces it.
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            targetEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            targetEntity.FlySpeed = skillEffect.SkillEffectProto.DartSpeed;
            targetEntity.ChangeState(StateEnum.FlyState);


            // The log carries the skill and effect ids, the destination and the fly speed, keyed
            // by RecordPropertyEnum values.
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
