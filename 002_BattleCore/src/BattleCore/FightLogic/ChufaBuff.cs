/*
 * A buff subtype created by ChufaBuffCreator that adds a settable CoolOverTime, which starts at
 * int.MaxValue.
 */
using BattleCore.Proto;
using BattleCore.Constg;

namespace BattleCore.FightLogic
{
    public class ChufaBuff : Buff
    {
        public ChufaBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffProto, int relatedId)
            : base(comeFromEntity, attachEntity, skillProto, skillEffProto, relatedId)
        {
            // This is the same initial value the base constructor gives NextTakeEffectTime.
            CoolOverTime = int.MaxValue;
        }

        /// <summary>
        /// 触发完成时刻
        /// </summary>
        public int CoolOverTime
        {
            get;
            set;
        }
    }
}
