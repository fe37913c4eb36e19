/*
 * Adds property 12 to property 51 once every 1000 time units while property 50 is above zero,
 * capping the sum at HeroMoraleLimit from the basic proto.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using BattleCore.Proto;

    public class FixChixuhuiqiStrategy : ABuffStrategy<DefaultBuff>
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
            // Rescheduled first, so ticks skipped at zero property 50 keep the 1000 interval.
            buff.NextTakeEffectTime = buff.AttachEntity.Manager.CurrentTime + 1000;
            if (buff.AttachEntity.GetIntProperty(50) <= 0)
            {
                return;
            }
            int targetMorale = buff.AttachEntity.GetIntProperty(12);
            int deltaMorale = targetMorale;
            int morale = buff.AttachEntity.GetIntProperty(51);
            int totalMorale = ProtoInst.Cache.GetBasicProto().HeroMoraleLimit;
            // With 90 in property 51, 20 in property 12 and a limit of 100, only 10 is added.
            if (morale + targetMorale > totalMorale)
            {
                deltaMorale = totalMorale - morale;
            }
            buff.AttachEntity.ChangeIntProperty(51, morale + deltaMorale);
        }
    }
}
