/*
 * On attach it logs the skill effect and registers an OnHpRecovery check that always fails;
 * ChixuzhiliaoStrategy drops a heal tick when any such check fails, so this buff blocks those
 * heals.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System.Collections.Generic;

    public class JinliaoStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, this.OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnHpRecovery, this.OnBuffCheck);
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

        private bool OnBuffCheck(DefaultBuff buff)
        {
            // Returning false is the whole effect; FixChixuhuixueStrategy does not consult
            // OnHpRecovery checks, so its healing still applies.
            bool ret = false;
            return ret;
        }
    }
}
