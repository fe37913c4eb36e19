/*
 * Registers an attach handler that does nothing, plus one check that serves both the OnControl and
 * the OnBeforeHurt moments.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class WudiStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnControl, OnBuffCheck);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnBeforeHurt, OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
        }

        /// <summary>
        /// Always returns false. The OnControl scans in MeihuoStrategy and XuanyunStrategy return
        /// true when they meet this checker.
        /// </summary>
        private bool OnBuffCheck(DefaultBuff buff)
        {
            return false;
        }
    }
}
