/*
 * Defines the trap state ids and one shared instance per state, together with the global and idle
 * trap states. The global state raises FIRST_DMG_WALL the first time a trap gets 'MgsOnHit'. The
 * idle state loops the idle clip.
 */
using GameFramework;
using GameFramework.EventSystem;

public class TrapState
{
    /// <summary>
    /// Ids are offset from 1000, so Idle is 1001 and Atk is 1002.
    /// </summary>
    public const int Global = 1000;
    public const int Idle = Global + 1;
    public const int Atk = Global + 2;
    /// <summary>
    /// These static instances are shared by every trap, so per-trap data must live on the entity,
    /// as FirstDmg does.
    /// </summary>
    public static TrapStateGlobal s_pStateGlobal = new TrapStateGlobal();
    public static TrapStateAtk s_pStateAtk = new TrapStateAtk();
    public static TrapStateIdle s_pStateIdle = new TrapStateIdle();
}

public class TrapStateGlobal : NState<EntityTrap>
{
    #region NState<EntityTrap> Members

    public void Enter(EntityTrap entity, params object[] args)
    {
    }

    public void Execute(EntityTrap entity, params object[] args)
    {
    }

    public void Exit(EntityTrap entity, params object[] args)
    {
    }

    public bool OnMessage(EntityTrap entity, MessageBody message)
    {
        if(message.msgId == "MgsOnHit")
        {
            // FirstDmg is set on the first hit, so later hits raise no event.
            if(!entity.FirstDmg)
            {
                entity.FirstDmg = true;
                Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.FIRST_DMG_WALL);
            }
        }
        return false;
    }

    #endregion
}

public class TrapStateIdle : NState<EntityTrap>
{
    #region NState<EntityTrap> Members

    public void Enter(EntityTrap entity, params object[] args)
    {
        entity.PlayClip("idle", true);
    }

    public void Execute(EntityTrap entity, params object[] args)
    {
    }

    public void Exit(EntityTrap entity, params object[] args)
    {
    }

    public bool OnMessage(EntityTrap entity, MessageBody message)
    {
        return false;
    }

    #endregion
}
