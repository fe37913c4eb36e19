/*
 * On attach, interrupts the attached entity's MoveState, logs the skill effect and registers an
 * OnStartMove check. That check scans every buff on the entity, so the OnControl checks other
 * buffs register decide its answer.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System;
    using System.Collections.Generic;

    public class DingshenStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, this.OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnStartMove, this.OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // Runs once, at attach; OnBuffCheck is what is registered for later OnStartMove
            // events.
            buff.AttachEntity.Interrupt(new StateEnum[] { StateEnum.MoveState });
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[0xce] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }

        private bool OnBuffCheck(DefaultBuff buff)
        {
            // Returns true at the first OnControl check, on any buff of the entity, that returns
            // false; returns false when no buff has OnControl checks or all of them pass.
            foreach(KeyValuePair<int, System.Collections.Generic.List<Buff>> pair in buff.AttachEntity.BuffMap)
            {
                List<Buff> buffList = pair.Value;
                for(int i = 0; i < buffList.Count; i++)
                {
                    Buff buffComp = buffList[i];
                    List<System.Func<Buff, bool>> checkHandleList = null;
                    if(!buffComp.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnControl, out checkHandleList))
                    {
                        continue;
                    }
                    for(int j = 0; j < checkHandleList.Count; j++)
                    {
                        System.Func<Buff, bool> checkHandle = checkHandleList[j];
                        if(!checkHandle(buffComp))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

    }
}
