/*
 * Logs the skill effect on attach. After each hit handled through OnAfterHurt, it deals a share of
 * that hit to the entity passed with it, but only while the attached entity's property 50 is still
 * above zero.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System.Collections.Generic;

    public class FantanStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, this.OnBuffTakeEffect);
            BuffMgr.RegisterFantanBuffHandle(buff, BuffTakeEffectTimeEnum.OnAfterHurt, this.OnAfterHurt);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }

        private void OnAfterHurt(Entity entity, DefaultBuff buff, int hurt)
        {
            if (buff.AttachEntity.GetIntProperty(50) <= 0)
            {
                return;
            }
            int currHp = entity.GetIntProperty(50);
            // With hurt 400 and 2500 points the share is 100; if that entity has only 60 left it
            // drops to 0, yet the log still records 100.
            int deltaHurt = hurt * buff.SkillEffProto.SkillEffBasePoint / 10000;
            int targetHurt = deltaHurt;
            if(targetHurt > currHp)
            {
                targetHurt = currHp;
            }
            entity.ChangeIntProperty(50, currHp - targetHurt);
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            logProperty[200] = deltaHurt;
            // The record goes from the buff's source to the entity that was hit back, not to the
            // attached entity.
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, entity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }
    }
}
