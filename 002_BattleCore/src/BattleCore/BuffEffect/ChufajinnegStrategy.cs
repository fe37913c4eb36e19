/*
 * Casts a skill from a ChufaBuff when its trigger fires. TriggerMoment 1 fires on death, and 2 on
 * shield removal, which HudunStrategy raises as OnProtectCoverRemove. Moment 3 fires on heart
 * ticks and HP changes once property 50 falls to a share of property 10, limited by a cooldown.
 * Any other moment registers nothing.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using BattleCore.Proto;

    public class ChufajinnegStrategy : ABuffStrategy<ChufaBuff>
    {
        public override void OnAttach(ChufaBuff buff)
        {
            switch (buff.SkillEffProto.TriggerMoment)
            {
                case 1:
                    BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnDead, this.triggerSkill);
                    break;

                case 2:
                    BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnProtectCoverRemove, this.triggerSkill);
                    break;

                case 3:
                    buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime;
                    BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, this.OnHpChange);
                    BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnHpChange, this.OnHpChange);
                    break;

                default:
                    break;
            }
        }

        public override void OnDetach(ChufaBuff buff)
        {
        }

        private void OnHpChange(ChufaBuff buff)
        {
            // TriggerConditionList must hold exactly two values: the share of property 10 in
            // ten-thousandths, then the cooldown length.
            if(buff.SkillEffProto.TriggerConditionList.Count != 2)
            {
                return;
            }
            int hpHurtPCT = buff.SkillEffProto.TriggerConditionList[0];
            int needHpMax = buff.AttachEntity.GetIntProperty(10);
            int currHp = buff.AttachEntity.GetIntProperty(50);
            // With property 10 at 8000 and a share of 3000 the threshold is 2400, so at 2500
            // nothing fires, while at 2400 it does.
            if(currHp > needHpMax * hpHurtPCT/10000)
            {
                return;
            }
            if(buff.CoolOverTime > buff.AttachEntity.Manager.CurrentTime)
            {
                return;
            }
            // The cooldown is set before the cast, so any nested OnHpChange raised during it
            // already sees the cooldown and returns.
            buff.CoolOverTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.TriggerConditionList[1];
            this.triggerSkill(buff);
        }

        private void triggerSkill(ChufaBuff buff)
        {
            // SkillEffBasePoint holds the id of the skill to cast; an id with no proto casts
            // nothing.
            int skillEffPoint = buff.SkillEffProto.SkillEffBasePoint;
            HeroSkillProto skillProto = ProtoInst.Cache.GetSkillProto(skillEffPoint);
            if (skillProto == null)
            {
                return;
            }
            Skill skill = new Skill(buff.AttachEntity, skillProto);
            buff.AttachEntity.LaunchingSkill = skill;
            skill.TakeSkillEffect();
        }
    }
}
