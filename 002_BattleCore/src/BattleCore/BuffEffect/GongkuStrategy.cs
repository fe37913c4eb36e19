/*
 * Logs the skill effect on attach. As an OnBeHurt3 change-hurt handler it splits a share of each
 * hit across other living entities holding a buff under key 21 with the same RelatedId, and
 * returns what remains for the attached entity. Each linked entity loses its part of property 50,
 * capped at what it has, and gets its own log record.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System.Collections.Generic;

    public class GongkuStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, this.OnBuffTakeEffect);
            BuffMgr.RegisterChangeHurtBuffHandle(buff, BuffTakeEffectTimeEnum.OnBeHurt3, this.OnBuffHurt);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            Dictionary<int , int> logProperty = new Dictionary<int , int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }

        private int OnBuffHurt(Entity atkEntity, DefaultBuff buff, int hurt)
        {
            int leftHurt;
            // Zero or negative hurt returns 0 without touching any other entity.
            if (hurt <= 0)
            {
                leftHurt = 0;
            }
            else
            {
                List<Entity> otherAttachEntities = new List<Entity>();
                for (int i = 0; i < buff.AttachEntity.Manager.EntityList.Count; i++)
                {
                    Entity otherEntity = buff.AttachEntity.Manager.EntityList[i];
                    if (otherEntity.Id == buff.AttachEntity.Id)
                    {
                        continue;
                    }
                    if (otherEntity.GetIntProperty(50) <= 0)
                    {
                        continue;
                    }
                    List<Buff> otherBuffList = null;
                    // An entity counts once, however many matching buffs it holds, because of the
                    // break below.
                    if (!otherEntity.BuffMap.TryGetValue(21, out otherBuffList) || otherBuffList.Count == 0)
                    {
                        continue;
                    }
                    for (int j = 0; j < otherBuffList.Count; j++)
                    {
                        Buff otherBuff = otherBuffList[j];
                        if (otherBuff.RelatedId != buff.RelatedId)
                        {
                            continue;
                        }
                        otherAttachEntities.Add(otherEntity);
                        break;
                    }
                }
                // With no linked entity the whole hit stays with the attached one.
                if (otherAttachEntities.Count == 0)
                {
                    leftHurt = hurt;
                }
                else
                {
                    // hurt 1000 at 6000 points with 3 linked entities gives 600 / 3 = 200 each;
                    // with 7 it gives 85 each, and the truncated remainder stays with the attached
                    // entity.
                    int deltaHurt = hurt * buff.SkillEffProto.SkillEffBasePoint / 10000 / otherAttachEntities.Count;
                    for (int i = 0; i < otherAttachEntities.Count; i++)
                    {
                        Entity otherEntity = otherAttachEntities[i];
                        int otherTargetHurt = deltaHurt;
                        int otherCurrHp = otherEntity.GetIntProperty(50);
                        // A linked entity with less left than its part drops to 0; the log still
                        // records the full part.
                        if (otherCurrHp < otherTargetHurt)
                        {
                            otherTargetHurt = otherCurrHp;
                        }
                        otherEntity.ChangeIntProperty(50, otherCurrHp - otherTargetHurt);
                        Dictionary<int , int> logProperty = new Dictionary<int , int>();
                        logProperty[0xce] = buff.SkillProto.Id;
                        logProperty[0xcf] = buff.SkillEffProto.Id;
                        logProperty[200] = deltaHurt;
                        buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, otherEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
                    }
                    // Subtracts the part times the count, not what was actually taken, so capping
                    // at a linked entity's property 50 does not raise the return: 1000 - 85 * 7 =
                    // 405.
                    leftHurt = hurt - deltaHurt * otherAttachEntities.Count;
                }
            }
            return leftHurt;
        }
    }
}
