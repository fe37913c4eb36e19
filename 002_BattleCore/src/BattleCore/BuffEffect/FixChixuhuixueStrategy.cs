/*
 * Every 1000 time units, while property 50 is above zero, adds property 11 to property 50, capped
 * at property 10; the first tick is due at attach time.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;

    public class FixChixuhuixueStrategy : ABuffStrategy<DefaultBuff>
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
            // Set before the check, so the interval continues through ticks where property 50 is
            // zero.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + 1000;
            if (buff.AttachEntity.GetIntProperty(50) <= 0)
            {
                return;
            }
            int targetHp = buff.AttachEntity.GetIntProperty(11);
            int deltaHp = targetHp;
            int hp = buff.AttachEntity.GetIntProperty(50);
            int totalHp = buff.AttachEntity.GetIntProperty(10);
            // With 7900 of 8000 and property 11 at 300, only 100 is added, leaving property 50 at
            // 8000.
            if(hp + targetHp > totalHp)
            {
                deltaHp = totalHp - hp;
            }
            buff.AttachEntity.ChangeIntProperty(50, hp + deltaHp);
        }
    }
}
