/*
 * Static registry that maps skill small-type ids to direct-effect strategies. RegisterStrategy
 * stores entries in one shared dictionary, and SelectStrategy looks a type up by its int value. An
 * unregistered type returns null, so registration must happen before any lookup and callers must
 * handle the null.
 */
using BattleCore.Constg;
using BattleCore.LogicMgr;
using UnityEngine;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 直接技能效果执行策略工厂
    /// </summary>
    public class DirectEffectStrategyFactory
    {
        /// <summary>
        /// The map is keyed by the enum's int value, so SelectStrategy can be called with a plain
        /// int.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, IDirectEffectStrategy> StrategyMap = new System.Collections.Generic.Dictionary<int, IDirectEffectStrategy>();

        /// <summary>
        /// 注册策略
        /// </summary>
        /// <param name="skillEffectType"></param>
        /// <param name="strategy"></param>
        public static void RegisterStrategy(SkillSmallTypeEnum skillEffectType, IDirectEffectStrategy strategy)
        {
            // Indexer assignment overwrites, so registering the same type twice keeps the later
            // strategy.
            StrategyMap[(int) skillEffectType] = strategy;
        }

        /// <summary>
        /// 选取策略方法
        /// </summary>
        /// <param name="skillEffectType"></param>
        /// <returns></returns>
        public static IDirectEffectStrategy SelectStrategy(int skillEffectType)
        {
            IDirectEffectStrategy retStrategy = null;
            if (!StrategyMap.TryGetValue(skillEffectType, out retStrategy))
            {
                // A missing type yields null rather than an exception.
                return null;
            }

            return retStrategy;
        }
    }
}
