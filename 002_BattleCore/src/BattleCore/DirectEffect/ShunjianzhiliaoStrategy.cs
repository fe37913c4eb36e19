/*
 * Heals the target instantly. CheckEffective lets any buff with a failing OnHpRecovery check
 * handler block the heal. DoEffect derives an amount from one of the caster's properties, passes
 * it through CalHurtCrit on the target, adds it to Hp capped at ARR_HPLIMIT, and logs it.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.DirectEffect
{
    public class ShunjianzhiliaoStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect, Entity targetEntity)
        {
            // Only OnHpRecovery handlers matter here; rigid targets and control-type buffs do not
            // block healing.
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffList = pair.Value;
                for(var i = 0; i < buffList.Count; i++)
                {
                    var buff = buffList[i];
                    if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnHpRecovery, out var handlers))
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
        
        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            // 治疗计算基础
            var basePoint = skillEffect.LaunchEntity.GetIntProperty(skillEffect.SkillEffectProto.SkillEffBaseType);
            // The amount is property * SkillEffBasePoint / 10000 + SkillEffExtraPoint; for
            // example, a property of 2000, a base point of 5000 and an extra point of 100 give
            // 1100.
            var preBaseHurt = basePoint * skillEffect.SkillEffectProto.SkillEffBasePoint / 10000 +
                              skillEffect.SkillEffectProto.SkillEffExtraPoint;

            // Crit is rolled with the target as the entity passed to CalHurtCrit.
            var tuple = FightHelper.CalHurtCrit(targetEntity, preBaseHurt);
            var hurt = tuple.Hurt;
            var baseHurt = hurt;
            
            // 恢复hp，范围(0~maxHp)
            var hp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
            var maxHp = targetEntity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT);
            // The heal is capped at max HP; for example, 9500 of 10000 HP with 1100 healing
            // applies only 500.
            if (hp + baseHurt > maxHp)
            {
                baseHurt = maxHp - hp;
            }
            
            targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp, hp + baseHurt);
            
            // 记录日志
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.IsCrit] = BattleGlobal.BoolToInt(tuple.IsCrit);
            // The log keeps the full crit-adjusted amount, not the capped part that was applied.
            dic[201] = hurt;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
