/*
 * Revives the attached entity in two steps. While revives remain, the OnDead handler switches a
 * DieState entity to ReviveState, spends one revive and sets ReviveTime HaveTime ahead. The heart
 * handler, in ReviveState, then restores property 50 to a share of property 10 and moves the
 * entity to the nearest grid.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;
    using BattleCore.Proto;

    public class FuhuoStrategy : ABuffStrategy<FuhuoBuff>
    {
        public override void OnAttach(FuhuoBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnDead, this.OnBuffTakeEffect);
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffHeart, this.OnBuffHurt);
        }

        public override void OnDetach(FuhuoBuff buff)
        {
        }

        private void OnBuffTakeEffect(FuhuoBuff buff)
        {
            if(buff.AttachEntity.CurrentState == StateEnum.DieState && buff.LeftReviveCount > 0)
            {
                buff.AttachEntity.ChangeState(StateEnum.ReviveState);
                buff.ReviveTime = buff.AttachEntity.Manager.CurrentTime + buff.SkillEffProto.HaveTime;
                buff.LeftReviveCount--;
                buff.NextTakeEffectTime = buff.ReviveTime;
            }
        }

        private void OnBuffHurt(FuhuoBuff buff)
        {
            if(buff.AttachEntity.CurrentState != StateEnum.ReviveState)
            {
                return;
            }
            int totalHp = buff.AttachEntity.GetIntProperty(10);
            // SkillEffBasePoint is a share in ten-thousandths: 5000 points on a property 10 of
            // 8000 sets property 50 to 4000.
            buff.AttachEntity.ChangeIntProperty(50, totalHp * buff.SkillEffProto.SkillEffBasePoint / 10000);
            buff.AttachEntity.Manager.Obstruct.ToNearestGrid(buff.AttachEntity);
            
            // int.MaxValue holds the heart timer off until the next death sets it to a new
            // ReviveTime.
            buff.NextTakeEffectTime = int.MaxValue;
        }
    }
}
