/*
 * A buff subtype created by HudunBuffCreator, which is registered for SKILL_XISHOUSHANGHAI. It
 * adds a mutable LeftTakeInHurt value.
 */
using BattleCore.Proto;


namespace BattleCore.FightLogic
{
    public class HudunBuff : Buff
    {
        public HudunBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffProto, int relatedId)
            : base(comeFromEntity, attachEntity, skillProto, skillEffProto, relatedId)
        {
            // This starts at the effect's SkillEffBasePoint; for example, a base point of 500
            // gives 500.
            LeftTakeInHurt = skillEffProto.SkillEffBasePoint;
        }

        /// <summary>
        /// 剩余伤害吸收值
        /// </summary>
        public int LeftTakeInHurt
        {
            get;
            set;
        }
    }
}
