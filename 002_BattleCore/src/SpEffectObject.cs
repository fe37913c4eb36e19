/*
 * Keeps an effect's state in this plain class, while its visuals live in two GameObjects: an empty
 * holder created in OnCreate, and a render instance spawned from a PoolManager pool or loaded from
 * m_pConfig.path and parented under the holder. OnCreate reads the HeroEffSt config, plays
 * configured sounds, places the holder relative to an optional root transform or the camera, then
 * builds the render now or after a timer delay. InitRender caches components through SpEffectComp,
 * wires Spine bone followers, schedules automatic deletion and applies sorting, layer, time scale
 * and flip. SpEffectMgr drives OnUpdate, which steps particles by scaled time, and OnDel, which
 * cancels timers, returns the render to its pool, may spawn a deadChild effect and destroys the
 * holder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework.EventSystem;
using PathologicalGames;
using Spine.Unity;
using UnityEngine.Profiling;

/**
 * 特效数据类 为什么要用一个数据类来保存，如果直接用游戏对象来保存，当对象销毁的时候
 * 1.如果是最基本的游戏对象（带ParticleSystem和SkeletonAnimation脚本）播完后自己销毁掉了
 * 无法设置 _bMarkDel 删除
 * 2.如果是双对象的（gameObject.transform.child.gameObject）那么父对象销毁了，子对象也能
 * 访问，但是发现设置 _bMarkDel 没用 _bMarkDel = false;
 * 
 * 简单来讲，就是特效开始删除的流程是父对象销毁，但是这个父对象的脚本还不知道，判断编写有问题
 * 所以就用数据的方式来保存了，这样的话，父对象销不销毁都不会影像数据，即使子对象仍然能访问
 * ，但是和特效销毁没有关系。
 */
public class SpEffectObject : ITimeScale
{

    /// <summary>
    /// Set by InitRender; it stays null until the render exists, which is why the property setters
    /// check it.
    /// </summary>
    private SpEffectComp        m_pSpComp               = null;


    private int                 m_iId                   = 0;
    public int						HoldEntityId			{get{return m_iHoldEntityId;}}
                                                        
    private SpEffObjMono        m_pBindMono             = null;
    /// <summary>
    /// 0 means no owning entity; SpEffectMgr.DelEffectObj and CreateChild both test for 0.
    /// </summary>
    private int                 m_iHoldEntityId         = 0;
    private HeroEffSt           m_pConfig               = null;
    public HeroEffSt				Config					{get{return this.m_pConfig;}} 

    /// <summary>
    /// When set, the effect can be placed at a named node of this role instead of at the config's
    /// pos.
    /// </summary>
    private ActionRoleSt        m_pActionRoleConf       = null;

    // 游戏物体	
    private GameObject          m_pGameObj              = null;
    /// <summary>
    /// Render instance, a child of m_pGameObj once InitRender has run.
    /// </summary>
    private GameObject          m_pRender               = null;
    public GameObject             Go                    { get { return m_pGameObj; } }
    public GameObject             GoRender              { get { return m_pRender; } }
    // 特效id
    public int                    SpObjId               { get { return m_iId; } }
                                                        
    private string              m_strLayer              = "Default";        //物理层
    /// <summary>
    /// Applies the layer to the whole holder hierarchy at once, so it needs OnCreate to have
    /// created m_pGameObj; InitRender reapplies it to cover a render loaded later.
    /// </summary>
    public string                 SpGameLayer           { get { return m_strLayer; } set { m_strLayer = value; ExtendClass.SetChildLayer(m_pGameObj.transform, LayerMask.NameToLayer(value)); } }
                                                        
    private string              m_strSortLayer          = "Default";        //Sorting Layer
    /// <summary>
    /// The value is always stored, and applied only to renderers that already exist; InitRender
    /// assigns it again once the render is ready, so setting it before loading still takes effect.
    /// </summary>
    public string                 SpSortLayer { get { return m_strSortLayer; } set { m_strSortLayer = value; if (m_pSpComp != null && m_pSpComp.ArryRenders != null) { for (var i = 0; i < m_pSpComp.ArryRenders.Length; i++) { if (m_pSpComp.ArryRenders[i] != null) { m_pSpComp.ArryRenders[i].sortingLayerName = value; } else { Debugger.LogFormat("Sp renders is nil  {0}", this.Config.id); } } } } }
                                                        
    private int                 m_iSortOrder            = 0;
    /// <summary>
    /// Each renderer gets its authored order plus m_iSortOrder, plus 5 for UpFx or minus 5 for
    /// DownFx renderers: authored 2 with order 10 gives 17 for UpFx, 7 for DownFx and 12 otherwise;
    /// since it starts from the authored value, repeated sets do not add up.
    /// </summary>
    public int                    SpSortOrder { get { return m_iSortOrder; } set { m_iSortOrder = value; if (m_pSpComp != null && m_pSpComp.ArryRenders != null) { for (int i = 0; i < m_pSpComp.ArryRenders.Length; i++) { int renderHash = m_pSpComp.ArryRenders[i].GetHashCode(); if (m_pSpComp.DicInitOrder != null && m_pSpComp.DicIsUp != null) { if (m_pSpComp.DicInitOrder.ContainsKey(renderHash)) { int addOrder = 0; if (m_pSpComp.DicIsUp.ContainsKey(renderHash)) { addOrder = m_pSpComp.DicIsUp[renderHash] == true ? 5 : -5; } m_pSpComp.ArryRenders[i].sortingOrder = m_pSpComp.DicInitOrder[renderHash] + m_iSortOrder + addOrder; } } } } } }

    private bool                m_bDelMark              = false;
    /// <summary>
    /// Set by SpEffectMgr.DelEffectObj; once true, OnUpdate stops stepping particles.
    /// </summary>
    public bool                   DelMark               { set { this.m_bDelMark = value; } }

    private bool                m_bClearMark            = false;
    /// <summary>
    /// When true, OnDel skips spawning Config.deadChild.
    /// </summary>
    public bool                   ClearMark             { set { this.m_bClearMark = value; } }
    // 计时器相关
    private List<int>           m_lisTimers             = null;
    // 专属模式
    private TimeModel           m_eTimeModel            = TimeModel.Others;
    public TimeModel                ETimeModel          { get { return this.m_eTimeModel; } } 
    private float               m_fTimeScale            = 1f;
    /// <summary>
    /// Scale for m_eTimeModel, refreshed by TimeScaleChange and applied to particles and Nc
    /// effects.
    /// </summary>
    public float                    TScale              { get { return this.m_fTimeScale; } } 

    private string              m_strPoolName           = "";

    // 特效实例加载完成回调
    public System.Action OnRenderLoad;

    //bone follow
    BoneFollower bf;                                // bone follower 
    /// <summary>
    /// Set by the OnCreate overloads before the base overload runs; null means the holder keeps its
    /// default placement unless CameraFx moves it.
    /// </summary>
    private Transform m_pRoot = null;

    private bool m_bFlipX                       = false; 
    public bool FilpX
    {
        get { return m_bFlipX; }
        // Flip is only applied once the render exists; InitRender assigns FilpX again so an
        // earlier value still takes effect.
        set { m_bFlipX = value; if (null != m_pRender) { SetFlip(m_bFlipX); } }
    }

    public SpEffectObject(int _id)
    {
        // Only the id is set here; OnCreate must run before any other member is used.
        m_iId = _id;
    }

    /// <summary>
    /// The other overloads set m_pRoot, m_pActionRoleConf and m_iHoldEntityId and then call this
    /// one, because the placement code below reads them; DicHeroEff[pId] throws if the id is
    /// missing, which SpEffectMgr checks beforehand.
    /// </summary>
    public void OnCreate(int pId, string poolName, TimeModel tModel)
    {
        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate - Total");

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1 - init");

        m_bDelMark = false;

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.1 - new GameObject()");
        m_pGameObj = new GameObject();
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.5 - string.format()");
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.6 - init");
        m_pConfig = Singleton<ConfigManager>.Instance.DicHeroEff[pId];
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.2 - new list<int> ");
        m_lisTimers = new List<int>();
        Profiler.EndSample();

        m_strPoolName = poolName;
        m_eTimeModel = tModel;

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.3 - init");
        m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(tModel);
        Profiler.EndSample();

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.1.4 - init");
        BattleDef.PlaySoundByListV3(m_pConfig.sound, ETimeModel, m_lisTimers);
        Profiler.EndSample();

        Profiler.EndSample();


        // 挂父节点
        if (m_pRoot != null)
        {
            Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 1");
            // bind is true only when the config names a node other than "0", a role config was
            // given, and that role reports the node as valid.
            bool bind = !m_pConfig.bingActionRoleNode.Equals("0") && m_pActionRoleConf != null && m_pActionRoleConf.ValidRoleNode(m_pConfig.bingActionRoleNode);
            Profiler.EndSample();

            // 是否挂在父节点身上
            if (m_pConfig.binding == 1)
            {
                // With binding 1 the holder becomes a child of the root and takes local position
                // and angles, so it moves with the root afterwards.
                Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 2");
                m_pGameObj.transform.SetParent(m_pRoot);
                m_pGameObj.transform.localScale = Vector3.one;
                m_pGameObj.transform.localEulerAngles = (Vector3)m_pConfig.angle;
                 Profiler.EndSample();

                if (bind)
                {
                    Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 3");
                    m_pGameObj.transform.localPosition = m_pActionRoleConf.GetNodePos(m_pConfig.bingActionRoleNode);
                    Profiler.EndSample();
                }
                else
                {
                    Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 4");
                    m_pGameObj.transform.localPosition = (Vector3)m_pConfig.pos;
                    Profiler.EndSample();
                }
            }
            else
            {
                // Otherwise the holder stays unparented and gets a world position computed once,
                // so it does not follow the root: a root at (1,0,0) with no rotation and a config
                // pos of (0,2,0) gives (1,2,0).
                if (bind)
                {
                    Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 5");
                    m_pGameObj.transform.position = m_pRoot.position + m_pRoot.rotation * m_pActionRoleConf.GetNodePos(m_pConfig.bingActionRoleNode); 
                    Profiler.EndSample();
                }
                else
                {
                    Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 6");
                    m_pGameObj.transform.position = m_pRoot.position + m_pRoot.rotation * (Vector3)m_pConfig.pos;
                    Profiler.EndSample();
                }
                Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.2 - 绑定父节点 7");
                m_pGameObj.transform.eulerAngles = m_pRoot.eulerAngles + (Vector3)m_pConfig.angle;
                Profiler.EndSample();
            }
        }

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.3 - 绑定摄像机");
        // Runs after the binding step and overrides it: the holder is detached and placed at the
        // camera's x and y, keeping the root's z, or 0 when there is no root.
        if (Config.CameraFx)
        {
            m_pGameObj.transform.SetParent(null);
            Vector3 pos = m_pRoot != null ? m_pRoot.transform.position : Vector3.zero;
            //摄像机特效 X Y跟摄像机走
            if (Camera.main != null)
            {
                pos.x = Camera.main.transform.position.x;
                pos.y = Camera.main.transform.position.y;
            }
            m_pGameObj.transform.position = pos;
        }
            
        Profiler.EndSample();

        // 延迟特效
        if (m_pConfig.delay != 0f)
        {
            // A nonzero delay builds the render later through ModelTimerMgr in this effect's time
            // model; the timer id is kept so OnDel cancels it if the effect is deleted first.
            Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.4 - 延迟创建特效");
            int id = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(m_eTimeModel, CreateRender, m_pConfig.delay, "延迟创建特效" + m_pConfig.id);
            m_lisTimers.Add(id);
            Profiler.EndSample();
        }
        else
        {
            Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.5 - 创建特效");
            CreateRender();
            Profiler.EndSample();
        }

        Profiler.BeginSample("[Debug]SpEffectObject.OnCreate 1.6 - 注册特效时间缩放");
        // Must be balanced by UnRegTimeChange, which OnDel calls.
        RegTimeChange();
        Profiler.EndSample();
        Profiler.EndSample();
    }
    public void OnCreate(int pId, string poolName, TimeModel tModel, Transform tf)
    {
        // The root must be set before the base overload, whose placement code reads it.
        m_pRoot = tf;
        OnCreate(pId, poolName, tModel);
    }

    public void OnCreate(int pId, string poolName, TimeModel tModel, Transform tf, ActionRoleSt role)
    {
        m_pActionRoleConf = role;
        OnCreate(pId, poolName, tModel, tf);
    }

    public void OnCreate(int pId, string poolName, TimeModel tModel, int entityId)
    {
        m_iHoldEntityId = entityId;
        OnCreate(pId, poolName, tModel);
    }
    public void OnCreate(int pId, string poolName, TimeModel tModel, int entityId, Transform tf)
    {
        m_iHoldEntityId = entityId;
        m_pRoot = tf;
        OnCreate(pId, poolName, tModel);
    }

    public void OnCreate(int pId, string poolName, TimeModel tModel, int entityId, Transform tf, ActionRoleSt role)
    {
        m_pActionRoleConf = role;
        OnCreate(pId, poolName, tModel, entityId, tf);
    }
    /// <summary>
    /// 创建特效实例
    /// </summary>
    private void CreateRender()
    {
        //pool有资源
        if (PathologicalGames.PoolManager.Pools.ContainsKey(m_strPoolName) &&
            PathologicalGames.PoolManager.Pools[m_strPoolName].prefabs.ContainsKey(Config.PrefabName()))
        {
            // Pooled path: the render is spawned, set up and played in this call.
            m_pRender = PathologicalGames.PoolManager.Pools[m_strPoolName].Spawn(Config.PrefabName()).gameObject;
            InitRender();
            Play();
        }
        else//临时载入
        {
            Profiler.BeginSample("[Debug]SpEffectObject.ReadSimpleRes");
            // Otherwise the prefab is loaded through ResFunc and set up in OnModelLoadDone;
            // OnRenderLoad is called only on this path.
            ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, m_pConfig.path, null, OnModelLoadDone, true);
            Profiler.EndSample();
        }
    }
    /// <summary>
    /// 资源加载完成
    /// </summary>
    /// <param name="obj"></param>
    private void OnModelLoadDone(GameObject obj, int reqID)
    {
        // A failed load leaves the effect without a render until it is deleted.
        if (null == obj)
            return;

        m_pRender = obj;
        ResFunc.AddLifeRef(m_pRender, m_pConfig.path);

        // Unity's null check is also true for a destroyed object, so a render that arrives after
        // OnDel destroyed the holder is thrown away.
        if (m_pGameObj == null)
        {
            GameObject.Destroy(m_pRender);
            m_pRender = null;
            return;
        }

        InitRender();
        Play();

        if (OnRenderLoad != null)
            OnRenderLoad();
    }

    private void InitRender()
    {
        Profiler.BeginSample("[Debug]SpEffectObject.InitRender");

        if (m_pRender == null)
        {
            Debugger.LogFormat("render is nill {0} {1}", Config.id, Config.path);
            return;
        }
        if (m_pGameObj == null)
        {
            Debugger.Log("m_pGameObj is nill");
            return;
        }

        // Reuses the SpEffectComp already on a pooled instance; its InitComp is one-shot, so
        // cached arrays survive respawns.
        m_pSpComp = m_pRender.GetComponent <SpEffectComp>();
        if (null == m_pSpComp)
        {
            m_pSpComp = m_pRender.AddComponent <SpEffectComp>();
        }
        m_pSpComp.InitComp();

        Profiler.BeginSample("[Debug]SpEffectObject.InitRender - 1.1  没办法?");
        // Parenting with zeroed local transform makes the render take the holder's placement from
        // OnCreate.
        m_pRender.transform.SetParent(m_pGameObj.transform);
        m_pRender.transform.localPosition = Vector3.zero;
        m_pRender.transform.localEulerAngles = Vector3.zero;
        Profiler.EndSample();


        Profiler.BeginSample("[Debug]SpEffectObject.InitRender - 1.4");
        // bone follower
        if (m_pRoot != null &&
            m_pSpComp != null && 
            m_pSpComp.BoneFollow != null)
        {
            // 先获取skrender
            SkeletonAnimation skr = m_pRoot.GetComponentInChildren<SkeletonAnimation>();
            // Bone followers bind to the first SkeletonAnimation under the root, and only when a
            // root was given and its skeleton is built; otherwise they keep their prefab settings.
            if (skr != null && skr.skeleton != null)
            {
                for (int i = 0; i < m_pSpComp.BoneFollow.Length; i++)
                {
                    // boneFollower was filled by SpEffectComp.InitComp, so it is never null here.
                    m_pSpComp.BoneFollow[i].boneFollower.followBoneRotation = m_pSpComp.BoneFollow[i].followBoneRotation;
                    m_pSpComp.BoneFollow[i].boneFollower.followZPosition = m_pSpComp.BoneFollow[i].followZPosition;
                    m_pSpComp.BoneFollow[i].boneFollower.followLocalScale = m_pSpComp.BoneFollow[i].followLocalScale;
                    m_pSpComp.BoneFollow[i].boneFollower.followSkeletonFlip = m_pSpComp.BoneFollow[i].followSkeletonFlip;
                    // 设置对应的绑定对象 对应动作所在的spine骨骼对象
                    m_pSpComp.BoneFollow[i].boneFollower.SkeletonRenderer = skr;
                    m_pSpComp.BoneFollow[i].boneFollower.SetBone(m_pSpComp.BoneFollow[i].BoneName);
                }
            }
        }
        Profiler.EndSample();

       
       
        Profiler.BeginSample("[Debug]SpEffectObject.InitRender - 1.5");


        //生命周期
        if (m_pConfig.duration != 0f)
        {
            // Expiry goes through SpEffectMgr so deletion stays deferred to its OnUpdate; clear is
            // false, so an expired effect still spawns its deadChild.
            int id = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, () => {
                Singleton<SpEffectMgr>.Instance.DelEffectObj(m_iId, false, true);
            }, m_pConfig.duration, "特效生命周期到了自动删除");
            m_lisTimers.Add(id);
        }
        Profiler.EndSample();

        

        //Order
        SpSortLayer = m_strSortLayer;
        // Assigning the stored values to their own properties makes the setters apply them now
        // that the render's renderers are cached.
        SpSortOrder = m_iSortOrder;
        //层级
        SpGameLayer = m_strLayer;

        Profiler.BeginSample("[Debug]SpEffectObject.InitRender - 1.8");

        if (m_pSpComp != null && m_pSpComp.Trails != null)
        {
            for (var i = 0; i < m_pSpComp.Trails.Length; i++)
            {
                // Clearing trails stops a pooled instance from drawing a streak from its previous
                // position.
                m_pSpComp.Trails[i].Clear();
            }
        }

        // Applies the current time scale to Nc effects, which do not read it by themselves.
        SetScaleAbout();

        FilpX = m_bFlipX;
        Profiler.EndSample();

        Profiler.EndSample();
        
    }

    #region 帧循环
    /// <summary>
    /// 逻辑帧逻辑
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        // Effects waiting for deferred deletion are not stepped.
        if (m_bDelMark)
            return;

        //加速Partical
        if (null != m_pRender && m_pSpComp != null && m_pSpComp.Particles != null)
        {
            for (int i = 0; i < m_pSpComp.Particles.Length; i++)
            {
                // Each cached particle system is advanced by scaled time with withChildren and
                // restart false; every system under the render is already in the array, so none is
                // stepped twice, and a scale of 0 freezes them.
                m_pSpComp.Particles[i].Simulate(deltaTime * m_fTimeScale, false, false);
            }
        }
    }
    #endregion

    /// <summary>
    /// 删除特效,请勿直接调用,请使用Singleton<SpEffectMgr>.Instance.DelEffectObj
    /// </summary>
    public void OnDel()
    {
        // Dropping the callback stops a load finishing after deletion from calling it.
        OnRenderLoad = null;
        for(int i = 0; i < m_lisTimers.Count; i++)
        {
            // Cancels the delay and lifetime timers so neither fires after deletion.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(m_lisTimers[i]);
        }

        //回收
        if (m_pRender != null &&
            PathologicalGames.PoolManager.Pools.ContainsKey(m_strPoolName) && 
            PathologicalGames.PoolManager.Pools[m_strPoolName].prefabs.ContainsKey(Config.PrefabName()))
        {
            // Only pool-spawned renders are despawned to the pool's group; a loaded render stays
            // under the holder and is destroyed with it below.
            PathologicalGames.PoolManager.Pools[m_strPoolName].Despawn(m_pRender.transform, PathologicalGames.PoolManager.Pools[m_strPoolName].group);
        }

        // 孩子
        if (Config.deadChild != 0 && !m_bClearMark)
        {
            // The child copies this effect's sorting so it draws at the same depth.
            SpEffectObject dc = CreateChild(Config.deadChild);
            if (dc != null)
            {
                dc.SpSortLayer       = this.SpSortLayer;
                dc.SpSortOrder       = this.SpSortOrder;
            }
        }

        UnRegTimeChange();

        GameObject.Destroy(m_pGameObj);

    }
    /// <summary>
    /// 孩子
    /// </summary>
    /// <param name="pId"></param>
    /// <returns></returns>
    public SpEffectObject CreateChild(int pId)
    {
        // Creates the deadChild effect through the SpEffectMgr overload that matches how this
        // effect was set up: for example, with a root and a role config but no entity, it uses the
        // overload taking the root and role.
        SpEffectObject soe = null;
        if (m_pRoot == null)
        {
            if (m_iHoldEntityId == 0)
            {
                soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel);
            }
            else
            {
                soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel, m_iHoldEntityId);
            }
        }
        else
        {
            if (m_iHoldEntityId == 0)
            {
                if (m_pActionRoleConf == null)
                {
                    soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel, m_pRoot);
                }
                else
                {
                    soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel, m_pRoot, m_pActionRoleConf);
                }
            }
            else
            {
                if (m_pActionRoleConf == null)
                {
                    soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel, m_iHoldEntityId, m_pRoot);
                }
                else
                {
                    soe = Singleton<SpEffectMgr>.Instance.CreateEffectObj(Config.deadChild, m_strPoolName, ETimeModel, m_iHoldEntityId, m_pRoot, m_pActionRoleConf);
                }
            }
        }
        return soe;
    }
    #region 处理时间放缩
    /// <summary>
    /// 注册时间放缩改变回调
    /// </summary>
    public void RegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.AddEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }
    /// <summary>
    /// 取消时间放缩改变回调
    /// </summary>
    public void UnRegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }
    #endregion
    /// <summary>
    /// 设置翻转
    /// </summary>
    /// <param name="bFlip"></param>
    public void SetFlip(bool bFlip)
    {
        // Overwrites the holder's local rotation, so any config angle applied in OnCreate is
        // replaced by 0 or 180 degrees about Y.
        m_pGameObj.transform.localEulerAngles = new Vector3(0, bFlip == true ? 180 : 0, 0);
    }
    #region 设置当前特效生命周期 "继续播放/停止播放"
    /// <summary>
    /// 时间管理器时间放缩改变, 更新本特效的时间缩放
    /// </summary>
    /// <param name="model">发生改变的时间模式</param>
    private void TimeScaleChange(TimeModel model)
    {
        // Events for other time models are ignored.
        if(model == ETimeModel)
        {
            m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
            SetScaleAbout();
        }    
    }
    private void SetScaleAbout()
    {
        if (m_pSpComp != null && m_pSpComp.NcEffs != null)
        {
            for (var i= 0; i < m_pSpComp.NcEffs.Length; i++)
            {
                m_pSpComp.NcEffs[i].SetTimeScale(m_fTimeScale);
            }
        }
    }
    #endregion

    /// <summary>
    /// 播放特效
    /// </summary>
    public void Play()
    {
        Profiler.BeginSample("[Debug]SpEffectObject.Play");
        
        if (m_pSpComp != null && m_pSpComp.Particles != null)
        {
            for (int i = 0; i < m_pSpComp.Particles.Length; i++)
            {
                // Simulate(0, true, true) restarts each system from time zero, after which
                // OnUpdate advances it manually.
                m_pSpComp.Particles[i].Simulate(0, true, true);
            }
        }
        //特效
        if (null != m_pSpComp && m_pSpComp.NcEffs != null)
        {
            for (int i = 0; i < m_pSpComp.NcEffs.Length; i++)
            {
                // Nc effects are reset to their initial values and their animation restarts, so
                // pooled instances replay from the start.
                m_pSpComp.NcEffs[i].RestInitVal();
                m_pSpComp.NcEffs[i].ResetAnimation();
            }
        }

        Profiler.EndSample();
    }
}

/// <summary>
/// 特效物体基类
/// </summary>
public class SpEffObjMono : MonoBehaviour
{
    /// <summary>
    /// Destroying this component's GameObject deletes the bound effect through SpEffectMgr, which
    /// ignores effects already queued for deletion.
    /// </summary>
    private SpEffectObject  m_pBindSpObj    = null;
    public void Init(SpEffectObject obj)
    {
        m_pBindSpObj = obj;
    }

    private void OnDestroy()
    {
        if (m_pBindSpObj != null)
            Singleton<SpEffectMgr>.Instance.DelEffectObj(m_pBindSpObj, false);
    }
}

/// <summary>
/// 特效Order设置
/// </summary>
public class SpOrderConf:MonoBehaviour
{
    /// <summary>
    /// Only DownFx and UpFx change sorting, through the ±5 offset that SpEffectComp records and
    /// SpSortOrder applies.
    /// </summary>
    public enum OrderType { BackGround, DownFx, UpFx, Normal };
    public OrderType Order;
}
