/*
 * A buff subtype with no extra state. DefaultBuffCreator produces it for every effect type that
 * has no creator of its own.
 */
using BattleCore.Proto;
using BattleCore.Constg;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 默认的buff
    /// </summary>
    public class DefaultBuff:Buff
    {
        public DefaultBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffProto, int relatedId)
            : base(comeFromEntity, attachEntity, skillProto, skillEffProto, relatedId)
        {
        }
    }
}
