/*
 * Applies a skill effect directly to one target entity, with a separate check whether it takes
 * effect.
 */
namespace BattleCore.FightLogic
{
    /// <summary>
    /// 直接技能效果执行策略
    /// </summary>
    public interface IDirectEffectStrategy
    {
        bool CheckEffective(SkillEffect skillEffect, Entity targetEntity);
        void DoEffect(SkillEffect skillEffect, Entity targetEntity);
    }
}
