/*
 * A typed creator that BuffCreatorMgr registers under SKILL_CHUFAJINENG. It passes every argument
 * unchanged to the ChufaBuff constructor.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 触发buff创建器
    /// </summary>
    public class ChufaBuffCreator : ABuffCreator<ChufaBuff>
    {
        public ChufaBuffCreator()
        {
        }

        public override ChufaBuff CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return new ChufaBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
