/// <summary>
/// 胜利
/// </summary>
public class SoldierStateWin : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Loops the 'win' clip and leaves steering as it is, unlike the attack state.
        entity.PlayClip("win", true);
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        // No message is consumed; every one returns false.
        return false;
    }

    #endregion
}
