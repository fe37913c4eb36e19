/*
 * Drains morale from the target. The amount is CalHurtCrit of the caster with SkillEffBasePoint,
 * and the target's Morale is lowered by it but never below zero. A log entry with the ids, crit
 * flag and CostMorale is then sent. CheckEffective always returns true.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;
using UnityEngine;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 气力减值
    /// </summary>
    public class ShunjianjianqiStragtegy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {

            
            var basePoint = skillEffect.SkillEffectProto.SkillEffBasePoint;

            // Here the caster is passed to CalHurtCrit, unlike the morale-restore effect, which
            // passes the target.
            var tuple = FightHelper.CalHurtCrit(skillEffect.LaunchEntity, basePoint);
            var hurt = tuple.Hurt;
            int point = hurt;

            // 目标当前气力
            var battleTmp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Morale);
                
            // The drain is limited to what the target has; for example, morale 15 and an amount of
            // 40 leave a point of 15 and a final morale of 0.
            if (battleTmp < point)               
            {
                point = battleTmp;        // 扣除量为目标剩余量
            }
                
            targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Morale, battleTmp - point);
            
            
            // 记录日志
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] =skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.IsCrit] = BattleGlobal.BoolToInt(tuple.IsCrit);
            // CostMorale logs the uncapped amount, which can exceed what was actually removed.
            dic[(int)RecordPropertyEnum.CostMorale] = hurt;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
