/*
 * The fallback creator installed by BuffCreatorMgr.Init through SetDefaultCreator. SelectCreator
 * returns it for any unregistered effect type, and it builds a DefaultBuff from its arguments
 * unchanged.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 默认buff创建器
    /// </summary>
    public class DefaultBuffCreator : ABuffCreator<DefaultBuff>
    {
        public DefaultBuffCreator()
        {
        }

        public override DefaultBuff CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return new DefaultBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
