/*
 * Defines a buff strategy that, on attach, interrupts the buffed entity's skill state and logs the
 * effect. It also hooks a check at the OnStartLaunchSkill point. That check scans every buff on
 * the buffed entity and answers true as soon as any OnControl check handler answers false.
 */
using System.Collections.Generic;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.BuffEffect
{
    public class ChenmoStrategy:ABuffStrategy<DefaultBuff>
    {
        public ChenmoStrategy()
        {
            
        }
        
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnStartLaunchSkill, OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
            return;
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // Interrupt runs before the log request, so the entity leaves SkillState at the moment
            // the buff attaches.
            buff.AttachEntity.Interrupt(StateEnum.SkillState);
            
            Dictionary<int, int> extrArg = new Dictionary<int, int>();
            extrArg[206] = buff.SkillProto.Id;
            extrArg[207] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, 
                buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, extrArg, null, null);
        }
        
        private bool OnBuffCheck(DefaultBuff buff)
        {
            // BuffMap holds lists of buffs, and each buff's OnControl checks run in list order;
            // the first false ends the scan with true. If no buff has OnControl handlers, the
            // result is false.
            foreach (var pair in buff.AttachEntity.BuffMap)
            {
                List<Buff> bfs = pair.Value;
                for(int i = 0; i < bfs.Count; i++)
                {
                    Buff bf = bfs[i];
                    List<System.Func<Buff, bool>> checkHandles = null;
                    if (bf.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnControl, out checkHandles))
                    {
                        for (int j = 0; j < checkHandles.Count; j++)
                        {
                            var handle = checkHandles[j];
                            if (!handle(bf))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
