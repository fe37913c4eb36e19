/*
 * Runs one soldier in a battle. OnCreate reads the soldier and action-role configs from keyed
 * properties, builds a root GameObject, adds disabled steering components and a Vehicle, and
 * starts a shared-table state machine in Idle. The model prefab arrives through the LoadModelDone
 * callback, which parents it, picks an animation component by model type and replays any clip
 * requested before it existed. Each frame OnUpdate runs the base update, then vehicle forces, then
 * the position update, then the state machine, all with time scaled by TScale. Animation ends come
 * back to the same soldier as messages that HandleMessage passes to the state machine, and changes
 * to Alive are reported to the owning troop.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EntitySoldier : EntityUnit
{
    public int BreakTimes = 0;

    public float ShootTime = 0f;

    public bool InPerformDead = false;

    public bool InPerWin = false;

    public int InPerNum = 0;

    public int InPerMaxNum = 0;

    public int PushNum = 0;

    public float PursuitDis = 0f;
    public ActionRoleSt ActionRoleCVo { get; private set; }

    public Vehicle Veh { get; private set; }

    public SoldierSt SoldierConf => _soldierCVo;

    private GameObject _mPRender;

    private IAnimationComp _mPAniComp;

    private GameObject _mPShadow;

    private bool _mBAlive;

    /// <summary>
    /// Each name is resolved with Type.GetType in OnCreate and added to GoRoot as a SteerBase, so
    /// each must name a SteerBase component type that Type.GetType can find.
    /// </summary>
    private static readonly List<string> SoldierSteers = new List<string> { "SteerSeparation", "SteerForPoint", "SteerFlee", "SteerForward", "SteerPursuit" };

    /// <summary>
    /// Holds only the latest PlayClip request made while no animation component exists; a later
    /// request overwrites an earlier one.
    /// </summary>
    private Action _loadDonePlay;

    #region static

    private static readonly Dictionary<int, NState<EntitySoldier>> DicSoldierState;

    /// <summary>
    /// Every soldier shares one state table, keyed by the SoldierState ids. NStateMachine
    /// takes it with Global as the global state, so a state missing here cannot be entered.
    /// </summary>
    static EntitySoldier()
    {
        // Dictionary.Add throws on a repeated key, so every SoldierState id registered here must
        // be distinct.
        DicSoldierState = new Dictionary<int, NState<EntitySoldier>>();
        DicSoldierState.Add(SoldierState.Idle, SoldierState.s_pStateIdle);
        DicSoldierState.Add(SoldierState.MovePoint, SoldierState.s_pStateMoveToPoint);
        DicSoldierState.Add(SoldierState.Repel, SoldierState.s_pStateRepel);
        DicSoldierState.Add(SoldierState.Die, SoldierState.s_pStateDie);
        DicSoldierState.Add(SoldierState.Shoot, SoldierState.s_pStateShoot);
        DicSoldierState.Add(SoldierState.Win, SoldierState.s_pStateWin);
        DicSoldierState.Add(SoldierState.Defense, SoldierState.s_pStateDef);
        DicSoldierState.Add(SoldierState.PursuitAtk, SoldierState.s_pStatePursuitAtk);
        DicSoldierState.Add(SoldierState.TalkWall, SoldierState.s_pStateTalkWall);
        DicSoldierState.Add(SoldierState.Push, SoldierState.s_pStatePush);
        DicSoldierState.Add(SoldierState.Atk, SoldierState.s_pStateAtk);
        DicSoldierState.Add(SoldierState.Global, SoldierState.s_pStateGlobal);
    }
    #endregion

    #region 初始化

    /// <summary>
    /// Built in OnCreate; CurState, LastState, ChangeState and HandleMessage all go through it, so
    /// none of them may be used before OnCreate.
    /// </summary>
    private NStateMachine<EntitySoldier> _mPStateMachine;

    private SoldierSt _soldierCVo;

    //和别人打架的对象
    public EntitySoldier PreformTarget;

    public Vector3 WinPos;



    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        _soldierCVo = this["soldierConfig"].ObjectVal as SoldierSt;
        ActionRoleCVo = this["actionRoleConfig"].ObjectVal as ActionRoleSt;
        // Troop is set only when a parent exists; without one, GoRoot stays at the scene root and
        // Alive changes notify no one.
        if (ParentNotNull())
        {
            Troop = (EntityTroop)GetParent();
        }

        // Left is true when property "24" is 0, so a left-side soldier starts with InitFace false
        // and a right-side soldier with InitFace true, which SetDir passes to SetFlip.
        InitFace = !Left;
        _mBAlive = true;

        GoRoot = new GameObject();

        if (Troop != null)
        {
            GoRoot.transform.SetParent(Troop.Root.transform);
        }
        // Set after parenting, so bornpos is a world position whatever the troop root's transform
        // is.
        GoRoot.transform.position = (Vector3)this["bornpos"].ObjectVal;
        GoRoot.transform.localEulerAngles = Vector3.zero;
        GoRoot.transform.localScale = Vector3.one;
        // LoadModelDone may run after OnCreate returns, which is why PlayClip, SetDir and the
        // render helpers all check for a missing model or animation component.
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, ActionRoleCVo.path, null, LoadModelDone);

        // The bullet uses the index-0 flying and impact effects of the action role with a fixed
        // speed of 30.
        BulletConfig = new BulletConfigVo
        {
            modelEffectId = ActionRoleCVo.GetAtkFlyEff(0),
            arrivalEffectId = ActionRoleCVo.GetAtkBombEff(0),
            pos = ActionRoleCVo.GetAtkFlyEffPos(0),
            angle = ActionRoleCVo.GetAtkFlyEffAngle(0),
            speed = 30f,
        };

        //默认给予控制组件
        for (int i = 0; i < SoldierSteers.Count; i++)
        {
            // The steering components are added disabled and before the Vehicle, so they already
            // exist when Veh.InitSteers runs.
            SteerBase tmpComp = GoRoot.AddComponent(Type.GetType(SoldierSteers[i])) as SteerBase;
            tmpComp.enabled = false;
        }

        Veh = GoRoot.AddComponent<Vehicle>() as Vehicle;
        // ArmyType 1 or 3 gets resistance 2, and any other type gets 0.2; for example, ArmyType 2
        // has one tenth of the resistance of ArmyType 1.
        float resistance = ((ArmyType == 1 || ArmyType == 3) ? 2f : 0.2f);
        Veh.Init(0.5f, ActionRoleCVo.slgMoveSpeed, resistance, "Soldier");
        Veh.InitSteers();

        _mono = GoRoot.AddComponent<BattleEntityMono>();
        _mono.Init(this);



        // 初始化状态机
        _mPStateMachine = new NStateMachine<EntitySoldier>(this, DicSoldierState, SoldierState.Global);
        // The state machine must exist before this call and before RestDir, because both read it
        // or the animation component.
        ChangeState(SoldierState.Idle, false);

        //执行朝向
        RestDir();
    }
    private void LoadModelDone(GameObject render, int reqId)
    {
        _mPRender = render;
        // The life reference is taken before the destroy check, so the instance is counted even
        // when it is thrown away at once.
        ResFunc.AddLifeRef(_mPRender, ActionRoleCVo.path);
        // If the entity was destroyed, or its root is gone, before the load finished, the new
        // instance is destroyed and no setup runs.
        if (m_bDestroy || GoRoot == null)
        {
            UnityEngine.Object.Destroy(_mPRender);
            _mPRender = null;
            return;
        }
        _mPRender.transform.SetParent(GoRoot.transform);
        // The uniform scale comes from the action role config for this entity's time model.
        _mPRender.transform.localScale = Vector3.one * ActionRoleCVo.GetScale(ETimeModel);
        _mPRender.transform.localEulerAngles = Vector3.zero;
        _mPRender.transform.localPosition = Vector3.zero;
        SetRenderSortingOrder(0);

        InitAniModel();

        //设定朝向
        SetDir();


        //获取模型节点Shadow
        Transform proShadow = _mPRender.transform.Find("ProShadow");
        if (proShadow != null)
            _mPShadow = proShadow.gameObject;

        //设置阴影状态
        SetShadowEnable(true);

        //如果有准备好的动作先执行
        if (_mPAniComp != null && _mPAniComp.RoleAction == null && _loadDonePlay != null)
        {
            _loadDonePlay();
            _loadDonePlay = null;
        }
    }

    /// <summary>
    /// GetPos and GetRandomPos both give GoRoot's world position, because a soldier is a single
    /// unit.
    /// </summary>
    public override Vector3 GetPos()
    {
        return Pos;
    }

    public override Vector3 GetVelocity()
    {
        return Veh.V3Velocity;
    }

    public override Vector3 GetForward()
    {
        return Veh.Forward;
    }

    public override void TakeDmg(int dmg, Vector3 atkPos)
    {
    }

    // 获取所有存活的子节点的位置
    public override List<Vector3> GetAliveChildPos()
    {
        return null;
    }

    public override Vector3 GetRandomPos(Vector3 atkPos)
    {
        return Pos;
    }

    public override EntityUnit GetRandomUnit()
    {
        return this;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (m_bDestroy)
            return;

        //有的时候entity没被destroy但go为null
        if (GoRoot == null)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
            return;
        }

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntitySoldier.OnUpdate");
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntitySoldier.OnUpdate 1");
        // Both the base update and the vehicle step get deltaTime multiplied by TScale; the state
        // machine update takes no time argument.
        base.OnUpdate(deltaTime * TScale);
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntitySoldier.OnUpdate 3");
        // Forces are computed before the position update, and states run last, so each state sees
        // this frame's new position and velocity.
        Veh.CalculateForces();
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntitySoldier.OnUpdate 4");
        Veh.UpdatePos(deltaTime * TScale);
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntitySoldier.OnUpdate 5");
        _mPStateMachine.OnUpdate();
        UnityEngine.Profiling.Profiler.EndSample();
        UnityEngine.Profiling.Profiler.EndSample();
    }

    //body是传递进这个函数的数据，里面有消息类型，发送者，时间，接受者id和额外的信息
    public override bool HandleMessage(MessageBody body)
    {
        // The result is whatever the current or global state returns for the message.
        return _mPStateMachine.OnHandleMessage(body);
    }

    public override void Rest()
    {
        // Setting Alive also notifies the troop, so a reset soldier is counted as alive again.
        Alive = true;
        //重置状态机
        ChangeState(SoldierState.Idle, false);

        // Each child is destroyed through the factory first, and DelAllChild then clears the child
        // list.
        for (int i = 0; i < m_lisChild.Count; i++)
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
        DelAllChild();


        Veh.MaxSpeed = Veh.InitMaxSpeed;

        // RestPaperLocalAngle reads _mPRender, so Rest expects the model to be loaded.
        RestPaperLocalAngle();

        RestDir();
    }
    #endregion

    #region 属性


    /// <summary>
    /// A soldier has no hit points of its own: HP is 1 while alive and 0 otherwise.
    /// </summary>
    public override int HP => Alive ? 1 : 0;

    public override bool Dead => !Alive;

    public override int ObjId => 0;

    public override EmUnitType UnitType => EmUnitType.Soldier;

    /// <summary>
    /// True while less than slgShootGap has passed since ShootTime on the SlgBattle clock; with
    /// ShootTime 10 and a gap of 1.5, time 11 gives 1 &lt; 1.5 (in cooldown), and time 11.5 gives
    /// 1.5, which is not less (ready).
    /// </summary>
    public bool InShootCD => MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(TimeModel.SlgBattle) - ShootTime < ActionRoleCVo.slgShootGap;

    public bool InitFace { get; private set; }


    public bool Alive
    {
        get { return _mBAlive; }
        // The troop is notified on every assignment, even when the value does not change.
        set
        {
            _mBAlive = value;

            if (Troop != null)
                Troop.SoldierAliveChange(this, _mBAlive);
        }
    }

    public Vector3 Pos
    {
        get { return GoRoot.transform.position; }
        set
        {
            GoRoot.transform.position = value;
        }
    }

    public int CurState => _mPStateMachine.CurrentState;


    public int LastState => _mPStateMachine.PreviousState;


    public GameObject GoRoot { get; private set; }

    public EntityTroop Troop { get; private set; }

    //兵种类型
    public override int ArmyType => _soldierCVo.armyType;

    //x对应的阵型列数
    public int InTroopX => this["indexx"].IntVal;

    //y对应的阵型行数
    public int InTroopY => this["indexy"].IntVal;

    //编号
    public override int Index => this["index"].IntVal;

    public BulletConfigVo BulletConfig { get; private set; }

    public string ActionName => _mPAniComp.RoleAction;

    public string ClipName => _mPAniComp.PlayClipName;

    public override bool Left => this["24"].IntVal == 0;
    #endregion

    #region Method

    /// <summary>
    /// The model type chooses the animation target: an Animator child for D3Obj, an "ani" node for
    /// Frame and TpSheet, and a SkeletonAnimation child for Spine. Each gets the AnimationEnd
    /// callback on the SlgBattle clock plus a RenderHelp. If the target is missing, or the type has
    /// no case, _mPAniComp stays null, so clips keep deferring and SetDir does nothing.
    /// </summary>
    private void InitAniModel()
    {
        Vector3 angle = SlgDef.GetRenderAngle((SlgDef.ModelType)ActionRoleCVo.actionType);

        switch ((SlgDef.ModelType)ActionRoleCVo.actionType)
        {
            case SlgDef.ModelType.D3Obj:
                {
                    Animator animator = _mPRender.GetComponentInChildren<Animator>();
                    if (animator != null)
                    {
                        AnimationComp animationComp = animator.gameObject.AddComponent<AnimationComp>();
                        animationComp.Init(animator.gameObject, new Action<string, string>(this.AnimationEnd), TimeModel.SlgBattle);
                        _mPAniComp = animationComp;

                        var renderHelp = animator.gameObject.AddComponent<RenderHelp>();
                        renderHelp.Init(animator.transform.rotation);
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有Animation组件!!!", _mPRender.name);
                    }
                }
                break;
            case SlgDef.ModelType.Frame:
                {
                    Transform aniRoot = _mPRender.transform.Find("ani");
                    if (aniRoot != null)
                    {
                        aniRoot.transform.localEulerAngles = angle;

                        // Unlike the D3Obj and Spine branches, this one fetches an existing
                        // component from the prefab instead of adding one.
                        UvAnimationComp uvAnimationComp = aniRoot.gameObject.GetComponent<UvAnimationComp>();
                        uvAnimationComp.Init(aniRoot.gameObject, new Action<string, string>(this.AnimationEnd), TimeModel.SlgBattle);
                        _mPAniComp = uvAnimationComp;

                        var renderHelp = _mPRender.gameObject.AddComponent<RenderHelp>();
                        renderHelp.Init(Quaternion.identity);
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有ani节点！！！", _mPRender.name);
                    }
                }
                break;
            case SlgDef.ModelType.Spine:
                {
                    Spine.Unity.SkeletonAnimation spine = _mPRender.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                    if (spine != null)
                    {
                        spine.transform.localEulerAngles = angle;

                        SpineEAniComp spineEAniCom = spine.gameObject.AddComponent<SpineEAniComp>();
                        spineEAniCom.Init(spine.gameObject, GoRoot, Id, ActionRoleCVo, new Action<string, string>(this.AnimationEnd), TimeModel.SlgBattle);
                        _mPAniComp = spineEAniCom;

                        var renderHelp = spine.gameObject.AddComponent<RenderHelp>();
                        renderHelp.Init(spine.transform.rotation);
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有 skeleton animation组件！", _mPRender.name);
                    }
                }
                break;
            case (SlgDef.ModelType)BattleDef.Model_TpSheet:
                {
                    Transform aniRoot = _mPRender.transform.Find("ani");
                    if (aniRoot != null)
                    {
                        aniRoot.transform.localEulerAngles = angle;

                        TpSheetUvComp uvAnimationComp = aniRoot.gameObject.GetComponent<TpSheetUvComp>();
                        uvAnimationComp.Init(aniRoot.gameObject, new Action<string, string>(this.AnimationEnd), TimeModel.SlgBattle, _mPRender, Id, ActionRoleCVo);

                        int idle = ActionRoleCVo.idle;//加载一个默认的动作, 现在用的是idle
                        var aniRenderer = aniRoot.GetComponent<Renderer>();
                        // The idle material is registered only when the frame config holds the
                        // role's idle id and the ani renderer has a shared material.
                        if (Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(idle)
                            && aniRenderer != null && aniRenderer.sharedMaterial != null)
                        {
                            var tpMat = Singleton<ConfigManager>.Instance.DicActionFrame[idle];
                            uvAnimationComp.AddMaterial(tpMat.tpMaterialPath, aniRenderer.sharedMaterial);
                        }

                        _mPAniComp = uvAnimationComp;

                        var renderHelp = _mPRender.gameObject.AddComponent<RenderHelp>();
                        renderHelp.Init(Quaternion.identity);
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有ani节点！！！", _mPRender.name);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only Frame and Spine models are reset here: Frame rotates its "Paper" node, Spine rotates
    /// its skeleton, and every other model type is left as it is.
    /// </summary>
    private void RestPaperLocalAngle()
    {
        Vector3 angle = SlgDef.GetRenderAngle((SlgDef.ModelType)ActionRoleCVo.actionType);

        switch ((SlgDef.ModelType)ActionRoleCVo.actionType)
        {
            case SlgDef.ModelType.D3Obj:
                break;
            case SlgDef.ModelType.Frame:
                {
                    Transform paperRoot = _mPRender.transform.Find("Paper");
                    if (paperRoot != null)
                    {
                        paperRoot.transform.localEulerAngles = angle;
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有Paper节点！！！", _mPRender.name);
                    }
                }
                break;
            case SlgDef.ModelType.Spine:
                {
                    Spine.Unity.SkeletonAnimation spine = _mPRender.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                    if (spine != null)
                        spine.transform.localEulerAngles = angle;
                    else
                    {
                        Debugger.LogFormat("{0} 下没有 skeleton animation组件！", _mPRender.name);
                    }
                }
                break;
        }
    }

    public void RestDir()
    {
        InitFace = !Left;
        SetDir();
    }


    public void SetDir()
    {
        if (_mPAniComp != null)
        {
            _mPAniComp.SetFlip(InitFace);
        }
    }

    public void SetDir(bool dir)
    {
        InitFace = dir;
        SetDir();
    }

    /// <summary>
    /// Acts only in the MovePoint state and only when the x velocity is not zero; a negative x
    /// velocity sets InitFace true, and the flip is applied only when the facing actually changes.
    /// </summary>
    private void AutoDirBySpeed()
    {
        if (CurState == SoldierState.MovePoint)
        {
            if (Veh.V3Velocity.x != 0)
            {
                if (InitFace != (Veh.V3Velocity.x < 0))
                {
                    InitFace = (Veh.V3Velocity.x < 0);
                    SetDir();
                }
            }
        }
    }

    /// <summary>
    /// The action name becomes the message type, sent from this soldier to itself, so states can
    /// react to the end of their own animation.
    /// </summary>
    private void AnimationEnd(string actionName, string clipName)
    {
        if (!m_bDestroy)
            Singleton<EntityMessageDispatcher>.Instance.SendMessage(actionName, Id, Id);
    }

    /// <summary>
    /// The clip config key is actionName followed by actionIndex; for example, "atk" with index "2"
    /// looks up "atk2", and the default empty index looks up "atk" itself.
    /// </summary>
    public void PlayClip(string actionName, bool isLoop, string actionIndex = "", float delay = 0)
    {
        if (_mPAniComp != null)
        {
            _mPAniComp.Play(actionName, ActionRoleCVo[actionName+actionIndex], isLoop, delay);
        }
        else
        {
            // The closure captures the arguments and runs from LoadModelDone once an animation
            // component exists.
            _loadDonePlay = new Action(() => { _mPAniComp.Play(actionName, ActionRoleCVo[actionName+actionIndex], isLoop, delay); });
        }
    }

    public void ChangeState(int state, bool returnSame = false, params System.Object[] args)
    {
        _mPStateMachine.ChangeState(state, returnSame, args);
    }

    //设置模型渲染图层
    public void SetRenderSortingOrder(int order)
    {
        if (_mPRender == null)
        {
            return;
        }

        // Passing true includes inactive child renderers, so hidden parts also get the new order.
        Renderer[] renders = _mPRender.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renders.Length; ++i)
        {
            renders[i].sortingOrder = order;
        }
    }

    /// <summary>
    /// 设置模型显示状态 SetActive
    /// </summary>
    /// <param name="state"></param>
    public void SetRenderEnable(bool state)
    {
        if (_mPRender == null)
        {
            return;
        }

        _mPRender.SetActive(state);
    }

    //闪下白
    public void FlashWhite()
    {
        if (_mPRender != null)
        {
            RenderPropColorTween[] arrColorTwenn = _mPRender.GetComponentsInChildren<RenderPropColorTween>();
            for (int i = 0; i < arrColorTwenn.Length; ++i)
            {
                if (arrColorTwenn[i].TweenName == "hurt")
                {
                    arrColorTwenn[i].DoColor();
                }
            }
        }
    }

    //迎接英雄的位置
    public Vector3 GetWinPos()
    {
        Vector3 winPos = (Vector3)this["bornpos"].ObjectVal;
        winPos += SlgDef.GetWinPos(Left, MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall);

        return winPos;
    }

    #endregion

    #region override
    /// <summary>
    /// The base teardown runs first, then GoRoot is destroyed with Unity's Destroy, and then each
    /// child entity is destroyed through the factory.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        UnityEngine.Object.Destroy(GoRoot);

        for (int i = 0; i < m_lisChild.Count; i++)
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
    }

    private BattleEntityMono _mono;

    public void SetShadowEnable(bool enabled)
    {
        if (_mPShadow != null)
        {
            _mPShadow.SetActive(enabled);
        }
    }

    /// <summary>
    /// Tweens the "Paper" node over duration seconds with RotateMode.LocalAxisAdd, in which DOTween
    /// treats the given vector as an amount to add to the current local rotation; without a "Paper"
    /// node nothing happens, and _mPRender must already be loaded.
    /// </summary>
    public void RotationPaper(float endAngleZ, float duration)
    {
        Transform paperRoot = _mPRender.transform.Find("Paper");
        if (paperRoot != null)
        {
            Vector3 endAngle = paperRoot.transform.localEulerAngles;
            endAngle.z = endAngleZ;
            paperRoot.DOLocalRotate(endAngle, duration, RotateMode.LocalAxisAdd);
        }
    }

    /// <summary>
    /// Plays the attack sound named in the soldier config on this entity's time model.
    /// </summary>
    public void PlayPushSound()
    {
        BattleDef.PlaySoundByString(_soldierCVo.corpsBattleSEConfigAttack, ETimeModel);
    }
    #endregion
}
