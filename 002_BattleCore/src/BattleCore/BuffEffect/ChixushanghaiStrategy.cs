/*
 * Deals damage over time. On attach the buff is marked due at once; each heartbeat call
 * reschedules it and, unless a guard skips the tick, computes a hit from the source's stats.
 * Damage-changing buffs on the target then adjust that hit, and it is subtracted from property 50.
 * The tick stops early if property 50 is already zero or below, or if any OnBeforeHurt check on
 * the target's buffs answers false.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;
using System.Collections.Generic;

namespace BattleCore.BuffEffect
{
    public class ChixushanghaiStrategy:ABuffStrategy<DefaultBuff>
    {
        public ChixushanghaiStrategy()
        {

        }
        
        public override void OnAttach(DefaultBuff buff)
        {
            // Setting the next effect time to the current time makes the buff due from the moment
            // it is attached rather than after one interval.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime;
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, OnBuffTakeEffect);
        }

        public override void OnDetach(DefaultBuff buff)
        {
            
        }
        
        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // Rescheduling comes first, so a tick skipped by the guards below still moves forward
            // by HaveTime.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;

            if (buff.AttachEntity.GetIntProperty(50) <= 0)
                return;
            foreach (var pair in buff.AttachEntity.BuffMap)
            {
                List<Buff> bfs = pair.Value;
                for(int i = 0; i < bfs.Count; i++)
                {
                    Buff bf = bfs[i];
                    List<System.Func<Buff, bool>> checkHandles = null;
                    if (bf.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeforeHurt, out checkHandles))
                    {
                        for (int j = 0; j < checkHandles.Count; j++)
                        {
                            var handle = checkHandles[j];
                            if (!handle(bf))
                                return;
                        }
                    }
                }
            }
            // The math is done in long. Normal hurt 4000 with buff addition 12500 gives 5000, and
            // with base point 2000 and extra point 50 the base hurt is 5000*2000/10000+50 = 1050.
            // The source clone supplies stats and crit, while the live source supplies the
            // addition.
            long atk = FightHelper.CalNormalHurt(buff.ComeFromEntityClone, buff.AttachEntity) *
                       FightHelper.CalBuffAddition(buff.ComeFromEntity, buff.AttachEntity) / 10000L;
            int baseHurt = (int)(atk * buff.SkillEffProto.SkillEffBasePoint / 10000L + buff.SkillEffProto.SkillEffExtraPoint);
            FightHelper.CalHurtCritResult critResult = FightHelper.CalHurtCrit(buff.ComeFromEntityClone, baseHurt);
            int hurt = critResult.Hurt;

            foreach (var pair in buff.AttachEntity.BuffMap)
            {
                List<Buff> bfs = pair.Value;
                for(int i = 0; i < bfs.Count; i++)
                {
                    Buff bf = bfs[i];
                    List<System.Func<Entity, Buff, int, int>> beHurtHandles = null;
                    if (bf.BeHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnDotHurt, out beHurtHandles))
                    {
                        for (int j = 0; j < beHurtHandles.Count; j++)
                        {
                            var handle = beHurtHandles[j];
                            // Each OnDotHurt handler receives the previous handler's output, so
                            // the final hurt depends on the order of buffs and handlers.
                            hurt = handle(buff.ComeFromEntity, bf, hurt);
                        }
                    }
                }
            }
            // The floor of 1 means a tick that passes the guards always removes something. Capping
            // by the current value keeps property 50 from going below zero, for example hurt 300
            // against a value of 120 sets it to 0.
            if (hurt < 1)
                hurt = 1;
            int result = hurt;
            int addition = buff.AttachEntity.GetIntProperty(50);
            if (addition < result)
                result = addition;
            
            //扣血
            buff.AttachEntity.ChangeIntProperty(50, addition - result);
            
            Dictionary<int, int> extrArg = new Dictionary<int, int>();
            extrArg[206] = buff.SkillProto.Id;
            extrArg[207] = buff.SkillEffProto.Id;
            extrArg[205] = BattleGlobal.BoolToInt(critResult.IsCrit);
            extrArg[200] = hurt;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, 
                buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, extrArg, null, null);
        }
    }
}
