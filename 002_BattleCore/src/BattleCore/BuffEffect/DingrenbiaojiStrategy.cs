/*
 * Changes no property; when the buff attaches it only reports a LogSkillEffect record naming the
 * skill and skill effect, sent from the source entity to the attached one.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System.Collections.Generic;

    public class DingrenbiaojiStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, this.OnBuffTakeEffect);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
          
            // Keys 0xce and 0xcf carry SkillProto.Id and SkillEffProto.Id; no hurt value is
            // logged.
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;

            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }
    }
}
