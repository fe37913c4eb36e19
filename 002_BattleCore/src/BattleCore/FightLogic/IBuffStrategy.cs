/*
 * Receives each buff when it is attached and when detached.
 */
namespace BattleCore.FightLogic
{
    /// <summary>
    /// buff策略
    /// </summary>
    public interface IBuffStrategy
    {
        void OnAttachBuff(Buff buff);
        void OnDetachBuff(Buff buff);
    }
}
