/*
 * Holds the ids and shared instances of the hero state machine, and the NState classes that drive
 * the hero's vehicle through SetSteerForPoint and CloseAllSteer. Rush picks a stop point from the
 * hero's side and from SlgLogic's wall and winner flags. On arrival it switches to Win and calls
 * CheckOver, or switches to Idle. AtkWall doubles MaxSpeed until Exit, and Skill waits for the
 * "buff" message to return to Idle. Each instance is shared by all heroes, so per-hero data stays
 * on the entity.
 */
using UnityEngine;

//Hero
public class HeroState
{
    /// <summary>
    /// Ids run from 1000 to 1006, and the Run id is served by a HeroStateRush instance.
    /// </summary>
    public const int Global = 1000;
    public const int Idle = 1001;
    public const int Run = 1002;
    public const int Skill = 1003;
    public const int Win = 1004;
    public const int AtkWall = 1005;
    public const int TalkWall = 1006;

    public static HeroStateIdle s_pStateIdle = new HeroStateIdle();
    public static HeroStateRush s_pStateRun = new HeroStateRush();
    public static HeroStateSkill s_pStateSkill = new HeroStateSkill();
    public static HeroStateWin s_pStateWin = new HeroStateWin();
    public static HeroStateAtkWall s_pStateAtkWall = new HeroStateAtkWall();
    public static HeroStateTalkWall s_pStateTalkWall = new HeroStateTalkWall();
    public static HeroStateGlobal s_pStateGlobal = new HeroStateGlobal();
}

public class HeroStateIdle : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
        // Steering is closed first, so an idle hero stops following any earlier steer target.
        entity.Veh.CloseAllSteer();
        entity.PlayClip("idle", true);
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        return false;
    }
}

public class HeroStateWin : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
        entity.PlayClip("win", true);
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        return false;
    }
}

public class HeroStateTalkWall : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        // On "buff", only the clip returns to idle; the hero stays in TalkWall.
        if(message.msgId == "buff")
        {
            entity.PlayClip("idle", true);
        }


        return false;
    }
}

public class HeroStateAtkWall : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
        // With no target, Enter returns before the clip and the speed change. Exit still resets
        // MaxSpeed.
        if(args.Length<1){
            return;
        }
        Vector3 target = (Vector3) args[0];

        entity.PlayClip("run", true);
        // On arrival, only the win loop plays; the state is not changed here. The 1 and true match
        // the defaults SoldierStateMoveToPoint passes for its scale and local-avoid arguments.
        entity.Veh.SetSteerForPoint(target, (steer) =>
        {
            entity.PlayClip("win", true);
        },1,true);
        // MaxSpeed is doubled while in this state, so an InitMaxSpeed of 3 gives 6. Exit puts it
        // back.
        entity.Veh.MaxSpeed = entity.Veh.InitMaxSpeed * 2f;
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
        entity.Veh.MaxSpeed = entity.Veh.InitMaxSpeed;
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        return false;
    }
}

public class HeroStateSkill : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
        // args[0] must be a boxed bool. When it is true, effect 101 is placed at the position of
        // each troop that TraversalUnit yields for the hero's side.
        var self = (bool)args[0];
        
        entity.PlayClip("buff", false);

        //测试BUFF特效
        if (self)
        {
            MonoBehaviourSingleton<SlgLogic>.Instance.TraversalUnit<EntityTroop>(entity.Left, EntityUnit.EmUnitType.Troop, (troop) =>
            {
                var e = Singleton<SpEffectMgr>.Instance.CreateEffectObj(101, BattleDef.GetPoolNameByModel(TimeModel.SlgBattle), TimeModel.SlgBattle);

                e.Go.transform.position = troop.GetPos();

            });
        }
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        // The "buff" message returns the hero to Idle, yet false is returned.
        if (message.msgId == "buff")
        {
            entity.ChangeState(HeroState.Idle);

        }
        return false;
    }
}

public class HeroStateRush : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
        entity.PlayClip("run", true);

        // A left-side hero heads for the right stop, using the wall variant when SlgLogic.HaveWall
        // is set. A right-side hero heads for LeftStop. GetHorV3 combines that stop with the
        // hero's current position.
        var target = SlgDef.GetHorV3(entity.Left ? (MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall? SlgDef.RightStopHaveWall:SlgDef.RightStop) : SlgDef.LeftStop, entity.GetPos());

        // Heroes on the winning side go to GetWinPos instead.
        if (entity.Left == MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin)
        {
            target = entity.GetWinPos();
        }

        entity.Veh.SetSteerForPoint(target, (steer) =>
        {
            // MaxSpeed is reset first, then LeftWin is read again, so the final state follows the
            // winner as known at arrival. Winners enter Win and call CheckOver; the others go to
            // Idle.
            entity.Veh.MaxSpeed = entity.Veh.InitMaxSpeed;
            if (entity.Left == MonoBehaviourSingleton<SlgLogic>.Instance.LeftWin)
            {
                entity.ChangeState(HeroState.Win);
                MonoBehaviourSingleton<SlgLogic>.Instance.CheckOver();
            }
            else {
                entity.ChangeState(HeroState.Idle);
            }
        },1,true);
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        return false;
    }
}

public class HeroStateGlobal : NState<EntityHero>
{
    public void Enter(EntityHero entity, params object[] args)
    {
    }
    public void Execute(EntityHero entity, params object[] args)
    {
    }
    public void Exit(EntityHero entity, params object[] args)
    {
    }
    public bool OnMessage(EntityHero entity, MessageBody message)
    {
        return false;
    }
}
