/*
 * Builds and drives one battle unit. OnCreate takes the spawn callback and position from its
 * arguments and creates an empty root object. It then attaches a move component and a state
 * machine that starts in 1000 and switches to 1001, and requests the model prefab. When the prefab
 * arrives, LoadModelDone parents it under the root and picks an animation driver from the config's
 * actionType. It then runs the clip play queued during loading, applies the default color and
 * calls the spawn callback. Each frame OnUpdate advances the state machine and movement at the
 * entity's time scale, refreshes facing and, in Hero mode, the sort order.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 战斗单位基类
/// </summary>
public class EntityActor : BattleEntity
{
    /// <summary>
    /// Loaded model instance. It is null until LoadModelDone attaches it, so GoRender falls back to
    /// GoRoot until then.
    /// </summary>
    private GameObject _mPRender;
    /// <summary>
    /// Node that InitAniModel picks as the animated part: the Animation object, the Paper node or
    /// the skeleton node. While it is null, GoFoot returns GoRoot and UpdateSortOrder does nothing.
    /// </summary>
    private GameObject _mPRenderFoot;

    
    /// <summary>
    /// 动画组件
    /// </summary>
    private IAnimationComp _mPAniComp;

    /// <summary>
    /// 英雄配置
    /// </summary>
    private ActionRoleSt _m_PARoleCVo;


    /// <summary>
    /// One-shot callback set by the int-id PlayClip overload, even when the play is deferred.
    /// AnimationEnd runs it and then clears it, and each new call replaces the previous one.
    /// </summary>
    private Action _animationDone;

    //model资源初始化后调用
    private Action _loadDonePlay;

    //model资源初始化后调用
    private Action _loadDoneDo;

    //状态机
    private NStateMachine<EntityActor> _mPStateMachine;

    /// <summary>
    /// 移动组件
    /// </summary>
    private MoveComp _mPMoveComp;

    /// <summary>
    /// 出生点
    /// </summary>
    private Vector3 _mV3BornPos;

    /// <summary>
    /// 排序号
    /// </summary>
    private int _mIOrder;

    /// <summary>
    /// 排序层
    /// </summary>
    private string _mStrOrderLayer;

    /// <summary>
    /// 排序layer
    /// </summary>
    private string _mStrSortLayerName = "Default"; // 默认的排序层

    /// <summary>
    /// Per-instance property block applied to _render, so the _Color override does not touch the
    /// shared material.
    /// </summary>
    private MaterialPropertyBlock _mpb;
    private Renderer              _render;

    /// <summary>
    /// Read from the shared material once the model loads. While it is false, SetMatColorProperty
    /// writes nothing.
    /// </summary>
    private bool _bhaveColorName = false;
    private const string CStrColorName = "_Color";

    /// <summary>
    /// Static table shared by every actor that maps integer state ids to the ActorState state
    /// objects. For example, 1001 is s_pStateIdle, and 1006 is s_pStateDiie, the state
    /// UpdateSortOrder skips.
    /// </summary>
    private readonly static Dictionary<int, NState<EntityActor>> DicActorState = new Dictionary<int, NState<EntityActor>>()
                                                                          {
                                                                              { 1000, ActorState.s_pStateGlobal },
                                                                              { 1001, ActorState.s_pStateIdle },
                                                                              { 1002, ActorState.s_pStateRun },
                                                                              { 1003, ActorState.s_pStateAtk },
                                                                              { 1004, ActorState.s_pStateSkill },
                                                                              { 1005, ActorState.s_pStateWin },
                                                                              { 1007, ActorState.s_pStateGoNext },
                                                                              { 1006, ActorState.s_pStateDiie },
                                                                              { 1008, ActorState.s_pStateOutOfCtrl },
                                                                              { 1010, ActorState.s_pStateEnterScene },
                                                                              { 1009, ActorState.s_pStateInHouse }
                                                                          };

    private bool _upOrderLayer    = false;
    private bool _autoDirBySpeed = true;
    /// <summary>
    /// Before the model loads, setting this only stores the flag. LoadModelDone assigns it again so
    /// the new animation component receives it and the sort order is refreshed.
    /// </summary>
    public  bool UpOrderLayer
    {
        get
        {
            return _upOrderLayer;
        }
        set
        {
            _upOrderLayer = value;
            if (_mPAniComp != null)
            {
                _mPAniComp.UpOrderLayer = value;
                UpdateSortOrder();
            }
        }
    }

    /// <summary>
    /// Turning it on applies the current move direction at once instead of waiting for the next
    /// OnUpdate.
    /// </summary>
    public bool AutoDirBySpeed
    {
        get
        {
            return _autoDirBySpeed;
        }
        set
        {
            _autoDirBySpeed = value;
            if (_autoDirBySpeed)
            {
                UpdateDir();
            }
        }
    }

    public GameObject GoRoot { get; private set; }
    public GameObject GoRender 
    { 
        get
        {
            return _mPRender == null ? GoRoot : _mPRender;
        }    
    }

    public GameObject GoFoot
    {
        get { return _mPRenderFoot == null ? GoRoot : _mPRenderFoot; }
    }
    public GameObject GoShadow { get;private set; }
    public int CurState
    {
        get
        {
            return _mPStateMachine.CurrentState;
        }
    }

    public int PreState
    {
        get
        {
            return _mPStateMachine.PreviousState;
        }
    }
    /// <summary>
    /// Unit vector for the facing: Vector3.left when DirLeft is set, otherwise Vector3.right.
    /// </summary>
    public Vector3 HorDir => DirLeft ? Vector3.left : Vector3.right;

    public bool DirLeft { get; set; }

    /// <summary>
    /// Reads through _mPAniComp, so this needs the model to be loaded.
    /// </summary>
    public string RoleAction
    {
        get
        {
            return _mPAniComp.RoleAction;
        }
    }
    #region BattleUnit-Abs

    /// <summary>
    /// Expects args[0] as the load-done callback and args[1] as the spawn position; the role config
    /// is read from the "actionRoleConfig" entry. RestDir runs before the model exists, so only
    /// actionType 2 turns the root at this point. Types 1 and 3 get their flip from SetDir in
    /// LoadModelDone.
    /// </summary>
    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        _loadDoneDo = (Action)args[0];
        _mV3BornPos = (Vector3)args[1];
        _m_PARoleCVo = (ActionRoleSt)this["actionRoleConfig"].ObjectVal;
        GoRoot = new GameObject();
        GoRoot.transform.position = _mV3BornPos;
        GoRoot.transform.localEulerAngles = Vector3.zero;
        BattleEntityMono entityMono = GoRoot.AddComponent<BattleEntityMono>();
        entityMono.Init(this);

        _mPMoveComp = new MoveComp(GoRoot.transform, this);

        _mPStateMachine = new NStateMachine<EntityActor>(this, DicActorState, 1000);
        ChangeState(1001, false);

        //未加载出模型前不会显示对象，不是强制重置，初始化时绘制一次方向(这是方向枚举的设置逻辑)
        RestDir();

        //加载资源
        LoadModel();
    }

    /// <summary>
    /// Removes the entity's effects and destroys each child entity through the factory by id.
    /// Destroying the root last also removes the loaded model, which Unity destroys along with its
    /// parent.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<SpEffectMgr>.Instance.DelEntityEffect(Id, true);
        for (int index = 0; index < m_lisChild.Count; index++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[index].Id);
        }

        UnityEngine.Object.Destroy(GoRoot);
    }

    /// <summary>
    /// Every message is routed to the state machine. The result reports whether it handled the
    /// message.
    /// </summary>
    public override bool HandleMessage(MessageBody body)
    {
        bool bExe = _mPStateMachine.OnHandleMessage(body);
        return bExe;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (m_bDestroy)
        {
            return;
        }

        // If the root object was destroyed from outside, the actor asks the factory to remove
        // itself instead of updating.
        if (GoRoot == null)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
            return;
        }

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]EntityActor.OnUpdate");
        // Base logic and movement receive deltaTime scaled by TScale; for example, 0.02 with
        // TScale 2 gives 0.04. The state machine update takes no delta.
        base.OnUpdate(deltaTime * TScale);
        _mPStateMachine.OnUpdate();
        _mPMoveComp.OnUpdate(deltaTime * TScale);
        if(_autoDirBySpeed)
        {
            UpdateDir();
        }
        // Sort order follows the world position every frame only in Hero mode. UpdateSortOrder
        // itself also accepts HeroGhost when it is called directly.
        if(this.ETimeModel==TimeModel.Hero)
        {
            UpdateSortOrder();
        }
        UnityEngine.Profiling.Profiler.EndSample();
    }

    #endregion
    #region Private
    /// <summary>
    /// 加载英雄model文件
    /// </summary>
    protected virtual void LoadModel()
    {
        // Requests the prefab at the config path and delivers the instance to LoadModelDone.
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, _m_PARoleCVo.path, null, LoadModelDone, true);
    }

    /// <summary>
    /// 加载完成
    /// </summary>
    protected virtual void LoadModelDone(GameObject go, int reqId)
    {
        // With a null result, the queued play, default color and spawn callback are never run.
        if (go == null)
        {
            return;
        }
        // The entity was destroyed while loading, so the instance is discarded instead of being
        // parented to a root that is gone.
        if(DestroyFlag)
        {
            Debug.LogFormat("容器已经删除了 放弃模型:{0}!!!!!!!!!!!!!!!!!!!!!",go.name);
            GameObject.Destroy(go);
            return;
        }
        _mPRender = go;
        ResFunc.AddLifeRef(_mPRender, _m_PARoleCVo.path);
        _mPRender.transform.SetParent(GoRoot.transform);

        //缩放
        _mPRender.transform.localScale = Vector3.one * _m_PARoleCVo.GetScale(ETimeModel);
        _mPRender.transform.localEulerAngles = Vector3.zero;
        _mPRender.transform.localPosition = Vector3.zero;

        ExtendClass.SetChildLayer(GoRoot.transform, GoRoot.layer);
        InitAniModel();
        //设置朝向
        SetDir(DirLeft);
        // Color changes target only the first Renderer found under the model.
        _render = _mPRender.GetComponentInChildren<Renderer>();
        _mpb = new MaterialPropertyBlock();
        _render.SetPropertyBlock(_mpb);
        _bhaveColorName = _render.sharedMaterial.HasProperty(CStrColorName);
        
        // Reassigning the property pushes the stored flag into the animation component that now
        // exists and refreshes the sort order.
        UpOrderLayer = _upOrderLayer;
        // Order matters here. The queued clip can play only after InitAniModel has set _mPAniComp,
        // and the spawn callback runs last, once the model, facing and color are in place.
        if (_loadDonePlay != null)
        {
            _loadDonePlay();
            _loadDonePlay = null;
        }
        
        SetMatDefColor();
        
        if (_loadDoneDo != null)
        {
            _loadDoneDo();
            _loadDoneDo = null;
        }
    }

    /// <summary>
    /// Tilts the optional ProShadow child on x (52 degrees in Hero mode, 90 otherwise) and then
    /// chooses the animation driver by actionType. Type 2 adds AnimationComp next to the Animation
    /// component. Type 3 uses the UvAnimationComp already on the Paper node. Type 1 adds
    /// SpineEAniComp to the skeleton node.
    /// </summary>
    private void InitAniModel()
    {
        /////------阴影
        Transform transShadow = _mPRender.transform.Find("ProShadow");
        if (transShadow != null)
        {
            GoShadow = transShadow.gameObject;
            transShadow.eulerAngles = new Vector3(this.ETimeModel == TimeModel.Hero ? 52f : 90f,0,0);
        }
        ShadowEnable(true);

        /////------动画类型
        Vector3 effAdjustDir  = Vector3.zero;
        switch (_m_PARoleCVo.actionType)
        {
            case 2:
                {
                    Animation anime = _mPRender.GetComponentInChildren<Animation>();
                    if (anime != null)
                    {
                        AnimationComp animeMono = anime.gameObject.AddComponent<AnimationComp>();
                        animeMono.Init(anime.gameObject, this.AnimationEnd,this.ETimeModel);
                        _mPAniComp = animeMono;
                        _mPRenderFoot = animeMono.gameObject;
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有Animation组件!!!", _mPRender.name);
                    }
                }
                break;
            case 3:
                {
                    /////------方片人的背片节点(上级节点可能是骨骼动画)
                    Transform nodeTransform = _mPRender.transform.Find("Paper");
                    if (nodeTransform != null)
                    {
                        nodeTransform.transform.localEulerAngles = effAdjustDir;
                        // The Paper node must already carry a UvAnimationComp, because it is
                        // fetched here, not added.
                        UvAnimationComp uvAni = nodeTransform.gameObject.GetComponent<UvAnimationComp>();
                        uvAni.Init(nodeTransform.gameObject, this.AnimationEnd, this.ETimeModel);
                        _mPAniComp = uvAni;
                        RenderHelp renderHelp = nodeTransform.gameObject.AddComponent<RenderHelp>();
                        renderHelp.Init(nodeTransform.transform.rotation);
                        _mPRenderFoot = nodeTransform.gameObject;
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有Paper节点！！！", _mPRender.name);
                    }
                }
                break;
            case 1:
                {
                    Transform skeletonTransform = _mPRender.transform.Find("skeleton");
                    if (skeletonTransform != null)
                    {
                        // The cast to Vector2 drops the deviation's z. For example, a deviation of
                        // (0.2, 0.5, 1) places the skeleton at (0.2, 0.5, 0), and other time
                        // models use the origin.
                        skeletonTransform.localPosition = (ETimeModel == TimeModel.Hero || ETimeModel == TimeModel.InHome || ETimeModel == TimeModel.HeroGhost) ? (Vector2)_m_PARoleCVo.deviation : Vector2.zero;
                    }
                    if(GoShadow != null)
                    {
                        GoShadow.transform.localPosition = (ETimeModel == TimeModel.Hero || ETimeModel == TimeModel.InHome || ETimeModel== TimeModel.HeroGhost) ? (Vector2)_m_PARoleCVo.deviation : Vector2.zero;
                    }
                    RenderHelp renderHelp = _mPRender.gameObject.AddComponent<RenderHelp>();
                    renderHelp.Init(_mPRender.transform.rotation);
                    // Without a skeleton the foot stays null, so GoFoot returns the root and
                    // UpdateSortOrder is skipped.
                    _mPRenderFoot = skeletonTransform != null ? skeletonTransform.gameObject : null;
                    if (skeletonTransform != null)
                    {
                        var spAnimeComp = skeletonTransform.gameObject.AddComponent<SpineEAniComp>();
                        spAnimeComp.Init(skeletonTransform.gameObject, GoRoot, Id, _m_PARoleCVo, this.AnimationEnd,this.ETimeModel);
                        _mPAniComp = spAnimeComp;
                        // Voice plays only when entry "24" is 0. RestDir reads the same entry to
                        // pick the initial facing.
                        spAnimeComp.PlayVoice = this["24"].Int64Val == 0;
                    }
                    else
                    {
                        Debugger.LogFormat("{0} 下没有 skeleton组件！", _mPRender.name);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 根据速度方向更新朝向
    /// </summary>
    private void UpdateDir()
    {
        //移动方向刷新Local方向
        if (_mPMoveComp != null && _mPMoveComp.m_eType != MoveComp.moveType.Stop && _mPMoveComp.m_v3Vdir.x != 0)
        {
            DirLeft = _mPMoveComp.m_v3Vdir.x < 0;
            this.SetDir(DirLeft);
        }
    }
    /// <summary>
    /// Only for Hero and HeroGhost, and only for actionType 1 with a foot node and outside state
    /// 1006. GetOrderByCpos3 fills _mIOrder and _mStrOrderLayer by ref from the root's world
    /// position, and SetOrder applies them.
    /// </summary>
    public void UpdateSortOrder()
    {
        if(this.ETimeModel!= TimeModel.Hero && this.ETimeModel!=TimeModel.HeroGhost)
        {
            return;
        }
        if(this._m_PARoleCVo.actionType == 1 && this.CurState != 1006 && this._mPRenderFoot!=null)
        {
            BattleDef.GetOrderByCpos3(ref _mIOrder, ref _mStrOrderLayer,this.GoRoot.transform.position, SpOrderConf.OrderType.Normal, _upOrderLayer);
            SetOrder(_mIOrder, _mStrOrderLayer);
        }
    }

    #endregion

    #region Public API
    /// <summary>
    /// 切换状态，是否可以切自己
    /// </summary>
    public void ChangeState(int state, bool returnSame = false, params object[] args)
    {
        // returnSame is passed through to decide whether switching to the current state is
        // allowed.
        _mPStateMachine.ChangeState(state, returnSame, args);
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    public void PlayClip(string actionEnum, bool isLoop, string actionIndex = "", float delay = 0)
    {
        // Invalid action names are ignored. The clip is looked up in the role config under
        // actionEnum joined with actionIndex; for example, action "X" with index "2" reads key
        // "X2".
        if (!RoleActionEnum.ValidAction(actionEnum))
        {
            return;
        }
        if (_mPAniComp != null)
        {
            _mPAniComp.Play(actionEnum, _m_PARoleCVo[actionEnum + actionIndex], isLoop, delay);
        }
        else
        {
            // Before the model loads, the call is captured with its arguments and replayed by
            // LoadModelDone. A later PlayClip replaces it.
            _loadDonePlay = () => _mPAniComp.Play(actionEnum, _m_PARoleCVo[actionEnum + actionIndex], isLoop, delay);
        }
    }
        
    public void PlayClip(int modelType, string actionId, bool isLoop, Action finishDone = null)
    {
        _animationDone = finishDone;
        if (_mPAniComp != null)
        {
            // The id string doubles as the clip number through int.Parse, which throws
            // FormatException for non-numeric text.
            _mPAniComp.Play(actionId, int.Parse(actionId), isLoop);
        }
        else
        {
            _loadDonePlay = () => _mPAniComp.Play(actionId, int.Parse(actionId), isLoop);
        }
    }

    public void PlayClip(string actionEnum, bool isLoop, Action cb, string actionIndex = "")
    {
        if (!RoleActionEnum.ValidAction(actionEnum))
        {
            return;
        }
        if (_mPAniComp != null)
        {
            // Here the end callback goes to the animation component rather than to _animationDone.
            _mPAniComp.Play(actionEnum, _m_PARoleCVo[actionEnum + actionIndex], isLoop, cb);
        }
        else
        {
            _loadDonePlay = () => _mPAniComp.Play(actionEnum, _m_PARoleCVo[actionEnum + actionIndex], isLoop, cb);
        }
    }

    /// <summary>
    /// 播放动作回调
    /// </summary>
    private void AnimationEnd(string actionEnum, string clipName)
    {
        // End events that arrive after destruction are dropped.
        if (m_bDestroy)
        {
            return;
        }
        // Sends a message named after the finished action, with this actor's Id in both id
        // arguments.
        Singleton<EntityMessageDispatcher>.Instance.SendMessage(actionEnum, Id, Id); // 发送动作回调至消息机制
        if (_animationDone != null)
        {
            _animationDone();
            _animationDone = null;
        }
    }

    /// <summary>
    ///     回复朝向
    /// </summary>
    public void RestDir()
    {
        // Entry "24" equal to 1 faces left; any other value faces right.
        DirLeft = this["24"].Int64Val == 1;
        this.SetDir(DirLeft);
    }

    /// <summary>
    ///     设置方向
    /// </summary>
    public void SetDir(bool bLeft)
    {
        DirLeft = bLeft;
        // Type 2 turns the whole root. Types 1 and 3 flip through the animation component, so
        // before loading only DirLeft is recorded for them.
        if (_m_PARoleCVo.actionType == 2)
        {
            GoRoot.transform.forward = SlgDef.GetDirByBLeft(bLeft);
        }else if (_m_PARoleCVo.actionType == 1)
        {
            if (_mPAniComp != null)
            {
                _mPAniComp.SetFlip(bLeft);
            }
        }
        else if (_m_PARoleCVo.actionType == 3)
        {
            if (_mPAniComp != null)
            {
                _mPAniComp.SetFlip(bLeft);
            }
        }
    }

    /// <summary>
    ///     恢复
    /// </summary>
    public void Rest()
    {
        // Returns the actor to its spawn point, stops movement, switches to state 1001 and
        // restores the configured facing.
        GoRoot.transform.position = _mV3BornPos;
        if (_mPMoveComp != null)
        {
            _mPMoveComp.StopMove();
        }
        ChangeState(1001, false);
        RestDir();
    }

    /// <summary>
    /// 设置排序
    /// </summary>
    public void SetOrder(int order,string layer = null)
    {
        // A null layer keeps the last layer used. A given layer is remembered for later calls.
        if (layer != null && layer !=_mStrSortLayerName)
        {
            _mStrSortLayerName = layer;
        }
        if (_mPAniComp != null)
        {
            _mPAniComp.SetOrder(_mStrSortLayerName, order);
        }
    }

    #region Move-API

    /// <summary>
    /// 移动
    /// </summary>
    public void MovePos(Vector3 pos, float speed = 0)
    {
        if (_mPMoveComp != null)
        {
            // A speed of 0 means use entry "9" converted by ConvertSspeed2Cspeed_RoleMove. Any
            // other value, including a negative one, is passed on unchanged.
            if (speed == 0)
            {
                speed = this["9"].FloatVal;
                speed = BattleDef.ConvertSspeed2Cspeed_RoleMove(speed);
            }
            _mPMoveComp.UniformMove(speed, pos);
        }
    }

    /// <summary>
    /// 移动完成回调
    /// </summary>
    public void MovePos(Vector3 pos, Action onArrival, float speed = 0)
    {
        if (_mPMoveComp != null)
        {
            if (speed == 0)
            {
                speed = this["9"].FloatVal;
                speed = BattleDef.ConvertSspeed2Cspeed_RoleMove(speed);
            }
            _mPMoveComp.UniformMove(speed, pos);
            if (onArrival != null)
            {
                // The handler clears itself before calling onArrival, so it fires once and
                // onArrival may register a new one.
                _mPMoveComp.RegOnArrive(delegate()
                {
                    _mPMoveComp.ClearOnArrive();
                    onArrival();
                });
            }
        }
    }

    public void MoveDir(Vector3 dir, float speed = 0)
    {
        if (_mPMoveComp != null)
        {
            if (speed == 0)
            {
                speed = this["9"].FloatVal;
                speed = BattleDef.ConvertSspeed2Cspeed_RoleMove(speed);
            }
            // Moves along a direction instead of towards a point, with the same speed fallback as
            // MovePos.
            _mPMoveComp.UniformMoveDir(speed, dir);
        }
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public void StopMove()
    {
        if (_mPMoveComp != null)
        {
            _mPMoveComp.StopMove();
        }
    }

    public MoveComp GetMoveComp()
    {
        return _mPMoveComp;
    }

    public void SetPos(Vector3 pos)
    {
        GoRoot.transform.position = pos;
    }
    public void PlayHitColor()
    {
        if (_mPRender == null)
        {
            return;
        }

        // Only tweens named "hurt" are started. One that is already running is not restarted.
        var tweens = _mPRender.GetComponentsInChildren<RenderPropertyBlockTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].TweenName == "hurt")
            {
                if (!tweens[i].InWork)
                {
                    tweens[i].DoColor();
                }
                
            }
        }
    }
    public void PlayDeadColor()
    {
        if (_mPRender == null)
        {
            return;
        }

        // Same as PlayHitColor but for tweens named "dead".
        var tweens = _mPRender.GetComponentsInChildren<RenderPropertyBlockTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].TweenName == "dead")
            {
                if (!tweens[i].InWork)
                {
                    tweens[i].DoColor();
                }
            }
        }
    }

    /// <summary>
    /// Before the model loads this returns without storing anything. LoadModelDone calls
    /// SetMatDefColor afterwards, so the default color still gets applied.
    /// </summary>
    public void SetMatColorProperty(Color color)
    {
        if (_mPRender == null)
        {
            return;
        }

        if (_bhaveColorName)
        {
            _mpb.SetColor(CStrColorName, color);
            _render.SetPropertyBlock(_mpb);
            // Records the color as DefaultColor on "hurt" color tweens, so they use it as their
            // base.
            var tweens = _mPRender.GetComponentsInChildren<RenderPropColorTween>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].TweenName == "hurt")
                {
                    tweens[i].DefaultColor = color;
                }
            }
        }
    }

    public void SetMatDefColor()
    {
        // Without a "defaultcolor" entry the material color is left as is. When the entry exists,
        // its ObjectVal must hold a Color.
        if (this["defaultcolor"] == null)
        {
            return;
        }
        Color color = (Color)this["defaultcolor"].ObjectVal;
        SetMatColorProperty(color);
    }

    public void ShadowEnable(bool state)
    {
        // Does nothing when the model has no ProShadow child.
        if(this.GoShadow!=null)
        {
            this.GoShadow.gameObject.SetActive(state);
        }
    }
    #endregion
    #endregion
}
