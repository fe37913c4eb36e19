/*
 * Defines a buff strategy whose only work is hooked at attach time. It registers a handler that
 * writes a skill-effect log record and a check handler that always answers false.
 */
using System.Collections.Generic;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.BuffEffect
{
    public class BatiStrategy:ABuffStrategy<DefaultBuff>
    {
        public BatiStrategy()
        {
            
        }
        
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
            return;
        }

        private void OnBuffTakeEffect(Buff buff)
        {
            Dictionary<int, int> extrArg = new Dictionary<int, int>();
            // Keys 206 and 207 carry the skill id and the skill-effect id into the log record; the
            // source is the buff's origin entity and the target is the entity it sits on.
            extrArg[206] = buff.SkillProto.Id;
            extrArg[207] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, 
                buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, extrArg, null, null);
        }
        
        private bool OnBuffCheck(Buff buff)
        {
            return false;
        }
    }
}
