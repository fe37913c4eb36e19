/*
 * A buff subtype created by MoveLaunchSkillBuffCreator that adds a settable ControlEntity. The
 * constructor sets only the base fields and leaves ControlEntity null.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 移动时发动技能的BUFF
    /// </summary>
    public class MoveLaunchSkillBuff : Buff
    {
        public MoveLaunchSkillBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffProto, int relatedId)
            : base(comeFromEntity, attachEntity, skillProto, skillEffProto, relatedId)
        {
        }

        /// <summary>
        /// 控制施放技能的实体
        /// </summary>
        public Entity ControlEntity
        {
            get;set;
        }
    }
}
