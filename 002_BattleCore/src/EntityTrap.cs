/*
 * Represents a fixed trap in the battle. OnCreate reads its born position, index, facing and
 * action-role config from entity attributes, builds an empty root object at the born position,
 * starts a prefab load and puts a state machine into Idle. When the prefab arrives, LoadModelDone
 * parents it under the root, picks an animation component by the config's action type and replays
 * any clip that was requested before loading finished. Each update passes scaled time to the base
 * unit and then ticks the state machine, and finished clips are reported as messages carrying this
 * entity's Id. The trap never dies and ignores damage.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// 陷阱单位。
/// </summary>
public class EntityTrap : EntityUnit
{
    /// <summary>
    /// Loaded prefab instance; it stays null until LoadModelDone succeeds, so SetRenderEnable does
    /// nothing before then.
    /// </summary>
    private GameObject _mPRender;
    /// <summary>
    /// Set only by InitAniModel; while it is null, PlayClip stores the request in _loadDonePlay
    /// instead of playing it.
    /// </summary>
    private IAnimationComp _mPAniComp;
    private NStateMachine<EntityTrap> m_pStateMachine;
    /// <summary>
    /// Holds at most one deferred play request; a later PlayClip made before loading finishes
    /// replaces an earlier one.
    /// </summary>
    private Action _loadDonePlay;
    private Vector3   _mV3BornPos;
    private int       _mIIndex;
    /// <summary>
    /// True when attribute "24" equals 1; Left reports the opposite value, while SetDir uses this
    /// raw value.
    /// </summary>
    private bool      _mBDirLeft;
    public EntityUnit AtkEntity;

    public float LastCheckT = 0f;
    public float ShootTime = 0;
    public BulletConfigVo BulletConfig { get; private set; }
    public GameObject     GoRoot       { get; private set; }
    public ActionRoleSt   ActionRoleCVo { get; private set; }
    
    public bool           FirstDmg = false;  //  陷阱只会造成一次伤害

    /// <summary>
    /// Shared by every trap: maps state ids to the state objects handed to each trap's state
    /// machine.
    /// </summary>
    private static readonly Dictionary<int, NState<EntityTrap>> DicTrapState = new Dictionary<int, NState<EntityTrap>>()
    {
        { TrapState.Global, TrapState.s_pStateGlobal },
        { TrapState.Atk, TrapState.s_pStateAtk },
        { TrapState.Idle, TrapState.s_pStateIdle }
    };
    
    #region 属性
    /// <summary>
    /// HP is always 1 and Dead is always false, so GetAliveChildPos always returns the trap's
    /// position.
    /// </summary>
    public override int HP
    {
        get
        {
            return 1;
        }
    }

    public override bool Dead
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Inverted from _mBDirLeft: attribute "24" equal to 1 gives Left false.
    /// </summary>
    public override bool Left { get => !_mBDirLeft; }
    
    public override int ArmyType { get => this["21"].IntVal; }

    public override int Index { get => _mIIndex; }

    public override int ObjId { get => this["0"].IntVal; }
    
    public override EmUnitType UnitType
    {
        get
        {
            return EmUnitType.Trap;
        }
    }
    
    public float ShootRange
    {
        get => ActionRoleCVo.slgShootRange;
    }

    /// <summary>
    /// Compares elapsed time in this unit's time model with the config gap; with ShootTime 10 and
    /// slgShootGap 2, a time of 11.5 gives true and a time of 12 gives false.
    /// </summary>
    public bool InShootCD => MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(ETimeModel) - ShootTime < ActionRoleCVo.slgShootGap;  //  true表示增在射击的冲水中

    /// <summary>
    /// Both read the animation component directly, so they throw a NullReferenceException if read
    /// before the model has been set up.
    /// </summary>
    public string ActionName => _mPAniComp.RoleAction;
    
    public string ClipName => _mPAniComp.PlayClipName;
    #endregion

    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        //  一些基础属性初始化
        this._mV3BornPos = (Vector3)this["bornpos"].ObjectVal;
        this._mIIndex    = this["index"].IntVal;
        //  ActionRole表练的数据
        ActionRoleCVo = this["actionRoleConfig"].ObjectVal as ActionRoleSt;
        _mBDirLeft = this["24"].IntVal == 1;
        {
            // The root is created at once, so GetPos and GetForward work before the prefab has
            // loaded.
            GoRoot = new GameObject();
            GoRoot.transform.position = _mV3BornPos;
            GoRoot.transform.localEulerAngles = Vector3.zero;
            GoRoot.transform.localScale = Vector3.one;
        }
        FirstDmg = false;
        {
            // The result arrives in LoadModelDone, which may run after OnCreate returns, so the
            // rest of OnCreate cannot assume _mPRender is set.
            ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, ActionRoleCVo.path, null, LoadModelDone);
        }
        // Bullet visuals use entry 0 of each attack-effect list in the config, and the speed is
        // fixed at 30.
        BulletConfig = new BulletConfigVo()
        {
            modelEffectId = ActionRoleCVo.GetAtkFlyEff(0),
            arrivalEffectId = ActionRoleCVo.GetAtkBombEff(0),
            pos = ActionRoleCVo.GetAtkFlyEffPos(0),
            angle = ActionRoleCVo.GetAtkFlyEffAngle(0),
            speed = 30
        };
        // The machine starts in the Global state and is then switched to Idle. It must exist
        // before ChangeState or HandleMessage is used.
        m_pStateMachine = new NStateMachine<EntityTrap>(this, DicTrapState, TrapState.Global);
        ChangeState(TrapState.Idle, false);
    }
   
    /// <summary>
    /// Callback for the prefab load. A null result leaves the trap without a model, so any deferred
    /// play request is never run.
    /// </summary>
    private void LoadModelDone(GameObject obj, int reqId)
    {
        if (obj == null)
        {
            return;
        }
        _mPRender = obj;
        // AddLifeRef is called before the destroyed check, so it runs for every loaded instance,
        // including one that is destroyed straight away.
        ResFunc.AddLifeRef(_mPRender, ActionRoleCVo.path);
        // If the trap was destroyed, or its root removed, while the load was pending, the instance
        // is destroyed instead of being attached.
        if (m_bDestroy || GoRoot == null)
        {
            UnityEngine.Object.Destroy(_mPRender);
            _mPRender = null;
            return;
        }

        _mPRender.transform.SetParent(GoRoot.transform);
        // Scale comes from the config for this unit's time model. Position and rotation are zeroed
        // so the model sits exactly on the root.
        _mPRender.transform.localScale = Vector3.one * ActionRoleCVo.GetScale(ETimeModel);
        _mPRender.transform.localEulerAngles = Vector3.zero;
        _mPRender.transform.localPosition = Vector3.zero;
        
        // InitAniModel must run before SetDir, because Spine and frame models are flipped through
        // _mPAniComp.
        InitAniModel();
        SetDir();
        
        // The deferred play runs only when the new component has no action yet (RoleAction is
        // null). It is cleared afterwards so it runs once.
        if (_mPAniComp != null && _mPAniComp.RoleAction == null && _loadDonePlay != null)
        {
            _loadDonePlay();
            _loadDonePlay = null;
        }
    }
    
    /// <summary>
    /// Does nothing after destruction. A missing root makes the trap ask the factory to destroy it
    /// instead of updating.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (m_bDestroy)
        {
            return;
        }

        if (GoRoot == null)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
            return;
        }
        
        Profiler.BeginSample("[Debug]EntityTrap.OnUpdate");
        
        // The base update gets time scaled by TScale, and it runs before the state machine tick.
        base.OnUpdate(deltaTime * TScale);

        m_pStateMachine.OnUpdate();
        
        Profiler.EndSample();
    }

    /// <summary>
    /// All messages, including those sent by AnimationEnd, go to the state machine.
    /// </summary>
    public override bool HandleMessage(MessageBody body)
    {
        return m_pStateMachine.OnHandleMessage(body);
    }
    
    public override void OnDestroy()
    {
        // Destroying the root also removes the attached model in Unity. Each child entity is then
        // destroyed through the factory.
        base.OnDestroy();
        UnityEngine.Object.Destroy(GoRoot);

        for (int i = 0; i < m_lisChild.Count; i++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
        }
    }
    
    /// <summary>
    /// Chooses how to drive animation from ActionRoleCVo.actionType. A 3D model gets an
    /// AnimationComp added on its first child Animator, and a Spine model gets a SpineEAniComp
    /// added on its first SkeletonAnimation. Frame and TpSheet models use a component that is
    /// already on the "ani" child. Each branch registers AnimationEnd as the end callback and adds
    /// a RenderHelp. Any other action type, or a missing part, leaves _mPAniComp null.
    /// </summary>
    private void InitAniModel()
    {
        // Only the frame, Spine and TpSheet branches apply this angle; the 3D branch keeps the
        // model's loaded rotation.
        Vector3 renderAngle = SlgDef.GetRenderAngle((SlgDef.ModelType)ActionRoleCVo.actionType);
        switch (ActionRoleCVo.actionType)
        {
            case BattleDef.Model_Type_3D:
            {
                Animator component = _mPRender.GetComponentInChildren<Animator>();
                if (component != null)
                {
                    AnimationComp comp = component.gameObject.AddComponent<AnimationComp>();
                    comp.Init(component.gameObject, AnimationEnd, TimeModel.SlgBattle);
                    // 模型方向
                    this._mPAniComp = comp;
                    RenderHelp renderHelp = component.gameObject.AddComponent<RenderHelp>();
                    // The 3D and Spine helpers get the model's current rotation, while the frame
                    // and TpSheet helpers get identity.
                    renderHelp.Init(component.transform.rotation);
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有Animation组件!!!", _mPRender.name);
                }
                break;
            }
            case BattleDef.Model_Frame:
            {
                Transform childDomain = _mPRender.transform.Find("ani");
                if (childDomain != null)
                {
                    childDomain.transform.localEulerAngles = renderAngle;
                    var comp = childDomain.gameObject.GetComponent<UvAnimationComp>();
                    comp.Init(childDomain.gameObject, AnimationEnd, TimeModel.SlgBattle);
                    // 模型方向
                    this._mPAniComp = comp;
                    RenderHelp renderHelp = _mPRender.gameObject.AddComponent<RenderHelp>();
                    renderHelp.Init(Quaternion.identity);
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有ani节点！！！", _mPRender.name);
                }

                break;
            }
            case BattleDef.Model_Type_Spine:
            {
                SkeletonAnimation skAni = _mPRender.GetComponentInChildren<SkeletonAnimation>();
                if (skAni != null)
                {
                    skAni.transform.localEulerAngles = renderAngle;
                    SpineEAniComp cp = skAni.gameObject.AddComponent<SpineEAniComp>();
                    cp.Init(skAni.gameObject, GoRoot, Id, ActionRoleCVo, AnimationEnd, TimeModel.SlgBattle);
                    // 模型方向
                    this._mPAniComp = cp;
                    RenderHelp renderHelp = skAni.gameObject.AddComponent<RenderHelp>();
                    renderHelp.Init(skAni.transform.rotation);
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有 skeleton animation组件！", _mPRender.name);
                }
                break;
            }
            case BattleDef.Model_TpSheet:
            {
                Transform childDomain = _mPRender.transform.Find("ani");
                if (childDomain != null)
                {
                    childDomain.transform.localEulerAngles = renderAngle;
                    var comp = childDomain.gameObject.GetComponent<TpSheetUvComp>();
                    comp.Init(childDomain.gameObject, AnimationEnd, TimeModel.SlgBattle);
                    
                    // 初始化材质标量
                    int actionFrameIndex = ActionRoleCVo.idle;
                    Renderer render = childDomain.GetComponent<Renderer>();
                    // The material path comes from the frame entry of the idle action. The
                    // material is registered only when that entry exists and the renderer has a
                    // shared material.
                    if (Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(actionFrameIndex)
                        && render != null && render.sharedMaterial != null)
                    {
                        ActionFrameSt configVo = Singleton<ConfigManager>.Instance.DicActionFrame[actionFrameIndex];
                        comp.AddMaterial(configVo.tpMaterialPath, render.sharedMaterial);
                    }
                    
                    // 模型方向
                    this._mPAniComp = comp;
                    RenderHelp renderHelp = _mPRender.gameObject.AddComponent<RenderHelp>();
                    renderHelp.Init(Quaternion.identity);
                }
                else
                {
                    Debugger.LogFormat("{0} 下没有ani节点！！！", _mPRender.name);
                }

                break;
            }
        }
    }
    
    /// <summary>
    /// End-of-clip callback. It is ignored after destruction; otherwise it sends a message named
    /// after the finished action, passing this entity's Id for both id arguments.
    /// </summary>
    private void AnimationEnd(string actionName, string clipName)
    {
        if (m_bDestroy)
        {
            // 已经销毁
            return;
        }
        Singleton<EntityMessageDispatcher>.Instance.SendMessage(actionName, Id, Id);
    }
    
    /// <summary>
    /// A 3D model turns the root towards the direction given by SlgDef, and Spine and frame models
    /// flip through the animation component. TpSheet models are not changed here.
    /// </summary>
    public void SetDir()
    {
        if (ActionRoleCVo.actionType == BattleDef.Model_Type_3D)
        {
            GoRoot.transform.forward = SlgDef.GetDirByBLeft(_mBDirLeft);
        }
        else if (ActionRoleCVo.actionType == BattleDef.Model_Type_Spine)
        {
            if (this._mPAniComp != null)
            {
                this._mPAniComp.SetFlip(_mBDirLeft);
            }
        }
        else if (ActionRoleCVo.actionType == BattleDef.Model_Frame)
        {
            if (this._mPAniComp != null)
            {
                this._mPAniComp.SetFlip(_mBDirLeft);
            }
        }
    }
    
    /// <summary>
    /// returnSame and args are passed straight to the state machine.
    /// </summary>
    public void ChangeState(int state, bool returnSame = false, params object[] args)
    {
        m_pStateMachine.ChangeState(state, returnSame, args);
    }

    /// <summary>
    /// The clip is looked up in the config under actionName followed by actionIndex; for example
    /// "atk" and "1" give the key "atk1".
    /// </summary>
    public void PlayClip(string actionName, bool isLoop, string actionIndex = "", float delay = 0)
    {
        if (_mPAniComp != null)
        {
            _mPAniComp.Play(actionName, ActionRoleCVo[actionName+actionIndex], isLoop, delay);
        }
        else
        {
            // Before the model has been set up, the request is stored and run later from
            // LoadModelDone.
            _loadDonePlay = () =>
            {
                _mPAniComp.Play(actionName, ActionRoleCVo[actionName+actionIndex], isLoop, delay);
            };
        }
    }

    public void SetRenderEnable(bool state)
    {
        if (_mPRender != null)
        {
            _mPRender.SetActive(state);
        }
    }

    /// <summary>
    /// GetPos and GetForward read the root, which OnCreate creates and OnDestroy destroys.
    /// </summary>
    public override Vector3 GetPos()
    {
        return GoRoot.transform.position;
    }

    public override Vector3 GetVelocity()
    {
        return Vector3.zero;
    }

    public override Vector3 GetForward()
    {
        return GoRoot.transform.forward;
    }

    /// <summary>
    /// Damage is ignored, since HP is fixed.
    /// </summary>
    public override void TakeDmg(int dmg, Vector3 atkPos)
    {
    }

    public override List<Vector3> GetAliveChildPos()
    {
        List<Vector3> pos = new List<Vector3>();
        if (!Dead)
        {
            pos.Add(GetPos());
        }

        return pos;
    }

    /// <summary>
    /// GetRandomPos and GetRandomUnit ignore the attack position and return the trap's own position
    /// or the trap itself.
    /// </summary>
    public override Vector3 GetRandomPos(Vector3 atkPos)
    {
        return GetPos();
    }

    public override EntityUnit GetRandomUnit()
    {
        return this;
    }

    /// <summary>
    /// Resets the trap for reuse: it clears FirstDmg, shows the model and returns to Idle. It then
    /// destroys every child through the factory before DelAllChild empties the child list.
    /// </summary>
    public override void Rest()
    {
        FirstDmg = false;
        SetRenderEnable(true);
        ChangeState(TrapState.Idle, false);
        
        // 重置子子孙孙
        for (var i = 0; i < m_lisChild.Count; i++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
        }
        DelAllChild();
    }

    /// <summary>
    /// Acts only for the rock-stone army type, and only on children whose exact type is
    /// EntityRockStone; the type comparison skips subclasses.
    /// </summary>
    public void StopRock()
    {
        if (ArmyType == SlgDef.ArmyType_RockStoneMan)
        {
            // 已经开始运动的 停止
            for (int i = 0; i < GetChildCount(); i++)
            {
                if (m_lisChild[i].GetType() == typeof(EntityRockStone))
                {
                    EntityRockStone rockStone = m_lisChild[i] as EntityRockStone;
                    rockStone.StopMove();
                }
            }
        }
    }
}
