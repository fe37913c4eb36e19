/*
 * Static facade that Lua scripts call into through XLua, covering SLG and hero battles, stage
 * switching, world map queries, timers, sound, effects, HUDs, tutorial playback and a few
 * utilities. Most methods forward to a Singleton or MonoBehaviourSingleton manager, passing Lua
 * tables and functions through unchanged. Managers tied to a scene, such as HeroLogic, SlgLogic,
 * ServerLogic and SoundMgr, are checked for null in many methods, so those calls do nothing when
 * the manager is absent. Several methods combine manager calls in a set order, for example exiting
 * a battle before stepping the stage machine back.
 */
using Client2server;
using FairyGUI;
using GameFramework;
using ElsaNo;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using GameFramework.EventSystem;
using System.Text;

[LuaCallCSharp(XLua.GenFlag.No)]
public class GameLuaCaller
{
    #region Slg战斗相关接口
    public static void PlaySlg(int reportId)
    {
        Singleton<ModuleMgr>.Instance.BatReport.PlaySlg(reportId);
    }

    public static void PlaySlgGaiYa()
    {
        Singleton<ModuleMgr>.Instance.BatReport.PlaySlgGaiYa();
    }

    /// <summary>
    /// Overload of the numeric PlaySlg: a string argument is taken as a JSON battle report rather
    /// than a report id.
    /// </summary>
    public static void PlaySlg(string strJson)
    {
        Singleton<ModuleMgr>.Instance.BatReport.PlaySlgByString(strJson);
    }

    public static void SendMsg105(LuaTable customData)
    {
        Singleton<ModuleMgr>.Instance.BatReport.SendMsg105(customData);
    }

    public static void PlayHeroFight(int type, int id)
    {
        // Only type 2 starts a fight; every other type is ignored silently.
        if (type == 2)
        {
            Singleton<ModuleMgr>.Instance.BatReport.Play1471Fight(id);
        }
    }

    public static void ChangeSlgTimeScale(float value)
    {
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, value);
    }

    public static void RestSlgFight()
    {
        MonoBehaviourSingleton<SlgLogic>.Instance.Rest();
    }
    
    public static void ExitSlgFight()
    {
        // Returns early when no SlgLogic exists, so calling this outside an SLG battle does
        // nothing, including no stage change.
        if (MonoBehaviourSingleton<SlgLogic>.Instance == null)
            return;
        MonoBehaviourSingleton<SlgLogic>.Instance.OnExit();
        // The stage goes back 0.3 s after OnExit, on a timer of the Others time model rather than
        // the SlgBattle one.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
        {
            Singleton<GameStageMachine>.Instance.Back();
        }, 0.3f);
    }

    public static void AddBattleHud(FairyGUI.GObject hudObj, GameObject dstObj, Vector3 offset)
    {
        Singleton<HudMgr>.Instance.AddBattleHud(hudObj, dstObj, offset);
    }

    public static void DelBattleHud(FairyGUI.GObject hudObj)
    {
        Singleton<HudMgr>.Instance.DelBattleHud(hudObj);
    }

    public static void AddStableHud(FairyGUI.GObject hudObj, GameObject dstObj)
    {
        Singleton<HudMgr>.Instance.AddStableHud(hudObj, dstObj);
    }

    public static void DelStableHud(FairyGUI.GObject hudObj)
    {
        Singleton<HudMgr>.Instance.DelStableHud(hudObj);
    }

    public static GameObject GetHeroGo(long heroId)
    {
        // Returns null both when HeroLogic is absent and when no entity matches heroId, so Lua
        // must handle nil.
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            var heroEntity = MonoBehaviourSingleton<HeroLogic>.Instance.GetHeroEntity(heroId);
            if (heroEntity != null)
                return heroEntity.GoRoot;
        }
        return null;
    }

    public static void ChangeHeroTimeScale(float value)
    {
        // Hero and HeroGhost scales are always changed together so both stay at the same speed;
        // HeroLogic is then told the new value when it exists.
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, value);
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.HeroGhost, value);

        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            MonoBehaviourSingleton<HeroLogic>.Instance.UISetTimeScale(value);
        }
    }

    public static void Pause(bool bPause)
    {
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            // Pausing sets both the Hero and HeroGhost scales to 0; resuming sets them to
            // HeroLogic.SetTimeScale. Nothing happens when HeroLogic is absent.
            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(
                    TimeModel.Hero,
                    bPause ? 0 : MonoBehaviourSingleton<HeroLogic>.Instance.SetTimeScale
            );

            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(
                    TimeModel.HeroGhost,
                    bPause ? 0 : MonoBehaviourSingleton<HeroLogic>.Instance.SetTimeScale
            );
        }
    }

    public static void RestHeroFight()
    {
        // Resets the server side first, then the hero logic, and only then calls Play, so the
        // fight restarts from a reset state.
        if (MonoBehaviourSingleton<ServerLogic>.Instance != null)
            MonoBehaviourSingleton<ServerLogic>.Instance.Rest();

        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            MonoBehaviourSingleton<HeroLogic>.Instance.Rest();
            MonoBehaviourSingleton<HeroLogic>.Instance.Play();
        }
    }

    public static void ExitHeroFight()
    {
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            MonoBehaviourSingleton<HeroLogic>.Instance.Exit();
        }

        // The stage machine steps back even when HeroLogic is missing.
        Singleton<GameStageMachine>.Instance.Back();
    }

    public static void RunEndHeroFight()
    {
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            MonoBehaviourSingleton<HeroLogic>.Instance.OnClkExitBtn();
        }
    }

    public static void PlayHeroFight()
    {
        if (MonoBehaviourSingleton<HeroLogic>.Instance != null)
        {
            MonoBehaviourSingleton<HeroLogic>.Instance.Play();
        }
    }

    public static void MoveCity(int posX, int posY)
    {
        // The target tile id is stored in the big-map cache before the lookup, so it stays set
        // even when no tile data is found.
        Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId = MapUtil.GetTileId(posX, posY);
        NewEveryLandInfo moveCityIn = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(Singleton<CacheMgr>.Instance.BigMap.MoveCityInTileId);
        if (moveCityIn != null)
        {
            // The tile id is rebuilt from the coordinates stored in the tile data, not from posX
            // and posY.
            int tileId = MapUtil.GetTileId(moveCityIn.X, moveCityIn.Y);
            Singleton<WorldObjsMgr>.Instance.MoveCityIn(tileId);
        }
    }

    public static int GetWeekHourSec(int weekDay, int hour)
    {
        return Singleton<TimeUtil>.Instance.GetWeekHourSec(weekDay, hour);
    }

    public static void DelRole(int id)
    {
        Singleton<BattleEntityFactory>.Instance.DestroyEntity(id);
    }

    public static void OnTestSlg(string json, bool isWall, bool isGaiYa)
    {
        Singleton<ModuleMgr>.Instance.BatReport.OnTestSlgFight(json, isWall, isGaiYa);
    }

    public static void PlayGuideJson()
    {
        string strCfg = "Text/slgGuideJson";
        // Loads the guide report asynchronously; the callback decodes it as UTF-8 and plays it as
        // a test SLG fight with both isWall and isGaiYa set to true. A null asset is ignored.
        ResFunc.ReadSimpleRes<TextAsset>(null, ResExtType.Text, strCfg, null,
            (TextAsset obj, int reqID) =>
            {
                if (obj != null)
                {
                    string json = UTF8Encoding.UTF8.GetString(obj.bytes);
                    Singleton<ModuleMgr>.Instance.BatReport.OnTestSlgFight(json, true, true);
                }
            }, true);
    }

    public static void PlayGuideHeroFight(string path)
    {
        // A null or empty path falls back to the default guide report.
        if (string.IsNullOrEmpty(path))
        {
            path = "Text/heroFightGuideJson";
        }

        ResFunc.ReadSimpleRes<TextAsset>(null, ResExtType.Text, path, null,
            (TextAsset obj, int reqID) =>
            {
                if (obj != null)
                {
                    // The loaded asset is registered under its path before its bytes are
                    // deserialized into a hero fight report and played.
                    ResFunc.AddLifeRef(obj, path);
                    Client2server.GetHeroFightReportRt report = GetHeroFightReportRt.Deserialize(obj.bytes);
                    Singleton<ModuleMgr>.Instance.BatReport.PlayGuideHeroFight(report);
                }
            }, true);
    }

    public static void EnableWall()
    {
        if (MonoBehaviourSingleton<SlgLogic>.Instance != null)
            MonoBehaviourSingleton<SlgLogic>.Instance.EnableWall();
    }

    public static void ClientFight(LuaTable luaTab)
    {
        Singleton<ModuleMgr>.Instance.BatReport.ClientFight(luaTab);
    }

    public static void TryDoBigSkill(int objId)
    {
        Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.CLICK_BIG_SKILL, objId);
    }

    #endregion

    #region 登录相关接口
    public static void OnClickEnterGame(string ip, int port)
    {
        Singleton<GameMgr>.Instance.OnClickLoginGame(ip, port);
    }

    public static void OnEnterGameRt(LuaTable enterGameRt)
    {
        Singleton<GameMgr>.Instance.OnEnterGameRt(enterGameRt);
    }

    #endregion

    public static void OnUpdateAlliance(LuaTable allianceInfo)
    {
        Singleton<CacheMgr>.Instance.Role.UpdateAlliance(allianceInfo);
    }

    public static void IsOpenGuide(bool bOpen)
    {
        if (Singleton<CacheMgr>.Instance.Role != null)
            Singleton<CacheMgr>.Instance.Role.IsOpenGuide = bOpen;
    }

    public static void SwitchPos(int x, int y, bool showTween, bool showSelect, LuaFunction func, LuaTable thisLuaTb)
    {
        // The completion callback calls the Lua function with thisLuaTb as its first argument, so
        // a Lua method keeps its self; a nil function is skipped.
        Singleton<WorldActionMgr>.Instance.SwitchPosition(new Vector2(x, y), showTween, showSelect, false, 0, () =>
        {
            if (func != null)
                func.Call(thisLuaTb);
        });
    }

    public static GameObject GetMapPosSprite(int x, int y)
    {
        var resName = Singleton<WorldResMgr>.Instance.GetLandSpriteName(x, y);
        // Returns null for an empty name or the name "blank"; otherwise a sprite taken from the
        // world pool is filled with that land texture and its GameObject returned.
        if (!string.IsNullOrEmpty(resName) && resName != "blank")
        {
            var tempSprite = Singleton<WorldPoolMgr>.Instance.GetSpriteFromPool();
            Singleton<WorldResMgr>.Instance.SetSprite(resName, tempSprite, "7");
            return tempSprite.gameObject;
        }
        return null;
    }

    public static int AddLuaTimer(float time, int count, LuaFunction func, LuaTable thisLuaTb)
    {
        return MonoBehaviourSingleton<LuaTimerMgr>.Instance.AddTimer(time, count, func, thisLuaTb);
    }

    public static void StopLuaTimer(int timerIndex)
    {
        MonoBehaviourSingleton<LuaTimerMgr>.Instance.StopTimer(timerIndex);
    }

    public static long GetTime()
    {
        return Singleton<TimeUtil>.Instance.GetTime();
    }

    public static int GetSecTime()
    {
        return Singleton<TimeUtil>.Instance.GetTimeSec();
    }

    public static int GetZeroTime()
    {
        return Singleton<TimeUtil>.Instance.GetZeroTime();
    }

    public static void ChangeStage(GameStageType stageType)
    {
        // World also sets the BigMap loader. Emperor sets the Emperor loader and then switches to
        // the World stage instead, so the emperor view runs as the World stage with a different
        // loader; other stage types keep the current loader type.
        if (stageType == GameStageType.World)
        {
            Singleton<LoaderHelper>.Instance.m_LoaderType = LoaderHelper.LoaderType.BigMap;
        }
        else if (stageType == GameStageType.Emperor)
        {
            Singleton<LoaderHelper>.Instance.m_LoaderType = LoaderHelper.LoaderType.Emperor;
            stageType = GameStageType.World;
        }

        Singleton<GameStageMachine>.Instance.ChangeStage(stageType);
    }

    public static void BackStage()
    {
        Singleton<GameStageMachine>.Instance.Back();
    }

    public static GameStageType GetStageType()
    {
        return Singleton<GameStageMachine>.Instance.GetCurStageType;
    }

    public static GameStageType GetBackStageType()
    {
        return Singleton<GameStageMachine>.Instance.BackStageType;
    }

    public static void SetPlayerPrefs(string fieldName, string fieldValue)
    {
        // A null key is ignored rather than passed to PlayerPrefs.
        if (fieldName == null)
            return;
        PlayerPrefs.SetString(fieldName, fieldValue);
    }

    public static string GetPlayerPrefs(string fieldName)
    {
        // Unity's PlayerPrefs.GetString returns an empty string for a missing key.
        return PlayerPrefs.GetString(fieldName);
    }

    public static int GetMapType(int x, int y)
    {
        return Singleton<WorldResMgr>.Instance.GetMapType(new Vector2(x, y));
    }

    public static int GetNpcType(int x, int y)
    {
        int mapType = Singleton<WonderHelper>.Instance.GetLandTypeByPos(new Vector2(x, y));
        // Any land type of zero or less is reported as 0, e.g. -1 becomes 0.
        if(mapType > 0)
        {
            return mapType;
        }
        return 0;
    }

    #region Net_16065 Client2server
    /// <summary>
    /// 初始化联盟标点
    /// </summary>
    /// <param name="mark"></param>
    public static void InitAllianceMark(LuaTable mark)
    {
        Singleton<WorldMarkMgr>.Instance.InitAllianceMark(mark);
    }

    /// <summary>
    /// 添加一条标点
    /// </summary>
    /// <param name="mark"></param>
    public static void AddAllianceMark(LuaTable mark)
    {
        Singleton<WorldMarkMgr>.Instance.AddAllianceMark(mark);
    }

    /// <summary>
    /// 删除一条标点
    /// </summary>
    /// <param name="mark"></param>
    public static void DelAllianceMark(LuaTable mark)
    {
        Singleton<WorldMarkMgr>.Instance.DelAllianceMark(mark);
    }
    #endregion

    public static TimerComp AddTimer(GComponent gCom, long frequency, int count, LuaTable luaSelf, LuaFunction luaFunc, LuaTable parms)
    {
        // At most one TimerComp is kept per GameObject: an existing one is reused and
        // reconfigured, so a second call replaces the first timer's settings and callback.
        GameObject go = gCom.displayObject.gameObject;
        var timer = go.GetComponent<TimerComp>();
        if (timer == null)
        {
            timer = go.AddComponent<TimerComp>();
            timer.ChangeComponent(frequency, count, luaSelf, luaFunc, parms);
        }
        else
        {
            timer.ChangeComponent(frequency, count, luaSelf, luaFunc, parms);
        }

        return timer;
    }

    public static TimerComp AddTimerCS(GameObject go, long frequency, int count, Action<object> callBack, object cbParams)
    {
        var timer = go.GetComponent<TimerComp>();
        if (timer == null)
        {
            timer = go.AddComponent<TimerComp>();
            // The C# variant passes null for the Lua self, function and parameters and supplies an
            // Action with its argument instead.
            timer.ChangeComponent(frequency, count, null, null, null, callBack, cbParams);
        }
        else
        {
            timer.ChangeComponent(frequency, count, null, null, null, callBack, cbParams);
        }

        return timer;
    }

    public static void CompDark(GObject target, bool bDark, bool bCanClick = false)
    {
        FguiUtil.CompDark(target, bDark, bCanClick);
    }

    #region Net_16053 Client2server
    public static Client2server.NewEveryLandInfo GetEveryLandInfo(int x, int y)
    {
        return Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(new Vector2(x, y));
    }
    #endregion
    public static void AddEffById(string effectId, GameObject goParent, Vector3 offset, float scale, bool autoDel, float duartion, LuaFunction delLuaFunc, LuaTable delLuaTab, LuaFunction ldoneLuaFunc)
    {
        Singleton<EffectMgr>.Instance.AddEffById(effectId, goParent, offset, scale, autoDel, duartion, delLuaFunc, delLuaTab, ldoneLuaFunc);
    }

    public static void AddUIEffById(string effectId, GComponent goParent, Vector3 offset, float scale, bool autoDel, float duartion, LuaFunction delLuaFunc, LuaTable delLuaTab, LuaFunction ldoneLuaFunc)
    {
        Singleton<EffectMgr>.Instance.AddUIEffById(effectId, goParent, offset, scale, autoDel, duartion, delLuaFunc, delLuaTab, ldoneLuaFunc);
    }

    public static void RemoveEffect(string effectId, GameObject goParent)
    {
        Singleton<EffectMgr>.Instance.RemoveEffect(effectId, goParent);
    }

    public static float GetMapPixPosAngle(Vector2 cityPos, Vector2 screenPos)
    {
        return MapUtil.GetMapPixPosAngle(cityPos, screenPos);
    }

    /// <summary>
    /// 从地图的位置转换成UI的位置
    /// </summary>
    /// <param name="mapPos"></param>
    /// <returns></returns>
    public static Vector2 ChangeMapPos2WorldPoint(Vector2 mapPos)
    {
        return Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(mapPos);
    }

    //取得角度
    public static float GetAngle(Vector2 pos1,Vector2 pos2)
    {
        var angle = MathUtil.Instance.CalculatePosAngle(pos1, pos2);

        return angle;
    }

    #region   加载界面Loading
    public static void InitUILoadingIcon(GObject objLoadingIcon)
    {
        Singleton<LoadingMgr>.Instance.InitUILoadingIcon(objLoadingIcon);
    }

    public static void ShowUILoading(bool show)
    {
        Singleton<LoadingMgr>.Instance.ShowUILoading(show);
    }
    #endregion
    /// <summary>
    /// 从地图位置转换成世界位置
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector2 ChangeMapPos2WorldPos(Vector2 pos)
    {
        // Calls the same MapUtil method as ChangeMapPos2WorldPoint and gives the same result.
        return Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(pos);
    }

    #region   音效调用

    public static void PlaySound(int id)
    {
        // The sound methods that check SoundMgr for null do nothing when it is absent; the volume
        // methods below do not check it.
        if (MonoBehaviourSingleton<SoundMgr>.Instance != null)
        {
            MonoBehaviourSingleton<SoundMgr>.Instance.PlaySound(id);
        }
    }

    public static void CanclePlaySound(int id)
    {
        if (MonoBehaviourSingleton<SoundMgr>.Instance != null)
        {
            MonoBehaviourSingleton<SoundMgr>.Instance.CancelSound(id);
        }
    }

    /// <summary>
    /// 卸载音效
    /// </summary>
    /// <param name="id"></param>
    public static void UnloadSound(int id)
    {
        if (MonoBehaviourSingleton<SoundMgr>.Instance != null)
        {
            // The sound is cancelled before it is unloaded, so a playing instance stops first.
            MonoBehaviourSingleton<SoundMgr>.Instance.CancelSound(id);
            MonoBehaviourSingleton<SoundMgr>.Instance.UnloadSound(id);
        }
    }

    public static void SetSoundVolume(int type, float num)
    {
        MonoBehaviourSingleton<SoundMgr>.Instance.SetSoundVolume(type, num);
    }

    public static float GetSoundVolume(int type)
    {
        return MonoBehaviourSingleton<SoundMgr>.Instance.GetSoundVolume(type);
    }

    public static void SaveVolume()
    {
        MonoBehaviourSingleton<SoundMgr>.Instance.SaveVolume();
    }

    public static void ReSetVolume()
    {
        MonoBehaviourSingleton<SoundMgr>.Instance.ReSetVolume();
    }
    #endregion

    public static EntityActor CreateHero(int unitBaseId, LuaFunction loadDoneDo)
    {
        return Singleton<BattleEntityFactory>.Instance.CreateHero(unitBaseId, loadDoneDo);
    }

    public static Vector3 UiLocalToGlobal(Vector2 localPos)
    {
        // FairyGUI's global y grows downward from the top while Unity's screen y grows upward, so
        // it is flipped: with Screen.height 1080, a global y of 100 becomes 980 before the render
        // camera converts it to world space.
        var global = GRoot.inst.LocalToGlobal(localPos);
        global.y = Screen.height - global.y;
        Vector3 vec3 = Stage.inst.GetRenderCamera().ScreenToWorldPoint(global);
        return vec3;
    }

    public static void LookAtTroop(long onlyId)
    {
        // onlyId is first taken as a group id; if a walk is found, the camera follows that walk's
        // own id, otherwise onlyId is used directly as the walk id.
        var walk = Singleton<CacheMgr>.Instance.WorldTroop.GetWalkDataByGroupId(onlyId);
        if (walk != null)
        {
            Singleton<WorldActionMgr>.Instance.SetWalkLookAt(walk.WalkOnlyId);
        }
        else
        {
            Singleton<WorldActionMgr>.Instance.SetWalkLookAt(onlyId);
        }
    }

    public static List<WonderLocationRange> GetAllWonderConfigs()
    {
        return Singleton<WonderHelper>.Instance.GetAllWonders();
    }



    public static int BitAnd(int value1, int value2)
    {
        // Bitwise AND for Lua callers, e.g. 6 and 3 give 2.
        return value1 & value2;
    }

    public static void PlayTalk(int talkId)
    {
        // Ids below 1 are raised to 1, so 0 or -5 plays talk 1.
        if (talkId < 1)
        {
            talkId = 1;
        }
        Singleton<ModuleMgr>.Instance.NormalStory.PlayTalk(talkId);
    }

    public static void GainFogPrizeDone(int fogId)
    {
        Singleton<ModuleMgr>.Instance.MapOpen.OnGainFogPrizeDone(fogId);
    }

    public static void FogStageChanged(int fogId, int state)
    {
        Singleton<ModuleMgr>.Instance.MapOpen.FogStateChanged(fogId, state);
    }

    public static bool IsFogArea(int x, int y)
    {
        return Singleton<ModuleMgr>.Instance.MapOpen.IsInFogArea(new Vector2(x, y));
    }

    public static void ShowDebug(int showType)
    {
        var findGo = GameObject.Find("Debugger");
        if (findGo == null)
        {
            return;
        }
    }

    public static int AddModelTimer(int model, LuaFunction luaFunc, float delay, string cont)
    {
        // The int is cast to TimeModel; the Lua function is called with no arguments, and the
        // returned id is the one DelModelTimer expects.
        var tId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer((TimeModel)model, () => {
            luaFunc.Call();
        }, delay, cont);

        return tId;
    }

    public static void DelModelTimer(int tId)
    {
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(tId);
    }

    public static List<Vector2> CrossRectanglePoint(float lineX1, float lineY1, float lineX2, float lineY2,
                                    float recLeftTopX, float recLeftTopY, float recBottomRightX, float recBottomRightY)
    {
        var points = MathUtil.Instance.isInView(lineX1, lineY1, lineX2, lineY2, recLeftTopX, recLeftTopY, recBottomRightX, recBottomRightY);
        // An empty result is turned into null, so Lua gets nil for no intersection rather than an
        // empty list.
        return points != null && points.Count > 0 ? points : null;
    }

    public static float GetModelTime(int model)
    {
        var time = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime((TimeModel)model);
        return time;
    }

    public static void SetDefaultFont(string fontName)
    {
        FguiUtil.SetDefaultFont(fontName);
    }

    public static void FinishAllNewbie()
    {
        // While the intro video plays, only the video is finished; otherwise every newbie step is
        // finished, any hero and SLG fights are ended, and the game moves to the City stage, in
        // that order.
        if (Singleton<ModuleMgr>.Instance.NewbieAuto.PlayingMP4)
        {
            Singleton<ModuleMgr>.Instance.NewbieAuto.OnVideoFinish(null);
        }
        else
        {
            Singleton<ModuleMgr>.Instance.NewbieAuto.FinishAll();
            RunEndHeroFight();
            ExitSlgFight();
            ChangeStage(GameStageType.City);
        }
    }

    public static void MakeFullScreen(GComponent compUI)
    {
        FguiUtil.MakeFullScreen(compUI);
    }

    public static void PlaySkeletonAnimation(GameObject go, string clipName, bool bLoop)
    {
        SkeletonAnimation skeeltonAni = go.GetComponent<SkeletonAnimation>();
        if (skeeltonAni != null)
        {
            if (!skeeltonAni.enabled)
            {
                skeeltonAni.enabled = true;
            }
            // The skeleton returns to its setup pose before the new clip starts, so bone state
            // from the previous clip does not carry over.
            skeeltonAni.skeleton.SetToSetupPose();
            skeeltonAni.loop = bLoop;
            // Clearing the name first makes a reassignment of the same clip start it again instead
            // of being treated as no change.
            skeeltonAni.AnimationName = null;
            skeeltonAni.AnimationName = clipName;
        }
    }

    public static void ResetMap(int x, int y)
    {
        Singleton<WorldObjsMgr>.Instance.ResetMap(x, y);
    }

    public static void SetCameraAutoScrollDamp(float value)
    {
        Singleton<WorldCameraMgr>.Instance.TouchCamera.AutoScrollDamp = value;
    }

    public static void SetTouchCameraEnable(bool enabled)
    {
        Singleton<InnerCityCamera>.Instance.SetTouchCameraEnable(enabled);
    }

    public static string GetServerInfoUrl()
    {
        // Reads the "json" entry of the app config as the server info URL; a missing entry throws
        // KeyNotFoundException.
        Dictionary<string, object> appConfigJson = MonoBehaviourSingleton<GameResMgr>.Instance.GetAppConfigJson();
        string url = appConfigJson["json"].ToString();
        return url;
    }

    public static string GetPlatformName()
    {
        return BundleUtility.GetPlatformName();
    }
}
