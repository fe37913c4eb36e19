/*
 * Only records the buff. On attach it sends a LogSkillEffect log request from the caster to the
 * attached entity, carrying the skill id and the skill effect id.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class WulijiashangStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        /// <summary>
        /// Nothing else happens on attach or detach. The log data holds exactly two entries,
        /// SkillId and SkillEffId.
        /// </summary>
        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            var data = new System.Collections.Generic.Dictionary<int, int>();
            data[(int)RecordPropertyEnum.SkillId] = buff.SkillProto.Id;
            data[(int)RecordPropertyEnum.SkillEffId] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, data);
        }
    }
}
