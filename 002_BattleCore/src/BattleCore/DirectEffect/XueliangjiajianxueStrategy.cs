/*
 * Raises or lowers the target's HP by a fraction of its current HP, with IsConduce choosing the
 * direction: 1 subtracts and any other value adds. CheckEffective accepts IsConduce 2
 * unconditionally and otherwise applies the OnControl buff veto. DoEffect clamps the result to
 * 0..ARR_HPLIMIT, writes it back, and logs the change under one of two raw keys depending on
 * direction.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 生命值加减值
    /// </summary>
    public class XueliangjiajianxueStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            if (skillEffect.SkillEffectProto.IsConduce == 2)
            {
                // 加血，不受任何影响
                return true;
            }
            else
            {
                // For any IsConduce other than 2, a buff whose OnControl check handler returns
                // false blocks the change; rigidity is not checked.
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
            

        // 不排除后续还需要修改，所以不封装
        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            var preHp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
            var maxHp = targetEntity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT);
            
            // 计算改变量
            var pointChanged = preHp * skillEffect.SkillEffectProto.SkillEffBasePoint / 10000;
            var hp = preHp;
            // Only the value 1 subtracts; 2 and every other value add.
            if (skillEffect.SkillEffectProto.IsConduce == 1)
            {
                // 扣除
                hp -= pointChanged;
            }
            else
            {
                // 恢复
                hp += pointChanged;
            }
            
            // The result is clamped to 0..maxHp; for example, 8000 of 9000 HP plus 2000 becomes
            // 9000.
            if (hp < 0)
            {
                hp = 0;
            } else if (hp > maxHp)
            {
                hp = maxHp;
            }
            
            //最后更新到entity属性
            targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp, hp);
            
            // 记录日志
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            // The logged value is the raw fraction amount, not the clamped difference; key 200 is
            // used for a subtraction and 201 otherwise.
            if (skillEffect.SkillEffectProto.IsConduce == 1)
            {
                dic[200] = pointChanged;
            }
            else
            {
                dic[201] = pointChanged;
            }

            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);

        }
    }
}
