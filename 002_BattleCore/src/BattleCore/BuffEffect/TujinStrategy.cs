/*
 * Makes the attached entity fly toward its first normal-attack target and then fire a skill on
 * each heartbeat. Attach picks the target with Finder, sets the flight fields, NextTakeEffectTime
 * and LoseEffectTime, and logs the destination. The heartbeat handler reschedules itself and runs
 * the skill whose id is SkillEffBasePoint. It reuses the entity's LaunchingSkill when that skill's
 * id matches.
 */
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.BuffEffect
{
    public class TujinStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffAttach);
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, OnBuffTakeEfect);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffAttach(DefaultBuff buff)
        {
            //设置目标
            var currTime = buff.AttachEntity.Manager.CurrentTime;
            var targets = Finder.FindNormalAtkTarget(buff.AttachEntity);
            // With no target, LoseEffectTime is set to the current time and NextTakeEffectTime is
            // left untouched. When there are targets, only the first one is used.
            if (targets.Count == 0)
            {
                buff.LoseEffectTime = currTime;
            }
            else
            {
                var target = targets[0];
                buff.NextTakeEffectTime = currTime + buff.SkillEffProto.HaveTime;
                buff.LoseEffectTime = currTime + buff.SkillEffProto.AuraHandler;
                // Unlike MoveLaunchSkillStrategy, the attached entity itself moves here. It is the
                // first argument to CalMovedPos1, and the target is the second.
                var xy = FightHelper.CalMovedPos1(buff.AttachEntity, target, buff.SkillEffProto.SkillEffExtraPoint);
                int logicTargetX = xy.Key;
                int logicTargetY = xy.Value;
                buff.AttachEntity.FlyTargetX = logicTargetX;
                buff.AttachEntity.FlyTargetY = logicTargetY;
                buff.AttachEntity.ActionEndTime = currTime + buff.SkillEffProto.AuraHandler;
                buff.AttachEntity.FlySpeed = buff.SkillEffProto.DartSpeed;
                buff.AttachEntity.ChangeState(StateEnum.FlyState);

                var data = new System.Collections.Generic.Dictionary<int, int>();
                data[(int)RecordPropertyEnum.SkillId] = buff.SkillProto.Id;
                data[(int)RecordPropertyEnum.SkillEffId] = buff.SkillEffProto.Id;
                data[(int)RecordPropertyEnum.ToPosX] = logicTargetX;
                data[(int)RecordPropertyEnum.ToPosY] = logicTargetY;
                buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, data);
            }
        }

        private void OnBuffTakeEfect(DefaultBuff buff)
        {
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;
            //添加技能Buff
            int skillId = buff.SkillEffProto.SkillEffBasePoint;
            var skillProto = Proto.ProtoInst.Cache.GetSkillProto(skillId);
            if (skillProto == null)
                return;
            // A Skill is kept across heartbeats as long as its proto id equals skillId. An absent
            // LaunchingSkill, or one left over from a different skill id, is replaced before the
            // effect is taken.
            if (buff.AttachEntity.LaunchingSkill == null || buff.AttachEntity.LaunchingSkill.SkillProto.Id != skillId)
            {
                var skill = new Skill(buff.AttachEntity, skillProto);
                buff.AttachEntity.LaunchingSkill = skill;
            }
            buff.AttachEntity.LaunchingSkill.TakeSkillEffect();
        }
    }
}
