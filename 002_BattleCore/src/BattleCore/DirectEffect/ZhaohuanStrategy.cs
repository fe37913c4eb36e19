/*
 * Summons units for the launching entity. It first finds the launcher's existing summons, which
 * are entities of type Summoned whose AttachHeroId equals the launcher's id. When the new batch
 * would exceed the allowed count, it retires the oldest of them, then creates the new units on the
 * launcher's cell and logs them. AliveTime serves three purposes: it orders existing summons, it
 * retires surplus ones, and it holds each new unit's expiry. A new unit is reported only if
 * SetNearestGrid places it.
 */
using System.Collections.Generic;
using System.Linq;
using BattleCore.LogicMgr;
using BattleCore.Common;
using BattleCore.FightLogic;
using BattleCore.Proto;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 召唤（复写）：wk[召唤c#].txt
    /// 
    /// <para>召唤</para>
    /// </summary>
    public class ZhaohuanStrategy : IDirectEffectStrategy
    {

        public ZhaohuanStrategy()
        {
        }

        public bool CheckEffective(SkillEffect skillEffect, Entity targetEntity)
        {
            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            /// 场上对应技能效果的所有召唤生物
            List<Entity> summonedEntities = new();
            /// 查找场上发动该技能效果的召唤生物
            for (int i = 0; i < skillEffect.LaunchEntity.Manager.EntityList.Count; i++)
            {
                var entity = skillEffect.LaunchEntity.Manager.EntityList[i];
                if (entity.EntityType != Constg.EntityTypeEnum.Summoned)
                {
                    continue;
                }
                if (entity.GetIntProperty((int)Constg.RecordPropertyEnum.AttachHeroId) != skillEffect.LaunchEntity.Id)
                {
                    continue;
                }
                summonedEntities.Add(entity);
            }
            if(summonedEntities.Count > 1)
            {
                // Sorts ascending by AliveTime, so the units due to expire soonest come first and
                // are the ones retired below.
                summonedEntities = summonedEntities.OrderBy(it => it.GetIntProperty((int)Constg.RecordPropertyEnum.AliveTime)).ToList();
            }

            /// 本批次召唤数量
            var callUnitNum = skillEffect.SkillEffectProto.CallUnitNum;
            /// 场上最大召唤数量
            var callUnitMaxExistNum = skillEffect.SkillEffectProto.CallUnitMaxExistNum;
            // The batch never exceeds the cap; with a cap of 3 and a batch of 5, only 3 units are
            // created.
            if (callUnitNum > callUnitMaxExistNum)
            {
                callUnitNum = callUnitMaxExistNum;
            }
            /// 优先在该批次召唤前清除旧召唤生物
            if (callUnitMaxExistNum < callUnitNum + summonedEntities.Count)
            {
                // Example: with a cap of 3, a batch of 2 and two existing summons, removeCnt is 1,
                // so the first unit in sorted order gets its AliveTime set to the current time.
                // Because callUnitNum was clamped to the cap, removeCnt never exceeds
                // summonedEntities.Count.
                var removeCnt = callUnitNum + summonedEntities.Count - callUnitMaxExistNum;
                for (int i = 0; i < removeCnt; i++)
                {
                    // Setting RemoveTime to now puts the unit at its removal time (0 would mean
                    // never); it is not destroyed here.
                    summonedEntities[i].ChangeIntProperty((int)Constg.RecordPropertyEnum.AliveTime,skillEffect.LaunchEntity.Manager.CurrentTime);
                }
            }

            /// 召唤目标的id
            var callUnitId = skillEffect.SkillEffectProto.CallUnitId;
            /// 召唤目标的等级
            var callUnitLv = skillEffect.SkillEffectProto.CallUnitLv;
            /// 创建实体所需数据
            HeroData heroData = new(callUnitId, callUnitLv, 0, 0);
            /// 实体所属方
            var side = Constg.FightSideEnum.ATK_SIDE;
            // The summon joins ATK_SIDE when the launcher's FightSide equals it, and DEF_SIDE for
            // any other value.
            if ((int)side != skillEffect.LaunchEntity.GetIntProperty((int)Constg.RecordPropertyEnum.FightSide))
            {
                side = Constg.FightSideEnum.DEF_SIDE;
            }

            /// 记录召唤的生物列表
            List<Entity> summonedList = new ();
            /// 循环召唤生物
            for (int i = 0; i < callUnitNum; i++)
            {
                // A null result skips that slot, so fewer than callUnitNum units may be created.
                var summonedEntity = Entity.CreateEntityByHeroData(skillEffect.LaunchEntity.Manager, heroData, side, Constg.EntityTypeEnum.Summoned, true);
                if(summonedEntity == null)
                {
                    continue;
                }
                summonedEntity.IntPropertyMap[(int)Constg.RecordPropertyEnum.State] = (int)Constg.StateEnum.NullState;
                summonedEntity.IntPropertyMap[(int)Constg.RecordPropertyEnum.AttachHeroId] = skillEffect.LaunchEntity.Id;
                // Expiry is the current time plus AuraHandler. This is the same AliveTime property
                // that later orders and retires these units when another batch is summoned.
                summonedEntity.IntPropertyMap[(int)Constg.RecordPropertyEnum.AliveTime] = skillEffect.LaunchEntity.Manager.CurrentTime + skillEffect.SkillEffectProto.AuraHandler;

                int gridX = skillEffect.LaunchEntity.GridX;
                int gridY = skillEffect.LaunchEntity.GridY;

                summonedEntity.IntPropertyMap[(int)Constg.RecordPropertyEnum.PosX] = gridX;
                summonedEntity.IntPropertyMap[(int)Constg.RecordPropertyEnum.PosY] = gridY;
                summonedEntity.GridX = gridX;
                summonedEntity.GridY = gridY;

                // Each unit starts on the launcher's cell. If SetNearestGrid returns false, the
                // unit has already been created but is left out of summonedList and therefore out
                // of the log.
                if (!skillEffect.LaunchEntity.Manager.Obstruct.SetNearestGrid(summonedEntity))
                {
                    continue;
                }
                summonedList.Add(summonedEntity);
            }

            /// 写入战报
            Dictionary<int, int> infos = new();
            /// 攻击技能id
            infos[206] = skillEffect.SkillProto.Id;
            /// 技能效果id
            infos[207] = skillEffect.SkillEffectProto.Id;
            // The newly placed units travel with the log request as its entity-list argument.
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id, targetEntity.Id, Constg.RecordIdEnum.LogSkillEffect, infos, summonedList, null);
        }
    }
}
