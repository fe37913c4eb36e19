/*
 * Removes buffs from a target and then logs the skill and effect ids. A buff is removed only when
 * it does not come from a passive skill, its effect's IsConduce is not 2, and its
 * SkillEffProto.SkillType appears in this effect's SiftSkillTypeList. CheckEffective never blocks
 * the effect.
 */
using System.Collections.Generic;
using BattleCore.FightLogic;
using BattleCore.LogicMgr;
using BattleCore.Proto;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 驱散有害成效果
    /// </summary>
    public class YichuyouhaiStrategy : IDirectEffectStrategy
    {

        public YichuyouhaiStrategy()
        {
        }

        public bool CheckEffective(SkillEffect skillEffect, Entity targetEntity)
        {
            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            // Matches are collected first and detached afterwards, so the BuffMap iteration
            // finishes before any Detach call runs. The list is allocated only when the first
            // match is found, which keeps it null when nothing matches.
            List<Buff> removeBuffList = null;
            foreach (var item in targetEntity.BuffMap)
            {
                List<Buff> buffList = item.Value;
                for (int i = 0; i < buffList.Count; i++)
                {
                    var buff = buffList[i];
                    if (buff.SkillProto.SkillType == (int)Constg.SkillBigTypeEnum.PassiveSkill)
                    {
                        continue;
                    }
                    if (buff.SkillEffProto.IsConduce == 2)
                    {
                        continue;
                    }
                    if (!skillEffect.SkillEffectProto.SiftSkillTypeList.Contains(buff.SkillEffProto.SkillType))
                    {
                        continue;
                    }
                    removeBuffList ??= new List<Buff>();
                    removeBuffList.Add(buff);
                }
            }
            if (removeBuffList != null)
            {
                for (int i = 0; i < removeBuffList.Count; i++)
                {
                    var buff = removeBuffList[i];
                    buff.Detach();
                }
            }

            // The log entry is sent even when no buff was removed.
            Dictionary<int, int> infos = new();
            infos[206] = skillEffect.SkillProto.Id;
            infos[207] = skillEffect.SkillEffectProto.Id;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id, targetEntity.Id, 
            Constg.RecordIdEnum.LogSkillEffect, infos, null, null);
        }
    }
}
