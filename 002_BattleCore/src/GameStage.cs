/*
 * Runs the game's top-level scene states (city, world, battle and the newbie scene) as a singleton
 * state machine that is ticked from outside through Update and LateUpdate. Switching calls End on
 * the old stage, records the previous type, then calls Begin on the new one. Each stage reports
 * its lifecycle points to Lua through LuaMgr calls. Newbie and world stages load in steps: Begin
 * starts the work, and tasks on the shared QueueLoadMgr finish setup. Only after that do the
 * stages tick their own managers and report the load as done.
 */
using UnityEngine;
using Assets.Script;
using ElsaNo;
using System;
using Assets.Script.Load;
using System.Timers;
using UnityEngine.SceneManagement;
using Assets;
using UnityEngine.Profiling;

#region Base
/// <summary>
/// 游戏状态基类
/// </summary>
public class GameStageBase
{
    /// <summary>
    /// Each subclass sets this in its constructor; it is the value passed to every Lua lifecycle
    /// call below.
    /// </summary>
    public GameStageType StageType = GameStageType.None;

    /// <summary>
    /// Cleared by Begin and set by OnEnter, so it is true only between a stage's entry and the next
    /// Begin.
    /// </summary>
    public bool IsLoadSceneDone = false;

    public GameStageBase()
    { }

    public virtual void Begin()
    {
        IsLoadSceneDone = false;
        Singleton<LuaMgr>.Instance.VoidCallFunc("GameStageBegin", StageType);
    }

    public virtual void Update()
    { }

    public virtual void End()
    { }

    public virtual void LateUpdate()
    { }

    public virtual void OnSceneLoadDone()
    {
        
        Singleton<LuaMgr>.Instance.VoidCallFunc("GameStageLoadSceneDone", StageType);

        // Pairs with WorldStage.Begin, which shows the HeroLoading UI when arriving from Battle;
        // this removes it once loading has finished.
        if (Singleton<GameStageMachine>.Instance.LastStageType == GameStageType.Battle)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnRemoveUI", "HeroLoading");
        }
    }
    
    public virtual void OnEnter()
    {
        IsLoadSceneDone = true;
        Singleton<LuaMgr>.Instance.VoidCallFunc("GameStageOnEnter", StageType);
    }
    
    public virtual void OnLeave()
    {
        Singleton<LuaMgr>.Instance.VoidCallFunc("GameStageOnLeave", StageType);
    }
    
    public virtual void ReLogin()
    {
        Singleton<LuaMgr>.Instance.VoidCallFunc("GameStageOnReLogin", StageType);
    }
}
#endregion

/// <summary>
/// 游戏状态机
/// </summary>
public class GameStageMachine : Singleton<GameStageMachine>
{
    /// <summary>
    /// Null until the first ChangeStage, so Update and LateUpdate check it before use.
    /// </summary>
    private GameStageBase _curStage = null;

    /// <summary>
    /// Overwritten with the outgoing type on every switch, so it holds only one step of history,
    /// not a stack.
    /// </summary>
    private GameStageType _lastStageType = GameStageType.None;
    private GameStageType _curType = GameStageType.None;
    
    /// <summary>
    /// All four stages are built once here and reused on every switch, so per-stage state such as
    /// _isInit flags and saved camera positions survives between visits.
    /// </summary>
    private readonly CityStage _cityStage = null;
    private readonly WorldStage _worldStage = null;
    private readonly BattleStage _battleStage = null;
    private readonly NewbieStage _newbieStage = null;


    public GameStageMachine()
    {
        _cityStage = new CityStage();
        _worldStage = new WorldStage();
        _battleStage = new BattleStage();
        _newbieStage = new NewbieStage();
    }

    public void Init()
    {
    }

    public void SwitchFirstStage()
    {
        ChangeStage(GameStageType.City);
    }

    /// <summary>
    /// Returns null for any other type, including None; DoChangeStage calls Begin on the result, so
    /// targets must be one of these four.
    /// </summary>
    public GameStageBase GetStage(GameStageType type)
    {
        if (type == GameStageType.City)
            return _cityStage;
        if (type == GameStageType.World)
            return _worldStage;
        if (type == GameStageType.Battle)
            return _battleStage;
        if (type == GameStageType.Newbie)
            return _newbieStage;

        return null;
    }
    public GameStageType GetCurStageType
    {
        get
        {
            return _curType;
        }
    }

    public GameStageBase GetCurStage()
    {
        return _curStage;
    }

    /// <summary>
    /// Falls back to City for every previous type except World, including Battle, Newbie and None.
    /// </summary>
    public GameStageType BackStageType
    {
        get
        {
            if (_lastStageType == GameStageType.World)
            {
                return GameStageType.World;
            }

            return GameStageType.City;
        }
    }
    public GameStageType LastStageType
    {
        get
        {
            return _lastStageType;
        }
    }

    public void ChangeStage(GameStageType targetGameStageType)
    {
        DoChangeStage(targetGameStageType);
    }

    /// <summary>
    /// Returns to World with a Lua position request, re-enters Newbie without a fresh Begin, or
    /// otherwise goes to City unless City is already current.
    /// </summary>
    public void Back()
    {
        if (_lastStageType == GameStageType.World)
        {
            ChangeStage(GameStageType.World);
            // The map centre is cast to int before the Lua call, so (120.7, 45.2) becomes (120,
            // 45).
            Vector2 pos = Singleton<CacheMgr>.Instance.BigMap.MapCenterPos;
            Singleton<LuaMgr>.Instance.VoidCallFunc("DelaySwitchWorldPos", (int) pos.x, (int) pos.y);
        }
        else if (_lastStageType == GameStageType.Newbie)
        {
            // The Newbie path skips DoChangeStage, so Begin is not run again; only OnEnter runs,
            // which restores the saved newbie camera.
            if (_curStage != null)
            {
                _curStage.End();
                UnloadSceneButThis();
            }

            // The type is recorded after End has run, and _curType changes only after OnEnter,
            // matching the order in DoChangeStage.
            _lastStageType = _curType;
            _curStage = GetStage(GameStageType.Newbie);
            _curStage.OnEnter();
            _curType = GameStageType.Newbie;
        }
        else if(_curType != GameStageType.City)
        {
            //city 不能切换到city
            ChangeStage(GameStageType.City);
        }
    }

    /// <summary>
    /// End on the old stage must come before the type swap, and LastStageType is already updated
    /// when the new stage's Begin runs; WorldStage.Begin and OnSceneLoadDone read it.
    /// </summary>
    private void DoChangeStage(GameStageType targetGameStageType)
    {
        if (_curStage != null)
        {
            _curStage.End();
        }

        Debug.LogFormat("<color=#54A7D9>准备切换场景:{0}</color>", targetGameStageType.ToString());
        _lastStageType = _curType;

        _curStage = GetStage(targetGameStageType);
        _curType = targetGameStageType;
        _curStage.Begin();
        MonoBehaviourSingleton<SoundMgr>.Instance.PlaySceneSound(targetGameStageType);
    }

    /// <summary>
    /// The current stage ticks first, then QueueLoadMgr, then ModuleMgr, once per call.
    /// </summary>
    public void Update()
    {
        Profiler.BeginSample("[Debug] 1.1");
        if (_curStage != null)
        {
            _curStage.Update();
        }
        Profiler.EndSample();
        Profiler.BeginSample("[Debug] 1.1");

        Singleton<QueueLoadMgr>.Instance.Update();
        Profiler.EndSample();
        Profiler.BeginSample("[Debug] 1.1");
        Singleton<ModuleMgr>.Instance.OnUpdate();
        Profiler.EndSample();
    }

    // 除掉除新手外任意场景
    public void UnloadSceneButThis(string name = "start")
    {
        // The count is read once before the loop, and scenes are looked up by index within that
        // count.
        int sceneCount = SceneManager.sceneCount;

        for (int i = 0; i < sceneCount; i++)
        {
            Scene scene = SceneManager.GetSceneAt(i);

            if(scene.name == name)
            {
                continue;
            }

            // While NewbieAuto is unfinished, a scene named "newbie" is kept as well as the named
            // scene.
            if (scene.name == "newbie" && !Singleton<ModuleMgr>.Instance.NewbieAuto.Finished)
            {
                continue;
            }

            MonoBehaviourSingleton<ResMgr>.Instance.UnloadScene(scene);
        }
    }

    public void LateUpdate()
    {
        if (_curStage == null)
        {
            return;
        }
        _curStage.LateUpdate();
    }

    public void Destroy()
    {
    }

    public void OnLogout()
    {
    }
}

#region 场景细节

public class NewbieStage : GameStageBase
{
    /// <summary>
    /// Local-time stamp of the last timing log; it is set and used only when
    /// Debugger.EnableShowLoadInfo is on.
    /// </summary>
    private long _t;

    private AsyncOperation _loadAsyncOperation;

    /// <summary>
    /// Camera position and size saved by End and restored by OnEnter on the next Back into Newbie.
    /// </summary>
    private Vector3 pos;
    private float _orthographicSize; 

    public NewbieStage()
    {
        StageType = GameStageType.Newbie;
    }

    public override void Begin()
    {
        base.Begin();

        // Reset on every Begin so the completion path runs once per visit; _isInit is not reset
        // here, so first-visit-only loads stay skipped on later visits.
        this._isSendLoadDone = false;

        this._removed = false;
        this._loadComplete = false;
        this._loadAsyncOperation = null;
        _isSceneLoadDone = false;
        // Other scenes are unloaded before "newbie" is checked and loaded in single mode.
        Singleton<GameStageMachine>.Instance.UnloadSceneButThis();
        string sceneName = SceneManager.GetActiveScene().name;

        // Nothing is loaded when "newbie" is already active, so _loadAsyncOperation stays null and
        // Update runs LoadSceneDone at once on the scene already in place.
        if (!sceneName.Equals("newbie"))
        {
            if (Debugger.EnableShowLoadInfo) _t = Singleton<TimeUtil>.Instance.GetLocalTime();
            _loadAsyncOperation = SceneManager.LoadSceneAsync("newbie", LoadSceneMode.Single);
        }
    }

    /// <summary>
    /// Sets up the load queue, which QueueLoadMgr.Init resets first. It adds a setup task for the
    /// camera, pools and Login UI, then on the first visit only the map config and atlas tasks,
    /// then a finishing task. StartLoad runs once everything has been added.
    /// </summary>
    private void LoadSceneDone(LoadState loadState)
    {
        if (Debugger.EnableShowLoadInfo)
        {
            long t = Singleton<TimeUtil>.Instance.GetLocalTime();
            Debugger.LogFormat("加载新手场景时间:{0}", t - _t);
            _t = t;
        }
        Debug.Log("<color=#54A7D9>加载场景完成：newbie</color>");
        Singleton<QueueLoadMgr>.Instance.Init();
        Singleton<QueueLoadMgr>.Instance.AddLoadTask(new LoadTaskSingle(() =>
        {
            Singleton<ModuleMgr>.Instance.NewbieCamera.Init();
            PoolCenterMgr.Instance.Init();
            Singleton<LuaMgr>.Instance.LuaTableCallFunc("OnRemoveUI", "Login");
        }));

        if (!_isInit)
        {
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(Singleton<ConfigManager>.Instance.NewbieMap);
            Singleton<ModuleMgr>.Instance.NewbieMap.AddLoadMapAtlasTasks2Queue();
        }


        Singleton<QueueLoadMgr>.Instance.AddLoadTask(new LoadTaskSingle(() =>
        {
            Singleton<EffectMgr>.Instance.Init();
            // Calls the base OnEnter, not this class's override, so this path sets IsLoadSceneDone
            // and notifies Lua without restoring the saved camera.
            base.OnEnter();
            if (!_isInit)
            {
                _isInit = true;
            }
            // This is the signal Update waits for before it ticks pools and sends the load-done
            // notice.
            _loadComplete = true;
            
            if (Debugger.EnableShowLoadInfo)
            {
                long t = Singleton<TimeUtil>.Instance.GetLocalTime();
                Debugger.LogFormat("加载世界资源时间:{0}", (t - _t));
                _t = t;
            }
        }));

        Singleton<QueueLoadMgr>.Instance.StartLoad();
    }

    /// <summary>
    /// _loadComplete is set by the last queued task, and _removed is set from outside through
    /// MarkRemoved. _isInit lasts across visits, while _isSendLoadDone and _isSceneLoadDone guard
    /// one-shot steps in Update.
    /// </summary>
    private bool _loadComplete = false;
    private bool _removed = false;
    private bool _isInit = false;
    private bool _isSendLoadDone = false;
    private bool _isSceneLoadDone = false;

    public override void Update()
    {
        base.Update();

        // Nothing runs while an async scene load is still in progress; the first finished
        // frame runs LoadSceneDone exactly once, guarded by _isSceneLoadDone.
        if (_loadAsyncOperation != null && !_loadAsyncOperation.isDone)
        {
            return;
        }
        if (!_isSceneLoadDone)
        {
            LoadSceneDone(LoadState.Complete);
            _isSceneLoadDone = true;
        }
        // PoolCenterMgr is ticked only after the queue has finished, and stops for good once
        // MarkRemoved is called.
        if (_loadComplete && !_removed)
        {
            PoolCenterMgr.Instance.Update();
        }

        // Runs once per visit: the map is initialised, then the base OnSceneLoadDone reports to
        // Lua.
        if (_loadComplete && !_isSendLoadDone)
        {
            _isSendLoadDone = true;
            Singleton<ModuleMgr>.Instance.NewbieMap.InitMap();
            OnSceneLoadDone();
        }
    }

    public override void LateUpdate()
    {
    }
    public override void OnEnter()
    {
        // Both coordinates must be nonzero. Before the first End, pos is (0,0,0), so the camera
        // keeps its own setup; a saved (5, 0, -10) would also be skipped.
        if (pos.x != 0 && pos.y != 0)
        {
            Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.transform.position = pos;
            Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.orthographicSize = _orthographicSize;
        }
    }
    public override void End()
    {
        // Camera state is captured before OnLeave so that a later Back into Newbie can put the
        // view back.
        Vector3 temp = Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.transform.position;
        pos = new Vector3(temp.x, temp.y, temp.z);

        _orthographicSize = Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.orthographicSize;
        
        base.End();

        // End triggers the Lua leave callback itself, so callers of End do not call OnLeave.
        OnLeave();
    }

    public void MarkRemoved()
    {
        _removed = true;
    }
}
public class WorldStage : GameStageBase
{
    /// <summary>
    /// Realtime start of the load, used only for the timing log when EnableShowLoadInfo is on.
    /// </summary>
    private float _t = 0;
    /// <summary>
    /// The world scene prefab instance. It is loaded once and then only shown or hidden by
    /// LoadVirtualScene and End.
    /// </summary>
    private GameObject _sceneGo;

    public WorldStage()
    {
        StageType = GameStageType.World;
    }

    public override void Begin()
    {
        base.Begin();
        _isReady = false;
        // The camera manager stays not ready until the final queued task sets it again.
        Singleton<WorldCameraMgr>.Instance.IsReady = false;
        if (Debugger.EnableShowLoadInfo) _t = Time.realtimeSinceStartup;

        if (Singleton<GameStageMachine>.Instance.LastStageType == GameStageType.Battle )
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowUI", "HeroLoading");
        }

        Singleton<GameStageMachine>.Instance.UnloadSceneButThis();
        // No Unity scene is loaded for the world; setup continues right away with the prefab and
        // the task queue.
        LoadSceneDone(LoadState.Complete);
    }

    private void LoadSceneDone(LoadState loadState)
    {
        // The first visit loads the prefab through a callback, so LoadVirtualScene runs only when
        // the callback gives a non-null object. Later visits reuse the cached instance at once.
        if (_sceneGo == null)
        {
            var t = "Prefab/WorldScene";
            ResFunc.ReadSimpleRes<GameObject>(null,ResExtType.Prefab, t, null,(gameObject, reqID) =>
            {
                if (gameObject == null)
                {
                    return;
                }
                _sceneGo = gameObject;
                ResFunc.AddLifeRef(_sceneGo, t);
                // The prefab is put under "VirtualScene" and registered with WorldMgr only if that
                // object exists; otherwise it stays unparented.
                var parent = GameObject.Find("VirtualScene");
                if (parent != null)
                {
                    _sceneGo.transform.parent = parent.transform;
                    Singleton<WorldMgr>.Instance.TransWorldScene = _sceneGo.transform;
                }
                LoadVirtualScene();
            },true);
           
        }
        else
        {
            LoadVirtualScene();
        }
    }
   

    /// <summary>
    /// 加载完成
    /// </summary>
    private void LoadVirtualScene()
    {
        // Builds the queue: map config depending on the loader type, first-visit camera and pool
        // setup with atlases, then a final task that marks the stage ready. StartLoad runs after
        // all tasks are added.
        Singleton<WorldMgr>.Instance.InitScene();
        if (_sceneGo)
        {
            // Reactivates the instance that End hid on the previous visit.
            _sceneGo.gameObject.SetActive(true);
        }
        if (Debugger.EnableShowLoadInfo) Debugger.LogFormat("加载世界场景时间:{0}", Time.realtimeSinceStartup - _t);
        Debug.Log("<color=#54A7D9>加载场景完成：World</color>");
        Singleton<QueueLoadMgr>.Instance.Init();
        // Each config is queued only if LoaderHelper has not marked it read, and it is marked
        // right away, so it is queued once per run however often World is entered.
        if (Singleton<LoaderHelper>.Instance.m_LoaderType == LoaderHelper.LoaderType.Emperor)
        {
            if (!Singleton<LoaderHelper>.Instance.IsRead(LoaderHelper.LoaderType.Emperor))
            {
                Singleton<QueueLoadMgr>.Instance.AddLoadTask(Singleton<ConfigManager>.Instance.Emperor);
                Singleton<LoaderHelper>.Instance.SetRead(LoaderHelper.LoaderType.Emperor);
            }
        }
        else
        {
            if (!Singleton<LoaderHelper>.Instance.IsRead(LoaderHelper.LoaderType.BigMap))
            {
                Singleton<QueueLoadMgr>.Instance.AddLoadTask(Singleton<ConfigManager>.Instance.BigMap);
                Singleton<LoaderHelper>.Instance.SetRead(LoaderHelper.LoaderType.BigMap);
            }
        }
        if (!_isInit)
        {
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(new LoadTaskSingle(()=>
            {
                var mDicMapModel = Singleton<ConfigManager>.Instance.DicMapModel;

                Singleton<WorldCameraMgr>.Instance.Init();
                PoolCenterMgr.Instance.Init();
            }));

            Singleton<WorldResMgr>.Instance.AddLoadMapAtlasTasks2Queue();
           
        }
        Singleton<WonderHelper>.Instance.InitConfig();
        
        Singleton<QueueLoadMgr>.Instance.AddLoadTask(new LoadTaskSingle(() =>
        {
            Singleton<WorldCameraMgr>.Instance.IsReady = true;

            if (!_isInit)
            {
                Singleton<EffectMgr>.Instance.Init();
                // Both branches reset the map around the main city position truncated to int; only
                // the first visit also initialises effects and sets _isInit.
                Vector2 pos = Singleton<CacheMgr>.Instance.Role.MainCityPos;
                Singleton<WorldObjsMgr>.Instance.ResetMap((int)pos.x, (int)pos.y);
                _isInit = true;
            }
            else
            {
                Vector2 pos = Singleton<CacheMgr>.Instance.Role.MainCityPos;
                Singleton<WorldObjsMgr>.Instance.ResetMap((int)pos.x, (int)pos.y);
            }
            // WorldStage does not override OnEnter, so this sets IsLoadSceneDone and notifies Lua
            // before _isReady turns on the per-frame updates.
            OnEnter();

            _isReady = true;
            OnSceneLoadDone();
        }));

        Singleton<QueueLoadMgr>.Instance.StartLoad();
    }
    
    private bool _isReady = false;
    private bool _isInit = false;
    public override void Update()
    {
        base.Update();
        // All world managers are ticked only between the end of the final queued task and End.
        if (_isReady)
        {
            Profiler.BeginSample("[Debug]PoolCenterMgr");
            PoolCenterMgr.Instance.Update();
            Profiler.EndSample();
            Profiler.BeginSample("[Debug]WorldObjsMgr");
            Singleton<WorldObjsMgr>.Instance.OnUpdate();
            Profiler.EndSample();
            Profiler.BeginSample("[Debug]WorldCameraMgr");
            Singleton<WorldCameraMgr>.Instance.OnUpdate();
            Profiler.EndSample();
            Profiler.BeginSample("[Debug]WorldActionMgr");
            Singleton<WorldActionMgr>.Instance.OnUpdate();
            Profiler.EndSample();
            Profiler.BeginSample("[Debug]CommandDispather");
            CommandDispather.Instance.OnWorldUpdate();
            Profiler.EndSample();
        }
    }

    public override void LateUpdate()
    {
    }

    /// <summary>
    /// _isReady and the camera flag are cleared, the prefab is hidden rather than destroyed so the
    /// next Begin can reuse it, tiles are cleared, and then the Lua leave callback runs.
    /// </summary>
    public override void End()
    {
        base.End();
        _isReady = false;
        Singleton<WorldCameraMgr>.Instance.IsReady = false;
        if (_sceneGo)
        {
            _sceneGo.gameObject.SetActive(false);
        }
        Singleton<WorldCameraMgr>.Instance.IsElasticChange = false;
        Singleton<WorldMgr>.Instance.ClearAllTile();
        OnLeave();
    }

    /// <summary>
    /// Returns null until the first prefab load has completed.
    /// </summary>
    public GameObject GetVisualSceneGo()
    {
        return _sceneGo;
    }
}
#endregion
