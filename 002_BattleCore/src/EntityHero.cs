/*
 * Represents a hero unit in battle. OnCreate reads its configs and born position from the entity's
 * keyed values. It then builds a root GameObject carrying the entity bridge, disabled steering
 * components and a Vehicle, starts an asynchronous model load, and enters Idle through a state
 * machine whose global state is Global. Each OnUpdate scales time by TScale, then refreshes the
 * Vehicle's radar, computes forces, moves it and ticks the state machine, in that order. Clips
 * requested before the model has loaded are held in one pending delegate that LoadModelDone plays
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle hero entity: owns a root object, loads its model asynchronously, steers through a Vehicle
/// and drives behaviour through a state machine keyed by HeroState.
/// </summary>
public class EntityHero : EntityUnit
{
    /// <summary>
    /// 状态机
    /// </summary>
    NStateMachine<EntityHero> _stateMachine;

    /// <summary>
    /// 是否向左走
    /// </summary>
    bool _dirLeft;

    /// <summary>
    /// 加载完毕后调用
    /// </summary>
    private Action _loadDonePlay;

    /// <summary>
    /// Reads the state machine's current state id, so it only works after OnCreate has created
    /// _stateMachine.
    /// </summary>
    public int CurState
    {
        get { return _stateMachine.CurrentState; }
    }

    #region 基础属性

    public override int ArmyType { get { return 0; } }
    /// <summary>
    /// 当前血量
    /// </summary>
    public override int HP { get { return 100; } }
        
    public override bool Dead { get { return false; } }

    public override int Index { get { return this["index"].IntVal; } }

    /// <summary>
    /// True when the value under key "24" is 0; OnCreate and RestDir set _dirLeft to the opposite,
    /// so a hero on the left side faces right.
    /// </summary>
    public override bool Left { get { return this["24"].IntVal == 0; } }

    public override int ObjId
    {
        get { return this["0"].IntVal; }
    }

    public override EmUnitType UnitType
    {
        get { return EmUnitType.Hero; }
    }

    #endregion

    #region 资源和动作

    public UnitBaseSt UnitBaseConf { get; private set; }

    public GameObject GoRoot { get; private set; }

    public Vehicle Veh { get; private set; }

    public GameObject GoFoot { get; private set; }

    public ActionRoleSt ActionRoleConf { get; private set; }

    #endregion



    /// <summary>
    /// atkPos is ignored: a hero is a single target, so this, GetRandomUnit and GetAliveChildPos
    /// all resolve to the hero itself and its root position.
    /// </summary>
    public override Vector3 GetRandomPos(Vector3 atkPos)
    {
        return GoRoot.transform.position;
    }

    public override EntityUnit GetRandomUnit()
    {
        return this;
    }

    public override List<Vector3> GetAliveChildPos()
    {
        return new List<Vector3>() { GoRoot.transform.position };
    }

    public override Vector3 GetForward()
    {
        // Facing is purely horizontal and comes from _dirLeft, not from the current velocity.
        return _dirLeft ? Vector3.left : Vector3.right;
    }

    public override Vector3 GetPos()
    {
        return GoRoot.transform.position;
    }

    public override Vector3 GetVelocity()
    {
        return Veh.V3Velocity;
    }

    /// <summary>
    /// 重置状态
    /// 1、程序准备回合
    /// 2、战斗失败 恢复状态
    /// </summary>
    public override void Rest()
    {
        // Returns to Idle, moves back to "bornpos" and restores the Vehicle's top speed to its
        // initial value.
        ChangeState((int)HeroState.Idle, false);
        GoRoot.transform.position = (Vector3)this["bornpos"].ObjectVal;
        Veh.MaxSpeed = Veh.InitMaxSpeed;
    }
    
    /// <summary>
    /// 只会被敌方影响
    /// </summary>
    /// <param name="dmg"></param>
    /// <param name="atkPos"></param>
    public override void TakeDmg(int dmg, Vector3 atkPos)
    {

    }
    
    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        // The `as` casts give null when the stored object has another type; ActionRoleConf is used
        // straight away for the model path, so a missing config fails here.
        UnitBaseConf = this["unitBaseConfig"].ObjectVal as UnitBaseSt;
        ActionRoleConf = this["actionRoleConfig"].ObjectVal as ActionRoleSt;
        _dirLeft = !Left;
        
        GoRoot = new GameObject();
        BattleEntityMono bem = GoRoot.AddComponent<BattleEntityMono>();
        bem.Init(this);
        // Cleared before the load request so LoadModelDone cannot replay a clip left from an
        // earlier request.
        _loadDonePlay = null;
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab,
            ActionRoleConf.path, null, LoadModelDone, true);
        GoRoot.transform.position = (Vector3)this["bornpos"].ObjectVal;
        // Each steering type is added disabled, so none of them steers until something enables it;
        // a type not deriving from SteerBase is added but left untouched.
        for (int i = 0; i < HeroSteers.Count; i++)
        {
            SteerBase mono = GoRoot.AddComponent(HeroSteers[i]) as SteerBase;
            if (mono != null)
            {
                mono.enabled = false;
            }
        }
        // The Vehicle is added after the steering components and before the state machine, so the
        // Idle state entered below can already reach Veh.
        Veh = GoRoot.AddComponent<Vehicle>();
        Veh.Init(0.5f, ActionRoleConf.slgMoveSpeed, 1.0f, SlgDef.SoldierLayer, false);
        _stateMachine = new NStateMachine<EntityHero>(this, DicHeroState, (int)HeroState.Global);
        ChangeState((int)HeroState.Idle, false);
        // For Frame and Spine models this does nothing yet, because the animation component only
        // exists after loading; LoadModelDone calls SetDir again.
        RestDir();
    }

    public override bool HandleMessage(MessageBody body)
    {
        // Messages go straight to the state machine; the result says whether a state handled it.
        bool isOk = _stateMachine.OnHandleMessage(body);
        return isOk;
    }

    public override void OnUpdate(float deltaTime)
    {
        // Stops all work once the entity is marked destroyed.
        if (m_bDestroy)
        {
            return;
        }
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate");
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate 1");
        // Base update and Vehicle movement get time scaled by TScale; the state machine's update
        // takes no time value.
        base.OnUpdate(deltaTime * TScale);
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate 2");
        Veh.FreshRadar();
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate 3");
        Veh.CalculateForces();
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate 4");
        Veh.UpdatePos(deltaTime * TScale);
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityHero.OnUpdate 5");
        _stateMachine.OnUpdate();
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.EndSample();
    }

    #region 功能函数

    /// <summary>
    /// 加载模型
    /// </summary>
    /// <param name="render"></param>
    /// <param name="reqID"></param>
    private void LoadModelDone(GameObject render, int reqID)
    {
        // On a failed load no animation component is created, so a pending clip is never played.
        if (render == null)
        {
            return;
        }
        _mPRender = render;
        // Ties the resource path's lifetime to the rendered instance.
        ResFunc.AddLifeRef(_mPRender, ActionRoleConf.path);
        _mPRender.transform.SetParent(GoRoot.transform);
        // Uniform scale taken from the config for the current time model, with rotation and offset
        // reset so the model sits exactly on the root.
        _mPRender.transform.localScale = Vector3.one*ActionRoleConf.GetScale(ETimeModel);
        _mPRender.transform.localEulerAngles = Vector3.zero;
        _mPRender.transform.localPosition = Vector3.zero;
        InitAniModel();
        SetDir();
        // The pending clip runs only when an animation component was created and its RoleAction is
        // null; it is then cleared so it runs once.
        if (_mPAniComp != null && _mPAniComp.RoleAction == null && _loadDonePlay != null)
        {
            _loadDonePlay();
            _loadDonePlay = null;
        }
    }

    GameObject _mPRender;
    GameObject _mPShadow;
    IAnimationComp _mPAniComp;
    /// <summary>
    /// 初始化模型播放器
    /// </summary>
    private void InitAniModel()
    {
        // The "ProShadow" child is optional; its world tilt is 52 degrees in the Hero time model
        // and 90 otherwise.
        Transform shadow = _mPRender.transform.Find("ProShadow");
        if (shadow != null)
        {
            _mPShadow = shadow.gameObject;
            shadow.eulerAngles = new Vector3(ETimeModel == TimeModel.Hero ? 52f : 90f, 0, 0);
        }
        ShadowEnable(true);
        //根据模特情况渲染模型到主系统方向
        Vector3 angle = SlgDef.GetRenderAngle((SlgDef.ModelType)ActionRoleConf.actionType);
        switch ((SlgDef.ModelType)ActionRoleConf.actionType)
        {
            case SlgDef.ModelType.D3Obj:
                // D3Obj: an AnimationComp goes on the object holding the first Animation found
                // under the model, and that object becomes GoFoot.
                Animation ani = _mPRender.GetComponentInChildren<Animation>();
                if (ani != null)
                {
                    AnimationComp comp = ani.gameObject.AddComponent<AnimationComp>();
                    comp.Init(ani.gameObject, AnimationEnd, TimeModel.SlgBattle);
                    _mPAniComp = comp;
                    GoFoot = comp.gameObject;
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有Animation组件!!!", _mPRender.name);
                }
                break;
            case SlgDef.ModelType.Frame:
                // Frame: the "Paper" child reuses the UvAnimationComp already on it, and
                // RenderHelp gets the paper's world rotation after the render angle is set.
                Transform paper = _mPRender.transform.Find("Paper");
                if (paper != null)
                {
                    paper.transform.localEulerAngles = angle;
                    UvAnimationComp uvComp = paper.gameObject.GetComponent<UvAnimationComp>();
                    uvComp.Init(paper.gameObject, AnimationEnd, TimeModel.SlgBattle);
                    _mPAniComp = uvComp;
                    RenderHelp rencenter = paper.gameObject.AddComponent<RenderHelp>();
                    rencenter.Init(paper.transform.rotation);
                    GoFoot = paper.gameObject;
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有Paper节点！！！", _mPRender.name);
                }
                break;
            case SlgDef.ModelType.Spine:
                // Spine: a SpineEAniComp is added on "skeleton", and RenderHelp sits on the model
                // root with identity rotation.
                Transform skeleton = _mPRender.transform.Find("skeleton");
                if (skeleton != null)
                {
                    skeleton.transform.localEulerAngles = angle;
                    SpineEAniComp sp = skeleton.gameObject.AddComponent<SpineEAniComp>();
                    sp.Init(skeleton.gameObject, GoRoot, Id, ActionRoleConf, AnimationEnd, TimeModel.SlgBattle);
                    _mPAniComp = sp;
                    RenderHelp rencenter = _mPRender.gameObject.AddComponent<RenderHelp>();
                    rencenter.Init(Quaternion.identity);
                    GoFoot = skeleton.gameObject;
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有 skeleton组件！", _mPRender.name);
                }
                break;
        }
    }

    /// <summary>
    /// 重置朝向数据
    /// 1、生成实体
    /// 2、程序调用战斗过程中
    /// 3、战斗异常后重置
    /// </summary>
    public void RestDir()
    {
        // Recomputes facing from Left, discarding any direction set during battle.
        _dirLeft = !Left;
        SetDir();
    }

    /// <summary>
    /// 设置角色的方向
    /// </summary>
    public void SetDir()
    {
        // D3Obj turns the whole root; Frame and Spine flip their animation component and do
        // nothing until it is loaded; other action types are left unchanged.
        if (ActionRoleConf.actionType == (int)SlgDef.ModelType.D3Obj)
        {
            GoRoot.transform.forward = SlgDef.GetDirByBLeft(_dirLeft);
        }
        else if (ActionRoleConf.actionType == (int)SlgDef.ModelType.Frame)
        {
            //动画帧是1d，朝向和方向向量相反
            if (_mPAniComp != null)
            {
                _mPAniComp.SetFlip(_dirLeft);
            }
        }
        else if (ActionRoleConf.actionType == (int)SlgDef.ModelType.Spine)
        {
            if (_mPAniComp != null)
            {
                _mPAniComp.SetFlip(_dirLeft);
            }
        }
    }

    /// <summary>
    /// 动画播放结束
    /// </summary>
    /// <param name="actionEnum"></param>
    private void AnimationEnd(string actionEnum, string clipName)
    {
        if (m_bDestroy == false)
        {
            // Sends a message named after the finished action from this entity to itself, so the
            // state machine can react to it through HandleMessage.
            Singleton<EntityMessageDispatcher>.Instance.SendMessage(actionEnum, Id, Id);
        }
    }


    /// <summary>
    /// 播放动作
    /// </summary>
    public void PlayClip(string actionEnum, bool isLoop, float delay = 0)
    {
        // Without an animation component the request is stored instead; a second call before
        // loading replaces the first, so only the latest clip plays.
        if (_mPAniComp != null)
        {
            _mPAniComp.Play(actionEnum, ActionRoleConf[actionEnum], isLoop, delay);
        }
        else
        {
            _loadDonePlay = delegate
                {
                    _mPAniComp.Play(actionEnum, ActionRoleConf[actionEnum], isLoop, delay);
                };
        }
    }

    public void PlayClip(string actionEnum, bool isLoop, Action cb)
    {
        if (_mPAniComp != null)
        {
            // Same deferral as the delay overload, carrying the completion callback.
            _mPAniComp.Play(actionEnum, ActionRoleConf[actionEnum], isLoop, cb);
        }
        else
        {
            _loadDonePlay = delegate
            {
                _mPAniComp.Play(actionEnum, ActionRoleConf[actionEnum], isLoop, cb);
            };
        }
    }

    #endregion

    public void ChangeState(int state, bool returnSame = false, params object[] args)
    {
        // returnSame and args are passed unchanged to the state machine.
        _stateMachine.ChangeState(state, returnSame, args);
    }


    /// <summary>
    /// 获取胜利后的位置
    /// </summary>
    public Vector3 GetWinPos()
    {
        Vector3 vec = Vector3.zero;
        // The win position depends on side, Index and whether SlgLogic reports a wall.
        vec += SlgDef.GetHeroWinPos(Left, Index, MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall);
        return vec;
    }

    public void ShadowEnable(bool state)
    {
        // Does nothing when the model has no "ProShadow" child or has not loaded yet.
        if (_mPShadow != null)
        {
            _mPShadow.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// /数值大的优先执行
    /// </summary>
    static readonly List<Type> HeroSteers = new List<Type>()
    {
        typeof(SteerSeparation),
        typeof(SteerForPoint), //五兵种移动策略

        typeof(SteerFlee), //后撤策略
        typeof(SteerForward), //沿墙移动 某个点
        typeof(SteerPursuit), //追逐
    };

    /// <summary>
    /// 英雄状态
    /// </summary>
    static readonly Dictionary<int, NState<EntityHero>> DicHeroState = new Dictionary<int, NState<EntityHero>>
    {
        {(int) HeroState.Idle, HeroState.s_pStateIdle},
        {(int) HeroState.Run, HeroState.s_pStateRun},
        {(int) HeroState.Skill, HeroState.s_pStateSkill},
        {(int) HeroState.Win, HeroState.s_pStateWin},
        {(int) HeroState.AtkWall, HeroState.s_pStateAtkWall},
        {(int) HeroState.TalkWall, HeroState.s_pStateTalkWall},
        {(int) HeroState.Global, HeroState.s_pStateGlobal},
    };
}
