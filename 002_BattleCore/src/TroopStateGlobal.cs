/// <summary>
/// Placeholder troop state: enter, execute and exit do nothing, and OnMessage handles no message
/// and returns false.
/// </summary>
public class TroopStateGlobal : NState<EntityTroop>
{
    public void Enter(EntityTroop entity, params object[] args)
    {
        
    }

    public void Execute(EntityTroop entity, params object[] args)
    {
        
    }

    public void Exit(EntityTroop entity, params object[] args)
    {
        
    }

    public bool OnMessage(EntityTroop entity, MessageBody message)
    {
        
        return false;
    }
}
