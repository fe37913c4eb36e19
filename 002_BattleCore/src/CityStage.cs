/*
 * Runs the inner city as a game stage. It chains the prefab load, a queued resource load, and the
 * manager setup, then marks the stage ready. The scene prefab is kept between visits: End only
 * hides it. _isInit is never reset, so the queued loads run only on the first entry. Later entries
 * go straight to setup.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class CityStage : GameStageBase
{
    private GameObject _sceneGo = null;
    private bool _isInit = false;
    /// <summary>
    /// Gates Update until the load chain completes; End clears it again.
    /// </summary>
    private bool _isReady = false;

    public CityStage()
    {
        StageType = GameStageType.City;
    }

    public override void Begin()
    {
        base.Begin();
        _isReady = false;
        // Coming back from a battle shows the hero loading UI while the city reloads.
        if (Singleton<GameStageMachine>.Instance.LastStageType == GameStageType.Battle)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowUI", "HeroLoading");
        }
        if (Debugger.EnableShowLoadInfo)
        {
            _t = Time.realtimeSinceStartup;
        }

        Singleton<GameStageMachine>.Instance.UnloadSceneButThis("start");

        // Called directly with Complete because no Unity scene is loaded here; the city is a
        // prefab.
        LoadSceneDone(ElsaNo.LoadState.Complete);
    }

    private float _t;

    private void LoadSceneDone(ElsaNo.LoadState loadState)
    {
        if (_sceneGo == null)
        {

            Profiler.BeginSample("[Debug]CityStage.LoadSceneDone LoadScenePrefab");
            var nPath = "Prefab/CityScene";
            ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, nPath, null, (gameObject, reqID) =>
            {
                if (Debugger.EnableShowLoadInfo)
                {
                    Debugger.LogFormat("首次加载内城场景Prefab时间:{0}", Time.realtimeSinceStartup - _t);
                }

                // A null prefab stops the chain, so _isReady stays false and Update does nothing.
                if (gameObject == null) return;
                _sceneGo = gameObject;
                ResFunc.AddLifeRef(_sceneGo, nPath);

                // If an object named VirtualScene exists, the prefab is parented under it;
                // otherwise it stays at root.
                var virtualSceneGo = GameObject.Find("VirtualScene");
                if (virtualSceneGo != null)
                {
                    _sceneGo.transform.parent = virtualSceneGo.transform;
                }

                LoadVirtualSceneDone();
            }, true);
        }
        else
        {
            LoadVirtualSceneDone();
        }
    }

    private void LoadVirtualSceneDone()
    {
        if (_sceneGo != null)
        {
            _sceneGo.SetActive(true);
        }

        if (!_isInit)
        {
            Singleton<QueueLoadMgr>.Instance.Init();
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(new Assets.Script.Load.LoadTaskSingle(() =>
            {
                Singleton<InnerCityResMgr>.Instance.LoadBuildingCollider();
            }, false));

            Singleton<InnerCityResMgr>.Instance.AddLoadInnerCityAtlasTasks2Queue();
            // Queued last, so it runs after the collider and atlas tasks and only then marks init
            // done and finishes setup.
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(new Assets.Script.Load.LoadTaskSingle(() =>
            {
                _isInit = true;

                LoadSceneResDone();
            }, false));
            Singleton<QueueLoadMgr>.Instance.StartLoad();
        }
        else
        {
            LoadSceneResDone();
        }
    }

    private void LoadSceneResDone()
    {
        if (_sceneGo != null)
        {
            _sceneGo.SetActive(true);
        }

        FairyGUI.StageCamera.CheckMainCamera();
        Singleton<InnerCityMgr>.Instance.Init();

        _isReady = true;

        base.OnSceneLoadDone();

        base.OnEnter();
    }

    public override void Update()
    {
        if (!_isReady) return;

        base.Update();

        Singleton<InnerCityMgr>.Instance.Update();
    }

    public override void LateUpdate()
    {
        // Unlike Update, this is not gated by _isReady.
        Singleton<InnerCityMgr>.Instance.LateUpdate();
    }

    public override void End()
    {
        //隐藏，而不是删除
        if (_sceneGo) _sceneGo.gameObject.SetActive(false);
        base.End();

        base.OnLeave();

        Singleton<InnerCityMgr>.Instance.Clear();

        _isReady = false;
    }
}
