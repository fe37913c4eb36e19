/*
 * Declares how a Buff is built from a skill and effect for an attached entity.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// buff创建器
    /// </summary>
    public interface IBuffCreator
    {
        Buff Create(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0);
    }
}
