/*
 * Prepare calls the static Init of the buff creator, buff and direct-effect managers in that
 * order, and does no other work.
 */
using BattleCore.BuffEffect;
using BattleCore.DirectEffect;
using BattleCore.FightLogic;

namespace BattleCore.LogicMgr
{
    /// <summary>
    /// 逻辑接口工厂类
    /// </summary>
    public class LogicPrepare
    {
        public static void Prepare()
        {
            //初始化战斗数值工厂 ----------------------------
            //Buff
            BuffCreatorMgr.Init();
            BuffMgr.Init();
            //PassiveBuff                   
            DirectEffectMgr.Init();
        }
    }
}
