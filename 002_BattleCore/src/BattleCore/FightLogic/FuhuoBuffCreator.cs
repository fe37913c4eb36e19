/*
 * A typed creator that BuffCreatorMgr registers under SKILL_FUHUO. It forwards its arguments
 * unchanged to the FuhuoBuff constructor.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 复活buff创建器
    /// </summary>
    public class FuhuoBuffCreator : ABuffCreator<FuhuoBuff>
    {
        public FuhuoBuffCreator()
        {
        }

        public override FuhuoBuff CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return new FuhuoBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
