/// <summary>
/// 防御
/// </summary>
public class SoldierStateDefense : NState<EntitySoldier>
{
    #region NState<EntitySoldier> Members

    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Unlike the attack and push states, entry leaves steering as it is and only starts the
        // looping clip.
        entity.PlayClip("juma", true);
    }

    public void Execute(EntitySoldier entity, params object[] args)
    {
    }

    public void Exit(EntitySoldier entity, params object[] args)
    {
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        // Returns false for every message, so this state consumes nothing.
        return false;
    }

    #endregion
}
