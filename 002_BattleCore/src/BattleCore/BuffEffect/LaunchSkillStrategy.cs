/*
 * Repeatedly casts a skill from the attached entity. On attach it makes the first tick due at
 * once, stores the current time plus AuraHandler in property 0x38 and logs a LogCreateSceneEntity
 * record listing the entity. Each heart tick then casts the skill whose id is SkillEffBasePoint
 * and waits HaveTime before the next.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using BattleCore.Proto;
    using System.Collections.Generic;

    public class LaunchSkillStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime;
            buff.AttachEntity.IntPropertyMap[0x38] = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.AuraHandler;
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, this.OnBuffTakeEffect);
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogCreateSceneEntity, logProperty, new System.Collections.Generic.List<Entity>() { buff.AttachEntity }, null);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // Rescheduled before the lookup, so an id with no proto still leaves the timer running
            // every HaveTime.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;
            int skillEffPoint = buff.SkillEffProto.SkillEffBasePoint;
            HeroSkillProto skillProto = ProtoInst.Cache.GetSkillProto(skillEffPoint);
            if(skillProto == null)
            {
                return;
            }
            Skill skill = new Skill(buff.AttachEntity, skillProto);
            // LaunchingSkill is assigned before TakeSkillEffect runs, the same order triggerSkill
            // uses in ChufajinnegStrategy.
            buff.AttachEntity.LaunchingSkill = skill;
            skill.TakeSkillEffect();
        }
    }
}
