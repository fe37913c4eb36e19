/*
 * A static registry from effect type number to buff strategy. Buff.Attach and Buff.Detach look up
 * their strategy here and stop with an error log when none is registered.
 */
using BattleCore.Constg;
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    public class BuffStrategyFactory
    {
        /// <summary>
        /// 策略字典
        /// </summary>
        static Dictionary<int, IBuffStrategy> StrategyMap = new Dictionary<int, IBuffStrategy>();

        /// <summary>
        /// 注册buff策略处理
        /// </summary>
        /// <param name="buffType"></param>
        /// <param name="strategy"></param>
        public static void RegisterStrategy<T>(SkillSmallTypeEnum buffType,ABuffStrategy<T> strategy) where T:Buff
        {
            // T only constrains the argument type. A later registration for the same type
            // overwrites the earlier one.
            StrategyMap[(int)buffType] = strategy;
        }

        /// <summary>
        /// 选择策略
        /// </summary>
        /// <param name="skillEffectType"></param>
        /// <returns></returns>
        public static IBuffStrategy SelectStrategy(int skillEffectType)
        {
            IBuffStrategy instance = null;
            if (!StrategyMap.TryGetValue(skillEffectType, out instance))
            {
                // Unlike BuffCreatorFactory, there is no fallback, so an unregistered type yields
                // null.
                return null;
            }

            return instance;
        }
    }
}
