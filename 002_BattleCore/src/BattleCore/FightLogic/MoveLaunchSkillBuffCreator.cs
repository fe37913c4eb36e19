/*
 * A typed creator that BuffCreatorMgr registers under SKILL_YIDONGSHIFANGJINENG. It forwards its
 * arguments unchanged to the MoveLaunchSkillBuff constructor, with relatedId defaulting to 0.
 */
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 移动时发动技能buff创建器
    /// </summary>
    public class MoveLaunchSkillBuffCreator : ABuffCreator<MoveLaunchSkillBuff>
    {
        public MoveLaunchSkillBuffCreator()
        {
        }

        public override MoveLaunchSkillBuff CreateBuff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto, int relatedId = 0)
        {
            return new MoveLaunchSkillBuff(comeFromEntity, attachEntity, skillProto, skillEffectProto, relatedId);
        }
    }
}
