/*
 * Runs the game's startup, login and per-frame loop. StartUp registers handlers for the init and
 * login events, creates the manager singletons under the manager root, shows the start panel on a
 * first run and hands off to GameResMgr. OnStartGameInit runs when StartGameInit is triggered; it
 * sets up Lua, caches, modules, config, network, sound and timers, then raises GameInitComplete
 * and sets _initd. Login goes through OnClickLoginGame, OnStartGameLogin and OnEnterGameRt, which
 * stores the server reply and picks a stage. OnUpdate and OnLateUpdate tick the stage machine and
 * subsystems only once _initd is true.
 */
using GameFramework.EventSystem;

using GameFramework;
using ElsaNo;
using System;
using UnityEngine;
using XLua;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;
/// <summary>
/// 游戏管理器
/// </summary>
public class GameMgr : Singleton<GameMgr>
{
	/// <summary>
	/// Becomes true only at the end of OnStartGameInit; until then both update methods return at
	/// once, and StartUp shows the start panel only while it is false.
	/// </summary>
	bool _initd = false;
	public GameState CurGameState = GameState.None;
//游戏开始启动整个过程 

	public GameMgr()
    {
		
    }
    //游戏启动
    public void StartUp()
    {
        //游戏相关初始化
		Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.StartGameInit, OnStartGameInit);
		Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.StartGameLogin, OnStartGameLogin);
		
		// The state moves StartUp, then UpdateVersion here, then Init when the init event fires,
		// then InGame in DoEnterGame.
		CurGameState = GameState.StartUp;
		MonoBehaviourSingleton<GameResMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform,"GameResMgr");
		MonoBehaviourSingleton<UpdateMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "UpdateMgr");
		MonoBehaviourSingleton<ResMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "ResMgr");
		MonoBehaviourSingleton<NetworkManager>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "NetworkManager");
		MonoBehaviourSingleton<LuaTimerMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "LuaTimerMgr");
		Singleton<InitLang>.Instance.Init(LanguageType.Chinese);
		//UI管理器初始化
		Singleton<UIMgr>.Instance.Init();
		if(!_initd) Singleton<UIMgr>.Instance.ShowUI(UIName.StartPanel);
		
		// InitMgr relies on the ResMgr instance created a few lines above.
		MonoBehaviourSingleton<ResMgr>.Instance.InitMgr();

		CurGameState = GameState.UpdateVersion;

		// StartUp never calls OnStartGameInit itself; that runs only when the StartGameInit event
		// is triggered.
		MonoBehaviourSingleton<GameResMgr>.Instance.StartUp();
    }

	//游戏初始化
	void OnStartGameInit()
	{
		// The state is set before the guard, so a repeat trigger after setup reports Init without
		// running any setup again.
		CurGameState = GameState.Init;
		if (_initd) return;
		
		Profiler.BeginSample("[Debug]GameMgr:OnInit  LuaMgr.Instance.Init()");
		Singleton<LuaMgr>.Instance.Init();
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  MathUtil.Instance.Init()");
		MathUtil.Instance.Init();
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr:OnInit  CacheMgr.Instance.Init()");
		Singleton<CacheMgr>.Instance.Init();
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  ModuleMgr.Instance.Init()");
		Singleton<ModuleMgr>.Instance.Init();
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr:OnInit  ConfigManager.Instance.Init()");
		Singleton<ConfigManager>.Instance.Init();
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  NetworkManager.Instance.Init()");
		MonoBehaviourSingleton<NetworkManager>.Instance.Init();
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  SoundMgr.CreateInstance(true)");
		// SoundMgr has to exist before its Init and PlayLoginBg calls below.
		MonoBehaviourSingleton<SoundMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "SoundMgr");
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  SoundMgr.Instance.Init()");
		MonoBehaviourSingleton<SoundMgr>.Instance.Init();
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  TimeScaleMgr.CreateInstance(true)");
		MonoBehaviourSingleton<TimeScaleMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "TimeScaleMgr");
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  ModelTimerMgr.CreateInstance(true)");
		MonoBehaviourSingleton<ModelTimerMgr>.CreateInstance(false, GameMain.Instance.GoManagerRoot.transform, "ModelTimerMgr");
		Profiler.EndSample();

		Profiler.BeginSample("[Debug]GameMgr:OnInit  SoundMgr.Instance.PlayLoginBg()");
		MonoBehaviourSingleton<SoundMgr>.Instance.PlayLoginBg();
		Profiler.EndSample();
		
		// Listeners of GameInitComplete run before ScreenTouchEffect exists and before _initd is
		// set, so OnUpdate still skips during them.
		Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.GameInitComplete);

		MonoBehaviourSingleton<ScreenTouchEffect>.CreateInstance(true,null,null);
		MonoBehaviourSingleton<ScreenTouchEffect>.Instance.Init();
		_initd = true;
	}

    //开始进入登陆界面
    public void OnStartGame()
    {
		Singleton<LuaMgr>.Instance.CallFunc("Game.Start");
    }

	//点击登陆
	public void OnClickLoginGame(string ip, int port)
	{
		MonoBehaviourSingleton<NetworkManager>.Instance.SendConnect(ip, port);
	}

	void OnStartGameLogin()
	{
		Singleton<LuaMgr>.Instance.CallFunc("CsCallGame.ReqLogin");
		
		// Set to 2 after the Lua login request; OnEnterGameRt later sets it to 3.
		NetworkManager.LoginState = 2;
	}

	//请求登陆成功
	public void OnEnterGameRt(XLua.LuaTable enterGameRt)
	{
		NetworkManager.LoginState = 3;
		// The reply is stored before the EnterGameRt event and before DoEnterGame, which reads the
		// guide flag from the same Role.
		Singleton<CacheMgr>.Instance.Role.EnterGameRt = enterGameRt;

		Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.EnterGameRt);

		DoEnterGame();
	}

	//开始进入游戏场景
	void DoEnterGame()
	{
		CurGameState = GameState.InGame;
				// In the start scene, a player in the guide goes to Newbie unless already there. A
				// player not in the guide goes to City unless the stage is City or World, in which
				// case the current stage's ReLogin runs. Example: start scene, not in guide, stage
				// World gives ReLogin. In any other scene, the reconnect is logged and ReLogin
				// runs.
				if (SceneManager.GetActiveScene().name.Equals("start"))
				{
					bool isingud = (bool)Singleton<CacheMgr>.Instance.Role.IsInGuide();
						
					if (isingud)
					{
						if(Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.Newbie)
							Singleton<GameStageMachine>.Instance.ChangeStage(GameStageType.Newbie);
					}
					else if(Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.City 
					        && Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.World)
					{
						Singleton<GameStageMachine>.Instance.ChangeStage(GameStageType.City);
					}
				else
				{
					Singleton<GameStageMachine>.Instance.GetCurStage().ReLogin();
				}
			}
			else
			{
				Debugger.LogFormat("{0}断线重新登陆",DateTime.Now);
				Singleton<GameStageMachine>.Instance.GetCurStage().ReLogin();
			}
	}

    //游戏每帧刷新
    public void OnUpdate()
    {
		if(!_initd) return;
	
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate");
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 1");
		// The stage machine ticks first each frame, ahead of timers, entities, messages, effects
		// and loading, which all get the same deltaTime.
		Singleton<GameStageMachine>.Instance.Update();
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 2");
		MonoBehaviourSingleton<ModelTimerMgr>.Instance.UpTimer(UnityEngine.Time.deltaTime);
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 3");
		Singleton<BattleEntityFactory>.Instance.OnUpdate(Time.deltaTime);
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 4");
		Singleton<EntityMessageDispatcher>.Instance.OnUpdate(Time.deltaTime);
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 5");
		Singleton<SpEffectMgr>.Instance.OnUpdate(Time.deltaTime);
		Profiler.EndSample();
		
		Profiler.BeginSample("[Debug]GameMgr.OnUpdate 6");
		Singleton<LoadingMgr>.Instance.OnUpdate(Time.deltaTime);
		Profiler.EndSample();
		
		Profiler.EndSample();
    }

    public void OnLateUpdate()
    {
		if(!_initd) return;
	
		// Also guarded by _initd, so the stage machine gets LateUpdate only after setup has
		// finished.
		Singleton<GameStageMachine>.Instance.LateUpdate();
    }

}
