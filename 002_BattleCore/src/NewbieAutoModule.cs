/*
 * Runs the newbie tutorial as a fixed list of "Name:param" steps. InitConfig clears Finished, maps
 * each step name to a handler and subscribes to the troop-touch and boss-death events. It then
 * fills the list and starts it. StepFinish moves _nowIdx on by one and calls the handler for that
 * entry. Some handlers call StepFinish at once, while others wait for a later signal: FinishStory,
 * the end of the video, a timer after a troop touch or boss death, or the screen effect's timer.
 * NewbieFinish sets Finished, which stops all further steps, and FinishAll calls it to skip the
 * rest.
 */
using game.main;
using System.Collections.Generic;
using FairyGUI;
using GameFramework.EventSystem;
using UnityEngine;
using UnityEngine.Video;
public class NewbieAutoModule : BaseModule
{
    /// <summary>
    /// Set by InitConfig from the "ScreenEffect" child of the "map" object. AddEffect uses it
    /// without a null check, so AddEffect is valid only after InitConfig.
    /// </summary>
    Transform _effGo;

    /// <summary>
    /// Starts true, so StepFinish and the touch and boss handlers do nothing until InitConfig
    /// clears it.
    /// </summary>
    public bool Finished = true;

    public delegate void CallbackFunc(string param);

    private Dictionary<string, CallbackFunc> _dicFunc = new Dictionary<string, CallbackFunc>();
    private List<string> _listCfg = new List<string>();

    /// <summary>
    /// Starts at -1 so that the first StepFinish lands on entry 0.
    /// </summary>
    private int _nowIdx = -1;

    /// <summary>
    /// OnVideoFinish acts only while this is true. NewbieFinish clears it, so skipping during the
    /// video stops the video callback from moving the steps on.
    /// </summary>
    public bool PlayingMP4 = false;     //解锁视频

    public override void OnInit()
    { }

    public void OnLeaveScene()
    {
        // Listeners are removed only outside the Newbie and Battle stages. If they stay, the
        // Finished checks in their handlers still stop them from acting.
        if (GameLuaCaller.GetStageType() != GameStageType.Newbie &&
            GameLuaCaller.GetStageType() != GameStageType.Battle)
        {
            Singleton<GameEventMgr>.Instance.RemoveEvent(GameEventType.TROOP_TOUCH, OnFirstTouch);
            Singleton<GameEventMgr>.Instance.RemoveEvent(GameEventType.HEROFIGHT_OVER, OnBossDie);
        }
    }

    void InitOnStart()
    {
        _dicFunc.Clear();
        _dicFunc["InitMapPos"] = Singleton<ModuleMgr>.Instance.NewbieMap.InitMapPos;
        _dicFunc["StartAutoMove"] = Singleton<ModuleMgr>.Instance.NewbieCamera.StartAutoMove;
        _dicFunc["DoTweenFar"] = Singleton<ModuleMgr>.Instance.NewbieCamera.DoTweenFar;
        _dicFunc["StartBattle"] = Singleton<ModuleMgr>.Instance.NewbieCamera.StartBattle;
        _dicFunc["ShowArmyBattle"] = ShowArmyBattle;
        _dicFunc["ShowHeroBattle"] = ShowHeroBattle;
        _dicFunc["ShowStory"] = ShowStory;
        _dicFunc["PauseArmyBattle"] = PauseArmyBattle;
        _dicFunc["PauseHeroBattle"] = PauseHeroBattle;
        _dicFunc["ArmyBattleExit"] = ArmyBattleExit;
        _dicFunc["RunClientScripts"] = RunClientScripts;
        _dicFunc["PlayMP4"] = PlayMP4;
        _dicFunc["NewbieFinish"] = NewbieFinish;
        _dicFunc["AddEffect"] = AddEffect;

        // These two events drive the steps that wait for a battle moment.
        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.TROOP_TOUCH, OnFirstTouch);
        Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.HEROFIGHT_OVER, OnBossDie);
    }

    /// <summary>
    /// 呼叫自动化配置
    /// </summary>
    public void InitConfig()
    {
        //初始化变量
        Finished = false;
        InitOnStart();
        //作废内容隐藏
        GameObject slgGo = GameObject.Find("map");
        // The scene must contain an object named "map", or this line throws.
        _effGo = slgGo.transform.Find("ScreenEffect");
        if (_effGo)
        {
            Transform fire = _effGo.transform.Find("Fire");
            if (fire != null)
            {
                fire.gameObject.SetActive(false);
            }
        }

        _listCfg.Clear();
        // Each entry is split at ':' into a handler name and a parameter string passed as is.
        // Every name must be a key of _dicFunc, because the lookup throws on unknown names.
        _listCfg.Add("PlayMP4:1");
        _listCfg.Add("ShowStory:3");
        _listCfg.Add("ShowHeroBattle:Text/heroFightFirst");
        _listCfg.Add("ShowStory:4");
        _listCfg.Add("StartBattle:1,8,0.2");
        _listCfg.Add("StartAutoMove:0");
        _listCfg.Add("DoTweenFar:3,4.6");
        _listCfg.Add("ShowStory:5");
        _listCfg.Add("StartBattle:2,3,3");
        _listCfg.Add("ShowArmyBattle:0");
        _listCfg.Add("PauseArmyBattle:0");
        _listCfg.Add("ShowStory:7");
        _listCfg.Add("ArmyBattleExit:0");
        _listCfg.Add("ShowHeroBattle:Text/heroFightGuideJson");
        _listCfg.Add("PauseHeroBattle:0");
        _listCfg.Add("ShowStory:8");
        _listCfg.Add("PauseHeroBattle:1");
        _listCfg.Add("NewbieFinish:0");

        _nowIdx = -1;
        StepFinish();
    }
    /// <summary>
    /// 快速跳过
    /// </summary>
    public void FinishAll()
    {
        NewbieFinish(null);
    }
    /// <summary>
    /// 本步骤完毕
    /// </summary>
    public void StepFinish()
    {
        if (Finished)
        {
			return;
		}
        // The index moves on before the bounds check. Past the end, nothing runs.
        _nowIdx++;

        if (_listCfg.Count > _nowIdx)
        {
            if (_listCfg[_nowIdx] != null)
            {
                string[] strs = _listCfg[_nowIdx].Split(':');
                // An entry without exactly one ':' calls no handler and does not call StepFinish,
                // so the sequence stops at that entry.
                if (strs.Length == 2)
                {
                    CallbackFunc func = _dicFunc[strs[0]];
                    if (func != null)
                    {
                        func(strs[1]);
                    }
                }
            }
        }
    }
    //显示战报
    void ShowArmyBattle(string param)
    {
        GameLuaCaller.PlayGuideJson(); 
        Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.transform.gameObject.SetActive(false);
    }
    //显示小兵战
    void ShowHeroBattle(string param)
    {
        Singleton<ModuleMgr>.Instance.NewbieCamera.MapCamera.transform.gameObject.SetActive(true);
        GameLuaCaller.PlayGuideHeroFight(param);
    }
    //停止战报
    void PauseArmyBattle(string param)
    {
        // The parameter is used as the time scale, so "0" sets it to 0. The step then ends at
        // once.
        GameLuaCaller.ChangeSlgTimeScale(int.Parse(param));
        StepFinish();
    }
    //停止小兵战
    void PauseHeroBattle(string param)
    {
        // A parameter of "0" pauses and "1" resumes, and either way the step ends at once.
        GameLuaCaller.Pause(int.Parse(param)==0);
        StepFinish();
    }
    //显示对话
    void ShowStory(string param)
    {
		// This step does not call StepFinish. The sequence waits for FinishStory.
		GameLuaCaller.PlayTalk(int.Parse(param));
    }
    //结束战斗战报
    void ArmyBattleExit(string param)
    {
		MonoBehaviourSingleton<SlgLogic>.Instance.OnExit();
        StepFinish();
    }
    //客户端自行执行的脚本
    void RunClientScripts(string param)
    {
        MonoBehaviourSingleton<SlgLogic>.Instance.OnExit();
        StepFinish();
    }

    public void FinishStory()
    {
        StepFinish();
    }
    //士兵战斗开始
    void OnFirstTouch()
    {
        if (Finished)
        {
			return;
		}
        Debug.Log("小兵战碰撞");
        // The step ends two seconds later, once, and only if the stage is still Newbie or Battle
        // at that time.
        Timers.inst.Add(2f, 1, (object param) =>
        {
            if (GameLuaCaller.GetStageType() != GameStageType.Newbie && GameLuaCaller.GetStageType() != GameStageType.Battle)
            {
                return;
            }
            StepFinish();
        });
    }
    //Boss死亡
    void OnBossDie()
    {
        if (Finished)
        {
			return;
		}
        Debug.Log("Boss死亡");
        Timers.inst.Add(0.5f, 1, (object param) =>
        {
            if (GameLuaCaller.GetStageType() != GameStageType.Newbie && GameLuaCaller.GetStageType() != GameStageType.Battle)
            {
                return;
            }
            StepFinish();
        });
    }

    //新手引导完毕
    void NewbieFinish(string param)
    {
        // Finished is set first, so any timer or video callback still pending reaches StepFinish
        // and returns there.
        Finished = true;
        PlayingMP4 = false;
        Singleton<ModuleMgr>.Instance.NewbieMap.FinishNewbie();
        Singleton<ModuleMgr>.Instance.NewbieMap.ClearAllTiles();
        //清除战斗中创建的View;
        PoolCenterMgr.Instance.DestroyAll();
        Singleton<ModuleMgr>.Instance.NewbieAuto.OnLeaveScene();
        Singleton<ModuleMgr>.Instance.NormalStory.QuitTalk();
        Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowGuideSkip", 0);
    }
    //出现特效
    public void AddEffect(string param)
    {
        // If the "ChgScreen" child is missing, no timer is set and the step never ends.
        Transform chgScreen = _effGo.transform.Find("ChgScreen");
        if (chgScreen != null)
        {
            chgScreen.gameObject.SetActive(true);
            Timers.inst.Add(0.8f, 1, (object timerParam) =>
            {
                // Unlike the touch and boss timers, this one allows only the Newbie stage.
                if (GameLuaCaller.GetStageType() != GameStageType.Newbie)
                {
                    return;
                }
				StepFinish();
			});
        }
    }

    //先播MP4，然后播解锁特效
    void PlayMP4(string param)
    {
		PlayingMP4 = true;
        Singleton<LuaMgr>.Instance.VoidCallFunc("OnShowGuideSkip", 1);
        // The volume set to 0 here is set back to the music volume in OnVideoFinish.
        GameLuaCaller.SetSoundVolume(1, 0f);
        GameObject goVideoPlayer = GameObject.Find("Video");
        // Without a "Video" object or a VideoPlayer on it, the step ends at once, so the tutorial
        // does not wait for a video that cannot play.
        if (goVideoPlayer == null)
        {
            StepFinish();
            return;
        }
        VideoPlayer vp = goVideoPlayer.GetComponent<VideoPlayer>();
		if (vp == null)
        {
            goVideoPlayer.SetActive(false);
			StepFinish();
			return;
		}
        vp.Play();
        vp.loopPointReached += OnVideoFinish;
    }
    public void OnVideoFinish(VideoPlayer source)
    {
        // A finish event that arrives after a skip or after NewbieFinish is ignored.
        if (!PlayingMP4)
        {
            return;
        }
        GameLuaCaller.SetSoundVolume(1, MonoBehaviourSingleton<SoundMgr>.Instance.bgmVolume);
        GameLuaCaller.PlaySound(100004);
        GameObject goVideoPlayer = GameObject.Find("Video");
        if (goVideoPlayer != null)
        {
            goVideoPlayer.SetActive(false);
        }
        if (_effGo != null)
        {
            Transform fire = _effGo.transform.Find("Fire");
            if (fire != null)
            {
                fire.gameObject.SetActive(false);
            }
        }
        PlayingMP4 = false;
        StepFinish();
    }
}
