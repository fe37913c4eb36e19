/*
 * Lists the soldier state ids and shared state instances, and implements the global, idle,
 * move-to-point and knockback states. The global state forwards "bullet_arrival" from a soldier to
 * its troop, with the original sender appended. Move-to-point steers the vehicle toward a target,
 * with an optional callback, scale and avoidance arguments, and resets MaxSpeed on Exit. Repel
 * tweens the root away from a source point with DOTween and returns to Idle when the tween ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Profiling;
using System;
using GameFramework.EventSystem;


using SteerFunc = System.Action<SteerBase>;


//士兵单位状态集合
public class SoldierState
{
    public const int Global = 1000;
    public const int Idle = 1001;
    public const int MovePoint = 1002;            //ext: Vector3,Callback相关
    public const int Repel = 1003;              //击退
    public const int Die = 1004;
    public const int Shoot = 1005;           //远程攻击
    public const int Win = 1006;
    public const int Defense = 1007;         //防守,或者说遇敌警戒
    public const int PursuitAtk = 1008;     //追击攻击
    public const int TalkWall = 1009;       //达到水晶后的对话状态
    public const int Push = 1010;           //击退
    public const int Atk = 1011;

    public static SoldierStateIdle s_pStateIdle = new SoldierStateIdle();
    public static SoldierStateMoveToPoint s_pStateMoveToPoint = new SoldierStateMoveToPoint();
    public static SoldierStateRepel s_pStateRepel = new SoldierStateRepel();
    public static SoldierStateDie s_pStateDie = new SoldierStateDie();
    public static SoldierStateShoot s_pStateShoot = new SoldierStateShoot();
    public static SoldierStateWin s_pStateWin = new SoldierStateWin();
    public static SoldierStateDefense s_pStateDef = new SoldierStateDefense();
    public static SoldierStatePursuitAtk s_pStatePursuitAtk = new SoldierStatePursuitAtk();
    public static SoldierStateTalkWall s_pStateTalkWall = new SoldierStateTalkWall();
    public static SoldierStatePush s_pStatePush = new SoldierStatePush();
    public static SoldierStateAtk s_pStateAtk = new SoldierStateAtk();
    public static SoldierStateGlobal s_pStateGlobal = new SoldierStateGlobal();    
}

public class SoldierStateGlobal : NState<EntitySoldier>
{
    public void Enter(EntitySoldier entity, params object[] args)
    {
    }
    public void Execute(EntitySoldier entity, params object[] args)
    {
    }
    public void Exit(EntitySoldier entity, params object[] args)
    {
    }

    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        // ---常规---
        if (message.msgId == "bullet_arrival")
        {
            // The copy is one slot longer, so the original senderId can ride at the end. For
            // example, args [a, b] from sender 7 become [a, b, 7].
            object[] vanillaArgs = new object[message.args.Length + 1];

            for (int i = 0; i < message.args.Length; i++)
            {
                vanillaArgs[i] = message.args[i];
            }

            vanillaArgs[message.args.Length] = message.senderId;

            //发送到士兵
            Singleton<EntityMessageDispatcher>.Instance.SendMessage("bullet_arrival", entity.Id, entity.Troop.Id, 0, vanillaArgs);

            // True is returned after the message is re-sent from this soldier's id to
            // entity.Troop.Id.
            return true;
        }

        return false;
    }
}

//待命状态
public class SoldierStateIdle : NState<EntitySoldier>
{
    public void Enter(EntitySoldier entity, params object[] args)
    {
        // Steering is closed before the idle clip, so the soldier stops heading for an earlier
        // target.
        entity.Veh.CloseAllSteer();
        entity.PlayClip("idle", true);
    }
    public void Execute(EntitySoldier entity, params object[] args)
    {
    }
    public void Exit(EntitySoldier entity, params object[] args)
    {
    }
    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        return false;
    }
}

//移动到某点
public class SoldierStateMoveToPoint : NState<EntitySoldier>
{
    public void Enter(EntitySoldier entity, params object[] args)
    {
        // The profiler sample covers only the setup in Enter, not the travel.
        Profiler.BeginSample("[Debug]SoldierStateMoveToPoint");
        // Only args[0] is required, and it must be a boxed Vector3. Later entries are positional,
        // and null means default: args[1] is an Action run on arrival, args[3] a boxed float
        // passed as the third SetSteerForPoint argument (default 1), and args[4] a boxed bool for
        // local avoidance (default true). To set a later entry, earlier slots must be filled, with
        // null where unwanted.
        Vector3 target = (Vector3) args[0];
        Action arriveDo = null;

        if(args.Length>=2 && args[1] != null)
        {
            arriveDo = (Action) args[1];
        }

        bool f = false;

        if (args.Length >= 3 && args[2] != null)
        {
            f = (bool)args[2];
        }

        float s = 1f;

        if (args.Length >= 4 && args[3] != null)
        {
            s = (float)args[3];
        }

        bool useLocalAvoid = true;

        if(args.Length >= 5 && args[4] != null)
        {
            useLocalAvoid = (bool)args[4];
        }

        entity.PlayClip("run", true);
        entity.Veh.SetSteerForPoint(target, (steer) =>
        {
            arriveDo?.Invoke();
        }, s, useLocalAvoid);

        Profiler.EndSample();
    }
    public void Execute(EntitySoldier entity, params object[] args)
    {
    }
    /// <summary>
    /// On leaving, this puts the vehicle speed back to InitMaxSpeed, whatever it was changed to
    /// while moving.
    /// </summary>
    public void Exit(EntitySoldier entity, params object[] args)
    {
        //恢复正常移速
        entity.Veh.MaxSpeed = entity.Veh.InitMaxSpeed;
    }
    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        return false;
    }
}

//击退状态
public class SoldierStateRepel : NState<EntitySoldier>
{
    /// <summary>
    /// Enter expects a boxed Vector3 source position, then boxed floats for distance and duration.
    /// </summary>
    public void Enter(EntitySoldier entity, params object[] args)
    {
        //参数
        Vector3 pos = (Vector3) args[0];  //源的位置
        float rDist = (float)args[1];  //击退距离
        float time = (float)args[2];   //击退时间

        //计算目标位置
        Vector3 target = (entity.Pos - pos).normalized * rDist + entity.Pos;

        // The target lies rDist away along the line from the source through the soldier. A source
        // at (0,0,0), a soldier at (2,0,0) and rDist 3 give (5,0,0). If both points coincide,
        // normalized yields zero and the soldier stays put. The root moves there linearly over
        // time seconds, and Idle follows on completion.
        entity.GoRoot.transform.DOPath(new Vector3[] { entity.Pos, target}, time, PathType.Linear).SetEase(Ease.Flash).OnComplete(new TweenCallback(() =>
        {
            entity.ChangeState(SoldierState.Idle);
        }));
        // The idle clip plays while the soldier is pushed back.
        entity.PlayClip("idle", true);
    }
    public void Execute(EntitySoldier entity, params object[] args)
    {
    }
    public void Exit(EntitySoldier entity, params object[] args)
    {
        // This kills the root's tweens, so a state change before the push ends stops the slide.
        // DOKill does not complete the tween by default, so its OnComplete does not run.
        entity.GoRoot.transform.DOKill();
    }
    public bool OnMessage(EntitySoldier entity, MessageBody message)
    {
        return false;
    }
}
