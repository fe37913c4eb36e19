/*
 * A static registry mapping effect type numbers to buff creators, with a fallback creator for
 * unregistered types. BuffCreatorMgr.Init fills it, and SelectCreator is the lookup.
 */
using BattleCore.Constg;
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    public class BuffCreatorFactory
    {
        /// <summary>
        /// 默认的创建器
        /// </summary>
        static IBuffCreator DefaultCreator;

        /// <summary>
        /// 创建器字典
        /// </summary>
        static Dictionary<int, IBuffCreator> CreatorMap = new Dictionary<int, IBuffCreator>();

        /// <summary>
        /// 注册buff创建器
        /// </summary>
        /// <param name="skillType"></param>
        /// <param name="creator"></param>
        public static void RegisterCreateor(SkillSmallTypeEnum skillType, IBuffCreator creator)
        {
            // Registering the same type again overwrites the earlier creator instead of throwing.
            CreatorMap[(int)skillType] = creator;
        }

        /// <summary>
        /// 设置默认的创建器
        /// </summary>
        /// <param name="creator"></param>
        public static void SetDefaultCreator(IBuffCreator creator)
        {
            // Until this is set, SelectCreator returns null for any unregistered type.
            DefaultCreator = creator;
        }

        /// <summary>
        /// 选择创建器，未注册时返回默认创建器
        /// </summary>
        /// <param name="skillEffectType"></param>
        /// <returns></returns>
        public static IBuffCreator SelectCreator(int skillEffectType)
        {
            IBuffCreator instance = null;
            // The key is the int value of SkillSmallTypeEnum, so any effect SkillType without an
            // entry gets DefaultCreator.
            if (!CreatorMap.TryGetValue(skillEffectType, out instance))
            {
                return DefaultCreator;
            }

            return instance;
        }
    }
}
