/*
 * Registers one distance check that accepts a range only up to the limit held in
 * SkillEffBasePoint.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class ZhikongStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterCheckDistanceBuffHandle(buff, BuffTakeEffectTimeEnum.OnCheckDistance, OnCheckDistance);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        /// <summary>
        /// The limit is inclusive: with a limit of 300, a range of 300 passes and 301 fails.
        /// </summary>
        private bool OnCheckDistance(DefaultBuff buff, int range)
        {
            return range <= buff.SkillEffProto.SkillEffBasePoint;
        }
    }
}
