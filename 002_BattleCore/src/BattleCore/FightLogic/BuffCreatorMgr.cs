/*
 * Fills BuffCreatorFactory with DefaultBuffCreator as the fallback and with four typed creators
 * under their SkillSmallTypeEnum keys.
 */
using BattleCore.Constg;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// buff创建器注册
    /// </summary>
    public class BuffCreatorMgr
    {
        public BuffCreatorMgr()
        {
        }

        /// <summary>
        /// This must run before creators are selected, because until then SelectCreator returns
        /// null. Calling it again just replaces the instances.
        /// </summary>
        public static void Init()
        {
            BuffCreatorFactory.SetDefaultCreator(new DefaultBuffCreator());
            BuffCreatorFactory.RegisterCreateor(SkillSmallTypeEnum.SKILL_FUHUO, new FuhuoBuffCreator());
            BuffCreatorFactory.RegisterCreateor(SkillSmallTypeEnum.SKILL_XISHOUSHANGHAI, new HudunBuffCreator());
            BuffCreatorFactory.RegisterCreateor(SkillSmallTypeEnum.SKILL_YIDONGSHIFANGJINENG, new MoveLaunchSkillBuffCreator());
            BuffCreatorFactory.RegisterCreateor(SkillSmallTypeEnum.SKILL_CHUFAJINENG, new ChufaBuffCreator());
        }
    }
}
