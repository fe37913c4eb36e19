/*
 * Registers one strategy object per direct-effect skill subtype with DirectEffectStrategyFactory.
 * All registration happens in the static Init, and constructing DirectEffectMgr does nothing. Init
 * must therefore run before any code expects these strategies to be registered.
 */
using BattleCore.Constg;
using BattleCore.FightLogic;
namespace BattleCore.DirectEffect
{
    public class DirectEffectMgr
    {
        public DirectEffectMgr()
        {
        }

        /// <summary>
        /// Maps fifteen subtypes, each to a freshly built strategy instance. The pairing is set by
        /// each call, not by matching names. For example, SKILL_DAPA is paired with JidaoStrategy.
        /// A new subtype needs its own line here.
        /// </summary>
        public static void Init()
        {
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_GOUREN, new GourenStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_DAPA, new JidaoStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_JITUI, new JituiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHANXIAN, new ShanxianStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHUNJIANHUIQI, new ShunjianhuiqiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHUNJIANJIANQI, new ShunjianjianqiStragtegy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHUNJIANSHANGHAI, new ShunjianshanghaiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHUNJIANZHILIAO, new ShunjianzhiliaoStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_TIAOFEI, new TiaofeiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_TIAOYUE, new TiaoyueStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_XUELIANGJIAJIANXUE, new XueliangjiajianxueStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_XUELIANGSHANGXIANJIAJIANXUE, new XueliangshangxianjiajianxueStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_YICHUYOUHAI, new YichuyouhaiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_YICHUYOUYI, new YichuyouyiStrategy());
            DirectEffectStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_ZHAOHUAN, new ZhaohuanStrategy());
        }
    }
}
