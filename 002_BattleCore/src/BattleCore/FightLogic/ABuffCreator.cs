/*
 * Adapts a typed buff factory to the untyped IBuffCreator interface. Subclasses implement
 * CreateBuff for their own Buff subtype, and Create passes every argument through unchanged.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// buff创建器基类
    /// </summary>
    public abstract class ABuffCreator<T> : IBuffCreator where T : Buff
    {
        protected ABuffCreator()
        {
        }

        public abstract T CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0);

        /// <summary>
        /// relatedId defaults to 0 here as well, so callers may omit it at either level.
        /// </summary>
        public Buff Create(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return CreateBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
