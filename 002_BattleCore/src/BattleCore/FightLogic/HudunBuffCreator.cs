/*
 * A typed creator that BuffCreatorMgr registers under SKILL_XISHOUSHANGHAI. It forwards its
 * arguments unchanged to the HudunBuff constructor.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 护盾buff创建器
    /// </summary>
    public class HudunBuffCreator : ABuffCreator<HudunBuff>
    {
        public HudunBuffCreator()
        {
        }

        public override HudunBuff CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return new HudunBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
