namespace BattleCore.FightLogic
{
    /// <summary>
    /// 战斗缓存数据（EntityManager.FightBufferData 的类型）
    /// </summary>
    public interface IFightBufferData
    {
    }
}
