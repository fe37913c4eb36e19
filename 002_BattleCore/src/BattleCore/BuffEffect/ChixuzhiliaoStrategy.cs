/*
 * Heals the entity a buff is attached to on every buff heart tick. OnAttach makes the first tick
 * due at once and registers OnBuffTakeEffect as the heart handler. Each run reschedules itself by
 * HaveTime and lets any OnHpRecovery check on the entity's buffs veto the heal. It then turns a
 * stat of the source clone into a heal that may crit and is capped at property 10.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System;
    using System.Collections.Generic;


    public class ChixuzhiliaoStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime;
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, this.OnBuffTakeEffect);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // The next tick is scheduled before any early return, so a target at zero property 50
            // or a blocked heal keeps its timer running.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;
            int currHp = buff.AttachEntity.GetIntProperty(50);
            if (currHp <= 0)
            {
                return;
            }
            // Any OnHpRecovery check on any buff that returns false cancels this tick's heal
            // entirely; JinliaoStrategy registers one that always does.
            foreach (KeyValuePair<int, List<Buff>> pair in buff.AttachEntity.BuffMap)
            {
                List<Buff> buffList = pair.Value;
                for (int i = 0; i < buffList.Count; i++)
                {
                    Buff otherBuff = buffList[i];
                    List<Func<Buff, bool>> checkHandleList = null;
                    if (otherBuff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnHpRecovery, out checkHandleList))
                    {
                        for (int j = 0; j < checkHandleList.Count; j++)
                        {
                            Func<Buff, bool> checkHandle = checkHandleList[j];
                            if (!checkHandle(otherBuff))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            int baseValue = buff.ComeFromEntityClone.GetIntProperty(buff.SkillEffProto.SkillEffBaseType);
            // 0x2710 is 10000, so SkillEffBasePoint is in ten-thousandths: a base stat of 2000 at
            // 5000 points gives 1000, and SkillEffExtraPoint is added after that.
            int deltaHurt = baseValue * buff.SkillEffProto.SkillEffBasePoint / 0x2710;
            deltaHurt += buff.SkillEffProto.SkillEffExtraPoint;
            FightHelper.CalHurtCritResult result = FightHelper.CalHurtCrit(buff.ComeFromEntityClone, deltaHurt);
            int hurt = result.Hurt;
            int deltaHp = hurt;
            int revertHurt = buff.AttachEntity.GetIntProperty(50);
            int totalHp = buff.AttachEntity.GetIntProperty(10);
            // Caps the sum at property 10: with 7500 of 8000 and a 1050 heal, only 500 is added.
            // The log below still records the uncapped hurt under 0xc9.
            if (revertHurt + deltaHp > totalHp)
            {
                deltaHp = totalHp - revertHurt;
            }
            buff.AttachEntity.ChangeIntProperty(50, revertHurt + deltaHp);
            Dictionary<int, int> logProperty = new Dictionary<int, int>();
            logProperty[206] = buff.SkillProto.Id;
            logProperty[0xcf] = buff.SkillEffProto.Id;
            logProperty[0xcd] = BattleGlobal.BoolToInt(result.IsCrit);
            logProperty[0xc9] = hurt;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, logProperty, null, null);
        }
    }
}
