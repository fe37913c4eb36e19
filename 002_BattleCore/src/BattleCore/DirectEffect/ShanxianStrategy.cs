/*
 * Moves the caster rather than the target. CheckEffective only tests whether the caster is rigid.
 * DoEffect picks the first enemy from Finder.FindFullScreenAoe and flies the caster along the line
 * to that enemy, using CalMovedPos1 with a distance one more than the gap. The targetEntity
 * parameter supplies only the manager clock and the logged speed, and the log entry names the
 * caster as both source and target.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 闪现
    /// </summary>
    public class ShanxianStrategy : IDirectEffectStrategy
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
            // 目标集合
            var findRst = Finder.FindFullScreenAoe(skillEffect.LaunchEntity,
                (byte) CampFilterEnum.EnemyForce, (byte) StardardModuleTypeEnum.Enemy,
                (byte) StardardSectionTypeEnum.Count, 0,0,0,false,1);
                
            
            // If no enemy is found, there is no movement and no log entry.
            if (findRst.TargetEntityList.Count == 0)
            {
                return;
            }
            var targetE = findRst.TargetEntityList[0];
            
            // 计算与目标的距离
            var distance =  FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(skillEffect.LaunchEntity, targetE)) / 100;
            // A distance of zero after truncation ends the effect without moving the caster.
            if (distance == 0)
            {
                return;
            }
            
            // The move distance is the gap plus one; for example, an enemy 4 units away gives 5.
            var pos = FightHelper.CalMovedPos1(skillEffect.LaunchEntity, targetE, distance + 1);
            
            
            var x = pos.Key;
            var y = pos.Value;
            
            // 进入强行位移
            skillEffect.LaunchEntity.Interrupt(
                StateEnum.MoveState,StateEnum.AttackState,StateEnum.SkillState);
            skillEffect.LaunchEntity.FlyTargetX = x;
            skillEffect.LaunchEntity.FlyTargetY = y;
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            // The end time is taken from targetEntity's manager clock, while the field set is the
            // caster's.
            skillEffect.LaunchEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            skillEffect.LaunchEntity.FlySpeed = skillEffect.SkillEffectProto.DartSpeed;
            skillEffect.LaunchEntity.ChangeState(StateEnum.FlyState);
            
            // The caster's id is passed twice, as both source and target, because it is the entity
            // that moved.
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
