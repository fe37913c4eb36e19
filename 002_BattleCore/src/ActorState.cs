/*
 * Defines the integer ids and one shared instance for each state an EntityActor's state machine
 * can be in, plus the NState classes that play clips, start or stop movement and switch state.
 * Each state is a single static object reused by every actor, so the classes hold no fields and
 * keep all per-actor data on the entity passed in. Enter reads its settings from the args array by
 * position and casts them, so callers must pass matching boxed types. Messages arrive through
 * OnMessage, where some states move the actor on with ChangeState, for example Atk to Idle on
 * "atk" and EnterScene to Idle on "ready".
 */
using System;
using UnityEngine;

//Actor公用的状态
public class ActorState
{
    /// <summary>
    /// Ids run from 1000 to 1010 with no repeats, and ChangeState is called with these values, as
    /// with ActorState.Idle below.
    /// </summary>
    public const int Global = 1000;
    public const int Idle = 1001;
    public const int Run = 1002;                //行走状态
    public const int Atk = 1003;
    public const int Skill = 1004;
    public const int Win = 1005;
    public const int Die = 1006;
    public const int GoNext = 1007;
    public const int OutOfCtrl = 1008;
    public const int InHouse = 1009;
    public const int EnterScene = 1010;

    /// <summary>
    /// Every actor shares these objects, so none of the state classes may keep per-actor fields.
    /// </summary>
    public static ActorStateGlobal s_pStateGlobal = new ActorStateGlobal();
    public static ActorStateIdle s_pStateIdle = new ActorStateIdle();
    public static ActorStateRun s_pStateRun = new ActorStateRun();
    public static ActorStateAtk s_pStateAtk = new ActorStateAtk();
    public static ActorStateSkill s_pStateSkill = new ActorStateSkill();
    public static ActorStateWin s_pStateWin = new ActorStateWin();
    public static ActorStateGoNext s_pStateGoNext = new ActorStateGoNext();
    public static ActorStateDie s_pStateDiie = new ActorStateDie();
    public static ActorOutOfCtrl s_pStateOutOfCtrl = new ActorOutOfCtrl();
    public static ActorEnterScene s_pStateEnterScene = new ActorEnterScene();
    public static ActorInHouse s_pStateInHouse = new ActorInHouse();
}

public class ActorStateGlobal : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    /// <summary>
    /// "MgsOnHit" flashes the hit colour every time, but it starts the one-shot "onhit" clip only
    /// while RoleAction is "idle". The "onhit" message puts the looping idle clip back. The method
    /// returns false even after reacting.
    /// </summary>
    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        if (message.msgId == "MgsOnHit")
        {
            if(entity.RoleAction == "idle")
                entity.PlayClip("onhit", false);
            entity.PlayHitColor();
        }

        if (message.msgId == "onhit")
        {
            entity.PlayClip("idle", true);
        }
        return false;
    }
}

public class ActorStateIdle : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        entity.PlayClip("idle", true);
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}

public class ActorStateRun : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        // This is skipped when the previous state was Run, so a new move order while running keeps
        // the run loop going instead of restarting it.
        if (entity.PreState != ActorState.Run)
        {
            entity.PlayClip("run", true);
        }

        // args[0] must be a boxed bool and args[1] a boxed Vector3; fewer than two entries or
        // other types throw. True hands the vector to MoveDir, and false hands it to MovePos.
        var directly = (bool)args[0];
        var target = ((Vector3)args[1]);

        if (directly)
        {
            entity.MoveDir(target);
        }
        else
        {
            entity.MovePos(target);
        }

        entity.AutoDirBySpeed = true;
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}

public class ActorStateAtk : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        // If args[0] is null or not an actor, the turn below is skipped. args[1] must be a boxed
        // int, because unboxing a long or short as int throws.
        var target = args[0] as EntityActor;
        int level = (int)args[1];

        // The level reaches PlayClip as a string, so level 2 becomes "2".
        entity.PlayClip("atk", false, level.ToString());
        entity.StopMove();

        if(target != null)
        {
            // Equal x leaves the facing as it was. Otherwise dir is true when the actor stands
            // right of its target: actor x 5 and target x 2 gives SetDir(true).
            if (entity.GoRoot.transform.position.x != target.GoRoot.transform.position.x)
            {
                bool dir = entity.GoRoot.transform.position.x > target.GoRoot.transform.position.x;
                entity.SetDir(dir);
            }
        }

    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        // The "atk" message ends the attack by going back to Idle. This is the only actor state
        // here that returns true.
        if (message.msgId == "atk")
        {
            entity.ChangeState(ActorState.Idle);

            return true;
        }

        return false;
    }
}

public class ActorStateSkill : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        // Convert.ToInt32 accepts any convertible boxed number or numeric string, unlike the plain
        // casts in the other states.
        int skillId = Convert.ToInt32(args[0]);
        HeroSkillMainSt skillMain = Singleton<ConfigManager>.Instance.GetHeroSkillMain(skillId);
        HeroSkillLevelSt skill = Singleton<ConfigManager>.Instance.GetHeroSkill(skillId);

        // If either config row is missing, nothing runs at all, not even StopMove, so movement is
        // left as it was.
        if(skillMain != null && skill != null)
        {
            // A skill with a sing time plays its action looped, and one without plays it once. An
            // actionId of "0" plays the idle loop instead of an action clip.
            var singing = skill.singTime > 0;

            if(skill.actionId.Equals("0"))
            {
                entity.PlayClip("idle", true);
            }
            else
            {
                entity.PlayClip(skill.actionId, singing);
            }
    
            entity.StopMove();

            if (skillMain.type == 1)
            {
                
            }
            else if(skillMain.type == 2)
            {
                // Type 2 skills pass entity["0"].Int64Val, cast to int, together with the skill
                // name.
                int heroId = (int) entity["0"].Int64Val;
                BattleLua.HeroSkill(heroId, skillMain.name);
            }

            //显示吟唱特效
            if (skill.singTime > 0)
            {
                // 获得actionrole表
                ActionRoleSt actionRole = (ActionRoleSt)entity["actionRoleConfig"].ObjectVal;

                //创建特效
                var singEffect = Singleton<SpEffectMgr>.Instance.CreateEffectObj(skill.singEffect, BattleDef.GetPoolNameByModel(entity.ETimeModel), entity.ETimeModel, entity.Id, entity.GoFoot.transform, actionRole);

                // The effect is created on GoFoot, but its order is set from GoRoot's position. A
                // null result skips the ordering.
                if (singEffect != null)
                {
                    BattleDef.SetSpObjOrder(singEffect, entity.GoRoot.transform.position);
                }
            }
        }
    }

    public void Execute(EntityActor entity, params object[] args)
    {
    }

    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        // Any of the three skill messages only swaps the clip to idle. The state stays Skill until
        // something else calls ChangeState.
        if (message.msgId == "skill1" || message.msgId == "skill2" || message.msgId == "skill3")
        {
            entity.PlayClip("idle", true);
        }

        return false;
    }
}

public class ActorStateWin : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        entity.PlayClip("win", true);
        entity.StopMove();
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}

public class ActorStateDie : NState<EntityActor>
{
    /// <summary>
    /// This clears the actor's effects, hides its shadow, plays death once, stops movement and
    /// calls SetOrder(0, "3"). The hero icon is greyed only when a HeroLogic instance exists.
    /// </summary>
    public void Enter(EntityActor entity, params object[] args)
    {
        //删除掉所有该人物关联的特效
        Singleton<SpEffectMgr>.Instance.DelEntityEffect(entity.Id);

        entity.ShadowEnable(false);

        entity.PlayClip("die", false);
        entity.StopMove();
        entity.SetOrder(0, "3");

        if(MonoBehaviourSingleton<HeroLogic>.Instance != null)
            BattleLua.HeroGrayIcon((int)entity["0"].IntVal, true);

    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    /// <summary>
    /// This undoes Enter: it ungreys the icon under the same HeroLogic check, shows the shadow
    /// again and restores the default material colour.
    /// </summary>
    public void Exit(EntityActor entity, params object[] args)
    {
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
            BattleLua.HeroGrayIcon((int)entity["0"].IntVal, false);
        entity.ShadowEnable(true);
        entity.SetMatDefColor();

    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        // The "die" message applies the dead colour without changing state.
        if(message.msgId == "die")
        {
            entity.PlayDeadColor();
        }

        return false;
    }
}

public class ActorStateGoNext : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        // args[0] must be a boxed float; a boxed double throws.
        var speed = (float)args[0];

        entity.AutoDirBySpeed = true;
        entity.PlayClip("run", true);
        // A value of 1 in entity["24"] sends the actor left, and any other value sends it right.
        // The target is 100 units from the current root position, so starting at (3,0,0) and going
        // left gives (-97,0,0).
        var toLeft = entity["24"].Int64Val == 1L;
        var next = entity.GoRoot.transform.position + 100 * (toLeft ? Vector3.left : Vector3.right);
        entity.MovePos(next, speed);
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}

public class ActorOutOfCtrl : NState<EntityActor>
{
    /// <summary>
    /// This plays the die clip once and stops, with none of Die's effect, shadow or icon handling.
    /// Exit restores nothing.
    /// </summary>
    public void Enter(EntityActor entity, params object[] args)
    {
        entity.PlayClip("die", false);
        entity.StopMove();
    }
    public void Execute(EntityActor entity, params object[] args)
    {
    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}

public class ActorEnterScene : NState<EntityActor>
{
    public void Enter(EntityActor entity, params object[] args)
    {
        // Enter needs a boxed bool, a boxed Vector3 and a boxed float, in that order.
        var enterFromLeft = (bool) args[0];
        var target = (Vector3) args[1];
        float speed = (float) args[2];

        // From the left, the actor walks in and plays "ready" once on arrival. The switch to Idle
        // and the standby event wait for the "ready" message in OnMessage.
        if (enterFromLeft)
        {
            entity.PlayClip("walk", true);
            entity.MovePos(target, () =>
            {
                entity.PlayClip("ready", false);
            }, speed);
        }
        else
        {
            // From the right, the actor runs in and goes straight to Idle on arrival, then fires
            // the standby event.
            entity.PlayClip("run", true);
            entity.MovePos(target, () =>
            {
                entity.ChangeState(ActorState.Idle);
                Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.TriggerEvent(GameFramework.EventSystem.GameEventType.ENTER_SCENE_STANDBY);
            }, speed);
        }
    }
    public void Execute(EntityActor entity, params object[] args)
    {

    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        // This ends the left-side entry. It logs the time, changes to Idle, then fires
        // ENTER_SCENE_STANDBY, the same pair of calls the right-side arrival callback makes.
        if(message.msgId == "ready")
        {
            Debugger.Log(entity.GoRoot.name + "   End ready   " + Time.time + "  " + Time.deltaTime);
            entity.ChangeState(ActorState.Idle);
            Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.TriggerEvent(GameFramework.EventSystem.GameEventType.ENTER_SCENE_STANDBY);
        }

        return false;
    }


}

public class ActorInHouse : NState<EntityActor>
{
    /// <summary>
    /// All four methods are empty and OnMessage returns false, so this class changes nothing about
    /// clips or movement.
    /// </summary>
    public void Enter(EntityActor entity, params object[] args)
    {
    }
    public void Execute(EntityActor entity, params object[] args)
    {

    }
    public void Exit(EntityActor entity, params object[] args)
    {
    }

    public bool OnMessage(EntityActor entity, MessageBody message)
    {
        return false;
    }
}
