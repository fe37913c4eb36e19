/*
 * Restores morale to the target in one step. The effect's SkillEffBasePoint goes through
 * FightHelper.CalHurtCrit to produce an amount and a crit flag. The amount is added to the
 * target's Morale, capped at HeroMoraleLimit from the basic proto, and then logged. CheckEffective
 * always returns true, so no rigid or buff check applies.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;
using BattleCore.Proto;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 瞬间回复气力
    /// </summary>
    public class ShunjianhuiqiStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            
            var basePoint = skillEffect.SkillEffectProto.SkillEffBasePoint;

            // The target, not the caster, is the entity passed to CalHurtCrit.
            var tuple = FightHelper.CalHurtCrit(targetEntity, basePoint);
            var hurt = tuple.Hurt;
            int point = hurt;
            
            var battleX = targetEntity.GetIntProperty((int)RecordPropertyEnum.Morale);

            // 恢复气力，不超过气力上限
            var maxMorale = ProtoInst.Cache.GetBasicProto().HeroMoraleLimit;
            // The result is capped at the limit; for example, morale 80, amount 30 and limit 100
            // give a point of 20 and a final morale of 100.
            if (battleX + point > maxMorale)
            {
                point = maxMorale - battleX;
            }
            
            targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Morale, battleX + point);
            
            // 记录日志
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.IsCrit] = BattleGlobal.BoolToInt(tuple.IsCrit);
            // The log stores the uncapped CalHurtCrit amount, not the capped point actually added.
            dic[203] = hurt;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
