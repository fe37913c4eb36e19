/*
 * Runs a battle as a game stage: it starts the battle scene load, starts the SLG or hero battle
 * logic once the scene is in, and begins play only after loading has finished. Progress is split
 * into two parts: the scene counts for up to 0.8, and each of two other signals adds 0.1. These
 * signals are the UI step and the POOL_FINISH event subscribed in the constructor. Update polls
 * the total and calls OnLoadFinish once. Begin must run before the load callbacks, because they
 * read the report cached in _pVo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework.EventSystem;
using ElsaNo;
using game.main;

public class BattleStage : GameStageBase
{
    AsyncOperation _asyncOperation;

    /// <summary>
    /// Scene share of loading progress, capped at 0.8 so scene loading alone cannot complete the
    /// load.
    /// </summary>
    float _fSceneProgress = 0;
    float _fOtherProgress = 0;

    bool _bLoadDone = false;

    float _fTime = 0;

    BattleVo _pVo = null;

    /// <summary>
    /// Placeholder owner passed to ResFunc.AddLifeRef for the scene resource; End drops it.
    /// </summary>
    object _sceneAB = null;

    public BattleStage()
    {
        StageType = GameStageType.Battle;

        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.POOL_FINISH, OnLoad_BattleRes);
    }

    public override void Begin()
    {
        base.Begin();

       
        Singleton<GameStageMachine>.Instance.UnloadSceneButThis("start");
        
        _fOtherProgress = 0;
        _fSceneProgress = 0.0f;
        _bLoadDone      = false;

        _pVo = ModuleMgr.Instance.BatReport.GetPlayingVO();
        
        string sName = SceneManager.GetActiveScene().name;

        Debug.Log("<color=#72FF00FF>加载战斗场景</color>  " + sName);
        

        // The battle scene is loaded additively only if it is not already the active scene;
        // otherwise the done callback runs at once.
        if (sName != _pVo.SceneVo.scene)
        {

            ResFunc.ReadScene(_pVo.SceneVo.scene, OnLoad_SceneProgress, OnLoad_SceneDone, LoadSceneMode.Additive);
        }
        else
        {
            OnLoad_SceneDone(LoadState.Complete);
        }

        _fTime = 0f;

        if (_pVo.BType == BattleReportModule.BattleType.Slg)
        {
            BattleLua.CreateSlgLoading(JsonUtility.FromJson<SlgFightReport>(_pVo.SlgReport));
        }
        else if (_pVo.BType == BattleReportModule.BattleType.Hero)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowUI", "HeroLoading");
        }

        SoundMgr.Instance.bgmVolume = 0.0f;
    }

    void OnLoad_SceneProgress(float progress)
    {
        // Scales raw scene progress into the 0 to 0.8 band, e.g. 0.5 becomes 0.4.
        _fSceneProgress = progress * 0.8f;
    }

    void OnLoad_SceneDone(LoadState loadState)
    {
        base.OnEnter();

        _sceneAB = new object();

        ResFunc.AddLifeRef(_sceneAB, _pVo.SceneVo.scene);

        _fSceneProgress = 0.8f;

        if (_pVo.BType == BattleReportModule.BattleType.Slg)
        {
            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 1.0f);
            MonoBehaviourSingleton<SlgLogic>.CreateInstance();
            // An empty report string makes SlgLogic start with a null report instead of a parsed
            // one.
            if (string.IsNullOrEmpty(_pVo.SlgReport))
            {
                MonoBehaviourSingleton<SlgLogic>.Instance.Init(null, _pVo);
            }
            else
            {
                SlgFightReport tSlgReport = JsonUtility.FromJson<SlgFightReport>(_pVo.SlgReport);

                MonoBehaviourSingleton<SlgLogic>.Instance.Init(tSlgReport, _pVo);
            }
        }
        else if (_pVo.BType == BattleReportModule.BattleType.Hero)
        {
            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, 1.0f);

            // Any running HeroLogic is exited first. The new one is created after a one second
            // timer, and only if no instance exists by then.
            if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
            {
                MonoBehaviourSingleton<HeroLogic>.Instance.Exit();
            }


            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
            {
                if (MonoBehaviourSingleton<HeroLogic>.Instance == null)
                {
                    MonoBehaviourSingleton<ServerLogic>.CreateInstance();
                    MonoBehaviourSingleton<ServerLogic>.Instance.Init(_pVo);


                    MonoBehaviourSingleton<HeroLogic>.CreateInstance();
                    if (MonoBehaviourSingleton<HeroLogic>.Instance.BInit == false)
                    {
                        MonoBehaviourSingleton<HeroLogic>.Instance.Init(_pVo);
                    }
                }
              
            }, 1f, "");
        }

        OnLoad_UiDone();
    }

    public override void End()
    {
        base.End();

        base.OnLeave();


        _sceneAB = null;
    }

    public void OnLoad_UiDone()
    {
        // One of two 0.1 shares. With the scene at 0.8, both this share and the battle resource
        // event are needed to reach 1.0.
        _fOtherProgress += 0.1f;
    }

    public void OnLoad_BattleRes()
    {
        _fOtherProgress += 0.1f;
    }

    public void OnLoadFinish()
    {
        base.OnSceneLoadDone();
        
        SoundMgr.Instance.bgmVolume = SoundMgr.Instance.bgmVolume;
        SoundMgr.Instance.PlaySound(_pVo.SceneVo.music);

        if (_pVo.BType == BattleReportModule.BattleType.Slg)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnRemoveUI", "SlgLoading");
            
            MonoBehaviourSingleton<SlgLogic>.Instance.StartSlg();
        }
        else if (_pVo.BType == BattleReportModule.BattleType.Hero)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("OnRemoveUI", "HeroLoading");

            MonoBehaviourSingleton<HeroLogic>.Instance.OnAllResOver();
        }
    }

    public override void Update()
    {
        base.Update();

        if (_bLoadDone == true)
        {
            return;
        }

        // Play does not start earlier than three seconds of accumulated frame time, even if
        // loading finishes sooner.
        _fTime += Time.deltaTime;

        if (_fTime < 3)
        {
            return;
        }

        // For example, 0.8 plus 0.1 plus 0.1 sets _bLoadDone, so OnLoadFinish fires only once for
        // each Begin.
        if (_fOtherProgress + _fSceneProgress >= 1.0f)
        {
            _bLoadDone = true;

            OnLoadFinish();
        }
    }
}
