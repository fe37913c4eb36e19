/*
 * Turns the buff into a moving skill emitter. On attach it clones the attached entity as a
 * Skill-type entity, sends the clone flying and keeps it as ControlEntity. On each heartbeat the
 * clone casts the skill whose id is SkillEffBasePoint. Both handlers set NextTakeEffectTime to the
 * current time plus HaveTime.
 */
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.BuffEffect
{
    public class MoveLaunchSkillStrategy : ABuffStrategy<MoveLaunchSkillBuff>
    {
        public override void OnAttach(MoveLaunchSkillBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffAttach);
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, OnBuffTakeEffect);
        }

        public override void OnDetach(MoveLaunchSkillBuff buff)
        {
        }

        /// <summary>
        /// Example: at time 1000 with HaveTime 500 and AuraHandler 3000, the next effect is due at
        /// 1500, and the attached entity's AliveTime and the clone's ActionEndTime both become
        /// 4000. The flight target comes from CalMovedPos1, with the caster as its first argument
        /// and the attached entity as its second.
        /// </summary>
        private void OnBuffAttach(MoveLaunchSkillBuff buff)
        {
            var currTime = buff.AttachEntity.Manager.CurrentTime;
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;

            buff.AttachEntity.IntPropertyMap[(int)RecordPropertyEnum.AliveTime] = currTime + buff.SkillEffProto.AuraHandler;

            //生成子弹
            Entity bulletEntity = buff.AttachEntity.Clone();
            bulletEntity.EntityType = EntityTypeEnum.Skill;
            buff.AttachEntity.Manager.PushEntity(bulletEntity);
            var xy = FightHelper.CalMovedPos1(buff.ComeFromEntity, buff.AttachEntity, buff.SkillEffProto.SkillEffExtraPoint);
            int logicTargetX = xy.Key;
            int logicTargetY = xy.Value;
            bulletEntity.FlyTargetX = logicTargetX;
            bulletEntity.FlyTargetY = logicTargetY;
            bulletEntity.ActionEndTime = currTime + buff.SkillEffProto.AuraHandler;
            bulletEntity.FlySpeed = buff.SkillEffProto.DartSpeed;
            bulletEntity.ChangeState(StateEnum.FlyState);

            buff.ControlEntity = bulletEntity;
        }

        private void OnBuffTakeEffect(MoveLaunchSkillBuff buff)
        {
            // The reschedule comes before the early returns, so a missing ControlEntity or an
            // unknown skill proto still moves the next effect time forward. A new Skill is built
            // on ControlEntity at every heartbeat.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;
            if (buff.ControlEntity == null)
                return;
            //添加技能Buff
            int skillId = buff.SkillEffProto.SkillEffBasePoint;
			var skillProto = Proto.ProtoInst.Cache.GetSkillProto(skillId);
            if (skillProto == null)
                return;
            var skill = new Skill(buff.ControlEntity, skillProto);
            buff.ControlEntity.LaunchingSkill = skill;
            skill.TakeSkillEffect();
        }
    }
}
