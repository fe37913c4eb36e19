/*
 * Applies a skill effect that raises or lowers a target's current HP by a share of its HP cap,
 * then reports the change to the battle log. CheckEffective decides whether the effect may land by
 * running the OnControl checks of the target's buffs. DoEffect computes the amount, clamps the new
 * HP, writes it, and sends a log request through the launcher's manager.
 */
using System.Collections.Generic;
using BattleCore.LogicMgr;
using BattleCore.FightLogic;
using BattleCore.Proto;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 血量上限（加||减）成数值（复写）：wk[血量上限c#].txt
    /// <para>血量上限（加||减）成数值（复写）</para>
    /// </summary>
    public class XueliangshangxianjiajianxueStrategy : IDirectEffectStrategy
    {

        public XueliangshangxianjiajianxueStrategy()
        {
        }

        /// <summary>
        /// Returns true at once when IsConduce is 2. Otherwise every OnControl check on every buff
        /// of the target must pass, and the first failing check rejects the effect. A target with
        /// no buffs, or with no OnControl checks, yields true.
        /// </summary>
        public bool CheckEffective(SkillEffect skillEffect, Entity targetEntity)
        {
            if (skillEffect.SkillEffectProto.IsConduce == 2)
            {
                return true;
            }
            foreach (var buffList in targetEntity.BuffMap)
            {
                var list = buffList.Value;
                for (int i = 0; i < list.Count; i++)
                {
                    var buff = list[i];

                    if (!buff.CheckHandleMap.TryGetValue(Constg.BuffTakeEffectTimeEnum.OnControl, out var actions))
                    {
                        continue;
                    }
                    for (int j = 0; j < actions.Count; j++)
                    {
                        if (!actions[j](buff))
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
            int currValue = targetEntity.GetIntProperty((int)Constg.RecordPropertyEnum.Hp);
            int maxValue = targetEntity.GetIntProperty((int)Constg.RecordPropertyEnum.ARR_HPLIMIT);
            // The amount is SkillEffBasePoint parts per 10000 of the HP cap, truncated by integer
            // division. For example, a cap of 5000 and a base point of 1500 give 750.
            int addValue = (maxValue * skillEffect.SkillEffectProto.SkillEffBasePoint) / 10000;
            /// 目标实体最后生命值
            int finalCurrValue = currValue;
            /// 增益效果
            if (skillEffect.SkillEffectProto.IsConduce == 1)
            {
                /// 减少目标实体生命值
                finalCurrValue -= addValue;
            }
            else
            {
                /// 增加目标实体生命值
                finalCurrValue += addValue;
            }
            // Clamps the result to 0..maxValue. A drop of 750 from 300 HP writes 0, while the log
            // below still records the full 750.
            if (finalCurrValue < 0) finalCurrValue = 0;
            else if (finalCurrValue > maxValue) finalCurrValue = maxValue;
            targetEntity.ChangeIntProperty((int)Constg.RecordPropertyEnum.Hp, finalCurrValue);

            /// 写入战报
            Dictionary<int, int> infos = new();
            /// 攻击技能id
            infos[206] = skillEffect.SkillProto.Id;
            /// 技能效果id
            infos[207] = skillEffect.SkillEffectProto.Id;

            // Only one of the two amount keys is written, chosen by the same IsConduce test as the
            // HP change above.
            if (skillEffect.SkillEffectProto.IsConduce == 1)
            {
                /// 目标实体所受掉血值
                infos[200] = (int)addValue;
            }
            else
            {
                /// 目标实体所受加血值
                infos[201] = (int)addValue;
            }
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id, targetEntity.Id, Constg.RecordIdEnum.LogSkillEffect, infos, null, null);
        }
    }
}
