/*
 * A buff subtype registered for SKILL_FUHUO that tracks a remaining LeftReviveCount and a
 * ReviveTime on top of the base buff state.
 */
using BattleCore.Proto;
using BattleCore.Constg;


namespace BattleCore.FightLogic
{
    /// <summary>
    /// 复活buff
    /// </summary>
    public class FuhuoBuff : Buff
    {
        public FuhuoBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffProto, int relatedId)
            : base(comeFromEntity, attachEntity, skillProto, skillEffProto, relatedId)
        {
            // The count starts from the effect config's OnceEffect, so OnceEffect 2 gives 2.
            // ReviveTime starts at int.MaxValue.
            LeftReviveCount = skillEffProto.OnceEffect;
            ReviveTime = int.MaxValue;
        }

        /// <summary>
        /// 剩余复活次数
        /// </summary>
        public int LeftReviveCount
        {
            get;
            set;
        }

        /// <summary>
        /// 复活时间
        /// </summary>
        public int ReviveTime
        {
            get;
            set;
        }
    }
}
