/*
 * Absorbs hits into a HudunBuff's remaining LeftTakeInHurt. Once a hit reaches or exceeds that
 * amount, the shield is emptied and marked to lose effect at the current time. Every
 * OnProtectCoverRemove handler on the entity's buffs then runs before the rest of the hit is
 * returned.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using System;
    using System.Collections.Generic;

    public class HudunStrategy : ABuffStrategy<HudunBuff>
    {
        public override void OnAttach(HudunBuff buff)
        {
            BuffMgr.RegisterChangeHurtBuffHandle(buff, BuffTakeEffectTimeEnum.OnBeHurt2, this.OnBeHurt);
        }

        public override void OnDetach(HudunBuff buff)
        {
        }

        private int OnBeHurt(Entity entity, HudunBuff buff, int hurt)
        {
            int leftHurt;
            // Strictly greater, so a hit equal to the remainder goes to the else branch and also
            // breaks the shield.
            if (buff.LeftTakeInHurt > hurt)
            {
                buff.LeftTakeInHurt -= hurt;
                leftHurt = 0;
            }
            else
            {
                int targetHurt = buff.LeftTakeInHurt;
                buff.LeftTakeInHurt = 0;
                buff.LoseEffectTime = buff.AttachEntity.Manager.CurrentTime;
                foreach (KeyValuePair<int, List<Buff>> pair in buff.AttachEntity.BuffMap)
                {
                    List<Buff> buffList = pair.Value;
                    for (int j = 0; j < buffList.Count; j++)
                    {
                        Buff otherBuff = buffList[j];
                        List<Action<Buff>> handleList = null;
                        if (!otherBuff.DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnProtectCoverRemove, out handleList))
                        {
                            continue;
                        }
                        for (int i = 0; i < handleList.Count; i++)
                        {
                            Action<Buff> handle = handleList[i];
                            handle(otherBuff);
                        }
                    }
                }
                // With 300 left and a 500 hit, 200 passes through; with 300 left and a 300 hit, 0
                // passes but the shield is gone.
                leftHurt = hurt - targetHurt;
            }
            return leftHurt;
        }
    }

}
