/*
 * Plays back a hero battle that the server has already computed, as a Unity scene. Each Update
 * advances a clock and dispatches the FightRecords from ServerLogic whose frame time has passed to
 * behaviour handlers, which drive actors, bullets, buffs, HUD text and the Lua UI. Init sets up
 * cameras, pools and event handlers, OnAllResOver starts Play, and OnStandBy unpauses ticking once
 * every living actor is idle. Big-skill records are gathered, retimed and replayed on ghost clones
 * under the HeroGhost time model, sometimes after a video. ParserProperty must run on a record
 * before any handler reads it, because all handlers share its scratch dictionaries. A fight-finish
 * record either chains the next round through Play or ends the battle through EndDo, and Exit
 * tears everything down.
 */
using System.Collections.Generic;
using UnityEngine;
using Client2server;
using game.main;
using DG.Tweening;
using UnityEngine.Video;
using GameFramework.EventSystem;

/// <summary>
/// A MonoBehaviour singleton that also implements ITimeScale. Exit calls DestroyInstance on it, so
/// Init has to run again before the next battle.
/// </summary>
public class HeroLogic : MonoBehaviourSingleton<HeroLogic>, ITimeScale
{
    /// <summary>
    /// Created in InitCamera on the first camera found. The shake handler and Exit check it for
    /// null, since it stays null until InitCamera has run.
    /// </summary>
    HeroCameraAgent cameraAgent;
    /// <summary>
    /// InitCamera always assigns this, either on the tagged main camera or on a camera it creates.
    /// DoBigSkillStar plays skill videos through it.
    /// </summary>
    VideoPlayer videoPlayer;

    /// <summary>
    /// When set, OnDrawGizmos draws the server grid and each hero's footprint in the scene view.
    /// </summary>
    public bool DrawMapGrid = false;
    /// <summary>
    /// These defaults only hold until Init reads "mapGridx" and "mapGridy" from the basic config.
    /// Only OnDrawGizmos uses them.
    /// </summary>
    int mapGridWidth = 55;
    int mapGridLength = 15;
    // 绘制地图格子
    Dictionary<long, UnitBaseSt> dicUnitBaseConf = new Dictionary<long, UnitBaseSt>();

    /// <summary>
    /// Seconds per server frame. A record with Frame 37 becomes due once the pass time reaches 3.7
    /// s.
    /// </summary>
    public const float FrameDeltaTime = 0.1f;
    /// <summary>
    /// Fight-result value that the code treats as a red (left side) win. It is compared against the
    /// finish record's result, RoundFightResult and the server reply.
    /// </summary>
    const int FightResultRedWin = 2;
    /// <summary>
    /// When non-zero, the behaviour handlers log only records whose SenderId equals it. When zero
    /// they log every record.
    /// </summary>
    public long DebugHeroId = 0;

    /// <summary>
    /// Set by Init and cleared by Exit. BInit exposes it so other code can tell whether a battle is
    /// running.
    /// </summary>
    private bool m_bInit = false;

    public bool BInit
    {
        get { return m_bInit; }
    }

    /// <summary>
    /// Time model for normal playback. Ghost clones and big-skill timers run on HeroGhost instead.
    /// </summary>
    private TimeModel m_eTimeModel = TimeModel.Hero;
    public TimeModel ETimeModel
    {
        get { return m_eTimeModel; }
    }

    /// <summary>
    /// Cached TimeScaleMgr scale for the Hero model. TickAction multiplies Time.deltaTime by it,
    /// and TimeScaleChange refreshes it.
    /// </summary>
    private float m_fNormalTs = 1f;
    /// <summary>
    /// Cached scale for the HeroGhost model. It drives the big-skill replay clock and the
    /// bullet-time delay countdown.
    /// </summary>
    private float m_fSuperRTs = 1f;

    /// <summary>
    /// Playback speed chosen by the player or taken from BattleVo.playSpeed. TScale and
    /// SetTimeScale both return this same value.
    /// </summary>
    private float m_fSetScale = 1f;
    public float TScale
    {
        get { return m_fSetScale; }
    }

    /// <summary>
    /// Record list taken from ServerLogic on every Play. TickAction plays every record up to the
    /// highest index whose time has passed, so the list is read in frame order.
    /// </summary>
    List<FightRecord> EntityActions;
    /// <summary>
    /// Records gathered for the current big skill. RefactorBigSkillFrame rewrites their frames and
    /// re-sorts this list in place before the replay.
    /// </summary>
    List<FightRecord> bigSkillFrames = new List<FightRecord>();


    /// <summary>
    /// Index of the first record that has not been played yet. Play and Rest reset it to 0.
    /// </summary>
    int m_iStarIndex;
    /// <summary>
    /// Highest record index due in the current tick, or -1 when nothing is due yet.
    /// </summary>
    int m_iEndIndex;

    /// <summary>
    /// True from the moment a big-skill sing record is detected until the replay ends. While it is
    /// set, the normal clock is paused and RunningModel returns HeroGhost.
    /// </summary>
    bool m_bInBigSkill;
    /// <summary>
    /// False while a skill video is loading or playing. The replay clock and the show-time
    /// countdown only advance when it is true.
    /// </summary>
    bool m_bVideoLoad;
    /// <summary>
    /// Frame of the sing record that opened the collection, or -1 once the collection is closed.
    /// IsBigSkillOver compares frames against it.
    /// </summary>
    int m_iBigSkillFrame;
    long m_iBigSkillSendId;
    /// <summary>
    /// Timer id of the 0.5 s order-layer reset that DoBigSkillEnd schedules. The next big skill
    /// cancels it so the reset cannot fire in the middle of that skill.
    /// </summary>
    int m_iSkillOverBgId;
    /// <summary>
    /// Next index to replay in bigSkillFrames, and the highest index due in the current super tick.
    /// </summary>
    int m_iSuperSIndex, m_iSuperEndIndex;

    /// <summary>
    /// Seconds of Hero-scaled time since the round started. It is compared with Frame *
    /// FrameDeltaTime and passed to ServerLogic.UpdateLogic.
    /// </summary>
    float m_fPassTime;
    /// <summary>
    /// Round countdown that starts from GetRoundTime and falls by the same scaled delta. Only
    /// LessTime reads it.
    /// </summary>
    float m_fLessTime;
    /// <summary>
    /// Replay clock for the big skill. It starts at the sing record's time, so the retimed frames
    /// compare directly against it.
    /// </summary>
    float m_fSuperPassTime;
    /// <summary>
    /// Seconds of skill show time left, taken from skillShowTime in milliseconds. The replay ends
    /// when it reaches 0.
    /// </summary>
    float m_fSuperLessTime;
    public float LessTime { get { return m_fLessTime; } }

    /// <summary>
    /// Master gate for TickAction. While false, no records play and neither clock advances.
    /// </summary>
    bool m_bDoAction = false;
    public bool DoActioning
    {
        get
        {
            return m_bDoAction;
        }
        // The setter also tells Lua the current hero speed, or 0 while paused, so UI timers stop
        // with playback. ClearGround and Exit write the field directly and skip this notice.
        set
        {
            m_bDoAction = value;
            BattleLua.HeroTimeChange(m_bDoAction ? m_fNormalTs : 0f);
        }
    }

    /// <summary>
    /// Set by EnterScene from IsBossRound for the round that is starting.
    /// </summary>
    bool m_bIsBoss = false;

    /// <summary>
    /// Bullet-time state machine. Ready counts _bulletTimeDelay down, Effect multiplies the ghost
    /// scale by _buttleTimeScale for _bulletTimeDuration seconds, and None restores the scale.
    /// </summary>
    bool _isInBulletTime = false;
    BulletTimeState _bulletTimeState = BulletTimeState.None;
    float _buttleTimeScale = 1.0f;
    float _bulletTimeDelay = 0f;
    float _bulletTimeDuration = 0f;
    /// <summary>
    /// HeroGhost scale captured at the start of the Effect phase. It is restored when the effect
    /// ends, and the effect duration counts down at this rate.
    /// </summary>
    float _curBigSkillTimeScale = 1.0f;

    public float SetTimeScale
    {
        get { return m_fSetScale; }
    }

    /// <summary>
    /// HeroGhost while a big skill is being collected or replayed, otherwise the normal model.
    /// Handlers use it to choose ghost actors and the time model for their timers.
    /// </summary>
    public TimeModel RunningModel
    {
        get
        {
            return (m_bInBigSkill) ? TimeModel.HeroGhost : ETimeModel;
        }
    }



    /// <summary>
    /// Returns the bullet-time multiplier only during the Effect phase. In every other case it
    /// returns 1.
    /// </summary>
    public float BulletTimeScale
    {
        get
        {
            if (_isInBulletTime && _bulletTimeState == BulletTimeState.Effect)
            {
                return _buttleTimeScale;
            }
            return 1;
        }
    }



    /// <summary>
    /// 战斗对象表
    /// </summary>
    BattleVo m_pBattleVo;
    List<HeroFightReport> m_pInfo;

    /// <summary>
    /// Living actors of the round keyed by FightEntity.Id, plus heroes spawned mid-fight by
    /// DoAction. Dead entities from the round data never enter this map.
    /// </summary>
    Dictionary<long, EntityActor> m_dicAllHeros;
    /// <summary>
    /// Spawn data for every entity of the round, including dead ones. Rest rebuilds actor
    /// attributes from it.
    /// </summary>
    Dictionary<long, FightEntity> m_dicAllHeroInitInfo;
    /// <summary>
    /// Buffs per hero, keyed by buff object id. AddBufCache fills it, and RemoveBufCache and
    /// ClearGround empty it.
    /// </summary>
    Dictionary<long, Dictionary<int, BufVo>> m_dicAllHerosBufs;
    /// <summary>
    /// Per hero, the spin buff whose countdown is currently shown on the head. An entry is removed
    /// when that buff is detached.
    /// </summary>
    Dictionary<long, int> m_dicInCdBufId;
    /// <summary>
    /// Ghost clones keyed by the source actor's id, the same key used in m_dicAllHeros. They exist
    /// only between the start and end of a big skill.
    /// </summary>
    Dictionary<long, EntityActor> GhostActor;

    /// <summary>
    /// Skill entities spawned by records. Each one removes itself through a timer scheduled when it
    /// is created.
    /// </summary>
    Dictionary<long, EntitySkill> m_dicAllSkill;
    /// <summary>
    /// Scratch state from ParserProperty for the record being handled: int arguments keyed by type
    /// number as a string, array arguments, and entities to spawn. Every call replaces all of it.
    /// </summary>
    Dictionary<string, long> _dicTempInt;
    Dictionary<string, double> _dicTempFloat;
    Dictionary<string, List<PropertyVO>> _dicTempData;
    List<FightEntity> _waitAddEntity;

    /// <summary>
    /// Subscribes to TIMESCALE_CHANGE so the cached scales follow TimeScaleMgr. Init calls this,
    /// and Exit pairs it with UnRegTimeChange.
    /// </summary>
    public void RegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.AddEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    public void UnRegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    /// <summary>
    /// Refreshes the cached scale for whichever model changed. A change to the normal model is also
    /// pushed to Lua, as 0 while playback is paused.
    /// </summary>
    void TimeScaleChange(TimeModel model)
    {
        if (model == this.ETimeModel)
        {
            m_fNormalTs = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
            SetTScaleAboutModule(m_fNormalTs);
        }
        if (model == TimeModel.HeroGhost)
        {
            m_fSuperRTs = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(TimeModel.HeroGhost);
        }
    }

    /// <summary>
    /// Stores the chosen speed and saves it under a per-battle-type key. Battle types not listed
    /// are not saved. This method does not itself pass the scale to TimeScaleMgr.
    /// </summary>
    public void UISetTimeScale(float scale)
    {
        m_fSetScale = scale;

        switch (m_pBattleVo.battleType)
        {
            case GameDefine.BattleTypeArena:
            case GameDefine.BattleTypeArenaReport:
                Singleton<ModuleMgr>.Instance.BatReport.SetPlaySpeed(GameDefine.BattleSpeedArenaKey, m_fSetScale);
                break;
            case GameDefine.BattleTypeMonster:
                Singleton<ModuleMgr>.Instance.BatReport.SetPlaySpeed(GameDefine.BattleSpeedMonsterKey, m_fSetScale);
                break;
            case GameDefine.BattleTypePushFigure:
                Singleton<ModuleMgr>.Instance.BatReport.SetPlaySpeed(GameDefine.BattleSpeedPushFigureKey, m_fSetScale);
                break;
            case GameDefine.BattleTypeTestFight:
                Singleton<ModuleMgr>.Instance.BatReport.SetPlaySpeed(GameDefine.BattleSpeedTestFightKey, m_fSetScale);
                break;
        }
    }

    /// <summary>
    /// Sends Lua the given scale only while records are playing, otherwise 0. For example, EndDo's
    /// call sends 0 if DoActioning is already false.
    /// </summary>
    void SetTScaleAboutModule(float scale)
    {
        BattleLua.HeroTimeChange(m_bDoAction ? scale : 0f);
    }

    //一场战斗正式开始
    public void Init(BattleVo info)
    {
        // Must run before OnAllResOver. It creates every map that Play and TickAction read, so
        // calling either one earlier would hit null dictionaries.
        m_bInit = true;
        m_pInfo = info.HeroReport;
        m_pBattleVo = info;
        m_dicAllHeros = new Dictionary<long, EntityActor>();
        GhostActor = new Dictionary<long, EntityActor>();
        m_dicAllSkill = new Dictionary<long, EntitySkill>();

        m_dicAllHeroInitInfo = new Dictionary<long, FightEntity>();
        m_dicAllHerosBufs = new Dictionary<long, Dictionary<int, BufVo>>();
        m_dicInCdBufId = new Dictionary<long, int>();
        _dicTempFloat = new Dictionary<string, double>();
        _dicTempInt = new Dictionary<string, long>();
        _dicTempData = new Dictionary<string, List<PropertyVO>>();
        _waitAddEntity = new List<FightEntity>();
        // Subscribes only after the maps exist. Exit removes this handler along with the shake,
        // standby and server handlers registered below.
        RegTimeChange();
        Singleton<HudMgr>.Instance.Init();
        BattleLua.CreateHeroUI();
        InitCamera();
        InitSceneOrder();
        // The pool is created, initialised and then filled by CollectInfo, which ends with
        // StartLoadPool. The calls have to stay in that order.
        MonoBehaviourSingleton<PrefabPoolHelp>.CreateInstance();
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.Init("hero");
        CollectInfo(MonoBehaviourSingleton<ServerLogic>.Instance.GetAllAppearUnitBaseId());

        // int.Parse throws if these config values are missing or not whole numbers. The sizes only
        // bound the grid drawn in OnDrawGizmos.
        mapGridLength = int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("mapGridy"));
        mapGridWidth = int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("mapGridx"));

        Singleton<GameEventMgr>.Instance.AddEvent(GameFramework.EventSystem.GameEventType.ENTER_SCENE_STANDBY, OnStandBy);

        // Both branches set 99, so on every platform the behaviour logs are filtered to records
        // sent by that id.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            DebugHeroId = 99;
        }
        else
        {
            DebugHeroId = 99;
        }

        // The starting speed comes from the battle data and is applied to the Hero and HeroGhost
        // models alike, so a big skill starts at the same speed as normal play.
        m_fSetScale = m_pBattleVo.playSpeed;

        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, SetTimeScale);
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.HeroGhost, SetTimeScale);

        // The fight-result reply is handled by OnInstanceFightRt. Exit unregisters it.
        Singleton<ServerMsgMgr>.Instance.RegisterHandle<InstanceFightRt>(MsgId.S2CInstanceFightRt, this, OnInstanceFightRt);
    }

    void InitCamera()
    {
        // Makes sure a VideoPlayer exists. If no camera is tagged MainCamera, a bare camera is
        // built to host it.
        var mainCamera = GameObject.FindWithTag("MainCamera");
        Camera videoCamera = null;
        if (mainCamera == null)
        {
            var camObj = new GameObject("VideoCamera");
            var cam = camObj.AddComponent<Camera>();
            cam.clearFlags = CameraClearFlags.SolidColor;
            // A culling mask of 0 makes this camera render no objects, and depth -1 puts it before
            // higher-depth cameras. It only gives the video a place to draw.
            cam.cullingMask = 0;
            cam.depth = -1;
            videoPlayer = camObj.AddComponent<VideoPlayer>();
            videoCamera = cam;
        }
        else
        {
            videoPlayer = mainCamera.GetComponent<VideoPlayer>();
            if (videoPlayer == null)
            {
                videoPlayer = mainCamera.AddComponent<VideoPlayer>();
            }
            videoCamera = mainCamera.GetComponent<Camera>();
        }
        // Videos are started manually, play once, and draw on the camera's near plane, in front of
        // that camera's scene.
        videoPlayer.playOnAwake = false;
        videoPlayer.isLooping = false;
        videoPlayer.targetCamera = videoCamera;
        videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;


        // Picks the camera agent's host in this order: the tagged main camera, then Camera.main,
        // then the video camera.
        var camGo = GameObject.FindWithTag("MainCamera");
        if (null == camGo && Camera.main != null)
        {
            camGo = Camera.main.gameObject;
        }
        if (null == camGo && videoCamera != null)
        {
            camGo = videoCamera.gameObject;
        }
        // Falls back to the video camera when no tagged camera or Camera.main exists.
        cameraAgent = camGo.AddComponent<HeroCameraAgent>();
        Singleton<GameEventMgr>.Instance.AddEvent<HeroCameraAgent.ShakeEnum>(GameFramework.EventSystem.GameEventType.SHAKE_CAMERA, OnRecEventShakeCamera);
        Debug.Log("摄像机的width   " + FairyGUI.Stage.inst.stageWidth + "  " + FairyGUI.GRoot.inst.width);

        // The orthographic size is chosen from the FairyGUI root width so the battlefield fits the
        // UI layout.
        cameraAgent.SetCameraSize(BattleDef.GetHeroBatCameraSize((int)FairyGUI.GRoot.inst.width));
    }

    void InitSceneOrder()
    {
        // Assigns sorting layer "1" to every renderer under ModelRoot/DownRoot and layer "4" to
        // every renderer under ModelRoot/UpRoot. Missing roots are skipped.
        GameObject obj = GameObject.Find("ModelRoot");
        Renderer[] sps;
        if (obj != null)
        {
            Transform downRoot = obj.transform.Find("DownRoot");
            if (downRoot != null)
            {
                sps = downRoot.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < sps.Length; i++)
                {
                    sps[i].sortingLayerName = "1";
                }
            }

            Transform upRoot = obj.transform.Find("UpRoot");
            if (upRoot != null)
            {
                sps = upRoot.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < sps.Length; i++)
                {
                    sps[i].sortingLayerName = "4";
                }
            }
        }
    }

    void SetCameraPos()
    {
        // Round is 1-based while the scene data is 0-based, so round 1 reads camera position index
        // 0.
        cameraAgent.SetPos(m_pBattleVo.SceneVo.GetCameraPos(MonoBehaviourSingleton<ServerLogic>.Instance.Round - 1));
    }

    /// <summary>
    /// 资源加载完毕开始处理战斗
    /// </summary>
    public void OnAllResOver()
    {
        // Called once every resource has loaded. It starts the first round, and later rounds reuse
        // Play through OnExitScene's timer.
        Play();
    }

    void ClearGround()
    {
        //清除
        foreach (var item in m_dicAllHeros)
        {
            // Destroys last round's actors and buff effects before the maps are cleared, because
            // the cleared maps would lose the references.
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Value.Id);
        }
        foreach (var item in m_dicAllHerosBufs.Values)
        {
            foreach (var bufItem in item.Values)
            {
                if (bufItem.bufFx != null)
                {
                    Singleton<SpEffectMgr>.Instance.DelEffectObj(bufItem.bufFx, true);
                }
            }
        }

        m_dicInCdBufId.Clear();
        m_dicAllHeros.Clear();
        m_dicAllSkill.Clear();
        m_dicAllHeroInitInfo.Clear();
        m_dicAllHerosBufs.Clear();
        // Sets the field directly, so Lua is not sent a 0 speed here. Play sends its own speed
        // right afterwards.
        m_bDoAction = false;
    }

    void CreateRound(List<FightEntity> Entitys)
    {
        for (int i = 0; i < Entitys.Count; i++)
        {
            // An entity whose Hp property is 0 or below is not spawned. If Hp appears more than
            // once, the last value decides. Its spawn data is still stored below.
            bool dead = false;
            for (int j = 0; j < Entitys[i].IntPropertys.Count; j++)
            {
                // Attr.Hp serves as a string key elsewhere. Here it is converted to a number so it
                // can be compared with PropertyType.
                if ((long)(System.Convert.ToUInt32(Attr.Hp)) == Entitys[i].IntPropertys[j].PropertyType)
                {
                    dead = (Entitys[i].IntPropertys[j].PropertyValue <= 0);
                }
            }

            if (!dead)
            {
                EntityActor heroEntity = BattleEntityFactory.Instance.CreateBtEntity<EntityActor>(TimeModel.Hero);
                InitAttrByFightEntity(heroEntity.EntityAttr, Entitys[i]);
                Debugger.LogFormat("出生地服务器坐标:{0}", BattleDef.GetAttrPos(heroEntity));
                Vector3 createPos = BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(heroEntity));
                heroEntity.OnCreate(null, createPos);
                m_dicAllHeros.Add(Entitys[i].Id, heroEntity);
                // Key "0" holds the entity id that InitAttrByFightEntity stored, and false marks
                // this hero's icon as not grey.
                BattleLua.HeroGrayIcon((int)heroEntity["0"].IntVal, false);
            }

            m_dicAllHeroInitInfo.Add(Entitys[i].Id, Entitys[i]);
        }

        // Runs after every actor exists because it walks the whole hero map.
        ChangeColor();
    }

    void ChangeColor()
    {
        // 184 / 255 is about 0.72, a mid grey.
        float col = 184f / 255;
        Color gray = new Color(col, col, col, 1f);
        foreach (var actor in m_dicAllHeros.Values)
        {
            // Grey goes only to actors whose "24" value is 1 and whose unit base config has
            // npcType 1. Everyone else is reset to white.
            int unitBaseID = actor["20"].IntVal;
            int camp = actor["24"].IntVal;
            if (camp == 1)
            {
                if (Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(unitBaseID))
                {
                    var unitBaseConfig = Singleton<ConfigManager>.Instance.DicUnitBase[unitBaseID];
                    if (unitBaseConfig.npcType == 1)
                    {
                        // The colour is also stored in "defaultcolor" because CloneGhost copies it
                        // from there to the ghost.
                        actor["defaultcolor"].ObjectVal = gray;
                        actor.SetMatColorProperty(gray);
                        continue;
                    }
                }
            }
            actor["defaultcolor"].ObjectVal = Color.white;
            actor.SetMatColorProperty(Color.white);
        }
    }

    static void InitAttrByFightEntity(GameAttrList attrList, FightEntity entityData)
    {
        // Static, so it can rebuild attributes on existing actors in Rest and also fill a
        // throwaway list in DoAction. Key "0" gets the id, "atkindex" starts at 0, and the default
        // colour is white.
        attrList.AddAttr("0", VarType.Int64, entityData.Id);
        attrList.AddAttr("atkindex", VarType.Int, 0);
        attrList.AddAttr("defaultcolor", VarType.Object, Color.white);
        for (int i = 0; i < entityData.IntPropertys.Count; i++)
        {
            // Every int property is stored under its type number as a string. This is why the rest
            // of the class reads attributes through keys like "20" or "22".
            attrList.AddAttr(entityData.IntPropertys[i].PropertyType.ToString(), VarType.Int64, entityData.IntPropertys[i].PropertyValue);
        }

        ActionRoleSt roleConfig = null;
        int id = 0;
        // "22" is compared with the unit kind constants. Heroes take their action role from the
        // unit base config, and soldiers take it from the soldier config below.
        if (attrList["22"].Int64Val == (long)BattleDef.UNIT_HERO)
        {
            id = (int)attrList["20"].Int64Val;
            if (Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(id))
            {
                attrList.AddAttr("unitBaseConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicUnitBase[id]);
                int roleId = ((UnitBaseSt)attrList["unitBaseConfig"].ObjectVal).actionRole;
                roleConfig = Singleton<ConfigManager>.Instance.DicActionRole[roleId];
            }
            else
            {
                Debug.LogFormat("添加的英雄对象模板ID没找到{0}", id);
            }
        }
        if (attrList["22"].Int64Val == (long)BattleDef.UNIT_SOLDIER)
        {
            id = (int)attrList["20"].Int64Val;
            if (Singleton<ConfigManager>.Instance.DicSoldier.ContainsKey(id))
            {
                attrList.AddAttr("soldierConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicSoldier[id]);
                int roleId = ((SoldierSt)attrList["soldierConfig"].ObjectVal).redActionRole;
                // Soldiers pick the blue action role when "24" equals FIGHT_SIDE_BLUE and the red
                // one otherwise.
                if (attrList["24"].Int64Val == (long)BattleDef.FIGHT_SIDE_BLUE)
                {
                    roleId = ((SoldierSt)attrList["soldierConfig"].ObjectVal).blueActionRole;
                }
                roleConfig = Singleton<ConfigManager>.Instance.DicActionRole[roleId];
            }
            else
            {
                Debug.LogFormat("添加的士兵对象模板ID没找到{0}", id);
            }


        }

        // Added even when no role was found. In that case it stays null, for example for unit
        // kinds other than hero and soldier.
        attrList.AddAttr("actionRoleConfig", VarType.Object, roleConfig);
    }

    public void Play()
    {
        // Every round starts here. The map origin and camera are read for the current round before
        // the old actors are cleared and the new ones created.
        EntityActions = MonoBehaviourSingleton<ServerLogic>.Instance.Record;
        BattleDef.MapOrigin = m_pBattleVo.SceneVo.GetMapOrigin(MonoBehaviourSingleton<ServerLogic>.Instance.Round - 1);
        SetCameraPos();
        ClearGround();
        CreateRound(MonoBehaviourSingleton<ServerLogic>.Instance.GetRoundEntitys(MonoBehaviourSingleton<ServerLogic>.Instance.Round));

        BattleLua.InitHeroUI(m_dicAllHeros, m_pBattleVo);

        Debugger.Log("Play");
        // The round timer restarts from config seconds. Lua gets the speed immediately, even
        // though ticking stays paused until OnStandBy.
        m_fLessTime = GetRoundTime();
        BattleLua.HeroTimeChange(m_fSetScale);

        BattleLua.HeroRoundChange((int)MonoBehaviourSingleton<ServerLogic>.Instance.Round, (int)MonoBehaviourSingleton<ServerLogic>.Instance.MaxRound);
        // The record cursor and clock go back to 0 because ServerLogic supplies a new Record list
        // for this round.
        m_iStarIndex = 0;
        m_fPassTime = 0;
        
        SetTScaleAboutModule(m_fSetScale);
        // EnterScene takes the round as 0-based.
        EnterScene((int)MonoBehaviourSingleton<ServerLogic>.Instance.Round - 1);

        cameraAgent.Blur(false);

        // Resets the Hero model's elapsed time, which is what skill-entity lifetimes and buff
        // times are measured against.
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ClearPassTime(TimeModel.Hero);
    }

    public void Rest()
    {

        // Replays the round from the start without recreating actors. Attributes are cleared and
        // rebuilt from the stored spawn data, then each actor resets itself.
        foreach (var item in m_dicAllHeros)
        {
            item.Value.EntityAttr.ClearAttr();
            if (m_dicAllHeroInitInfo.ContainsKey(item.Key))
            {
                InitAttrByFightEntity(item.Value.EntityAttr, m_dicAllHeroInitInfo[item.Key]);
            }
        }

        foreach (EntityActor item in m_dicAllHeros.Values)
        {
            item.Rest();
        }
        m_iStarIndex = 0;
        m_fPassTime = 0;
        // Uses the setter, so Lua is first told 0 and then, two lines below, told the set speed.
        DoActioning = false;
        m_fLessTime = GetRoundTime();
        BattleLua.HeroTimeChange(m_fSetScale);
        BattleLua.InitHeroUI(m_dicAllHeros, m_pBattleVo);

        // Skill entities are destroyed rather than reset because the replayed records will spawn
        // them again.
        foreach (var item in m_dicAllSkill.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }
        m_dicAllSkill.Clear();
    }

    public void Exit()
    {
        // Clears the flags first so Update stops playing records while the teardown runs.
        m_bInit = false;
        m_bDoAction = false;

        // DOTween's global time scale is put back to 1.
        DOTween.timeScale = 1.0f;

        UnRegTimeChange();

        // Pending timers on both hero models are dropped, so scheduled round changes or damage
        // popups cannot fire after exit.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelAllTimer(TimeModel.Hero);
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelAllTimer(TimeModel.HeroGhost);

        Singleton<GameEventMgr>.Instance.RemoveEvent<HeroCameraAgent.ShakeEnum>(GameFramework.EventSystem.GameEventType.SHAKE_CAMERA, OnRecEventShakeCamera);
        Singleton<GameEventMgr>.Instance.RemoveEvent(GameFramework.EventSystem.GameEventType.ENTER_SCENE_STANDBY, OnStandBy);

        Singleton<ServerMsgMgr>.Instance.UnRegisterHandle<InstanceFightRt>(MsgId.S2CInstanceFightRt, OnInstanceFightRt);

        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.ClearPool();
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.DestroyInstance();

        // Heroes, skill entities and ghosts are all destroyed through the factory. The maps
        // themselves are left as they are, since the singleton is destroyed next.
        foreach (var item in m_dicAllHeros.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }
        foreach (var item in m_dicAllSkill.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }
        foreach (var item in GhostActor.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }


        DestroyInstance();
        if (cameraAgent != null)
        {
            cameraAgent.Blur(false);
        }
    }

    void Update()
    {

        // TickAction returns at once while DoActioning is false, so Update costs little between
        // rounds.
        TickAction();

        UpPrint();
    }

    void LateUpdate()
    {
        // HUD positions are updated after every actor has moved this frame.
        Singleton<HudMgr>.Instance.LateUpdate();
    }

    public EntityActor GetHeroEntity(long id)
    {
        if (m_dicAllHeros.ContainsKey(id))
        {
            return m_dicAllHeros[id];
        }
        return null;
    }

    public EntityActor GetGhostByOriginId(long id)
    {
        // Ghosts are keyed by the source actor's id, so a big-skill handler can look one up with
        // the record's SenderId or ReceiverId.
        if (GhostActor.ContainsKey(id))
        {
            return GhostActor[id];
        }
        return null;
    }

    public EntityActor GetHeroByRunningModel(long id)
    {
        // During a big skill this returns the ghost clone, and it returns null if no ghost was
        // made for that id.
        if (RunningModel == ETimeModel)
        {
            return GetHeroEntity(id);
        }
        else
        {
            return GetGhostByOriginId(id);
        }
    }

    public BattleEntity GetEntity(long id)
    {
        // Heroes are searched before skill entities. DoDmg relies on this to accept either kind as
        // sender or receiver.
        if (m_dicAllHeros.ContainsKey(id))
        {
            return m_dicAllHeros[id];
        }
        if (m_dicAllSkill.ContainsKey(id))
        {
            return m_dicAllSkill[id];
        }
        return null;
    }

    void EnterScene(int round)
    {
        // The round number is 0-based here. Round 0 is the first round and fades in from black.
        m_bIsBoss = IsBossRound(round);
        if (round == 0)
        {
            BattleLua.HeroFadeOutBlack();
        }
        if (m_bIsBoss)
        {
            ChangeEnterSceneState(false);
        }
        else
        {
            //不播放视频 && 直接初始化场景
            ChangeEnterSceneState(false);
        }
    }

    void ChangeEnterSceneState(bool readyEnter)
    {
        // Each actor is placed 7 units behind its spawn point, to the left when its "24" value is
        // 0 and to the right otherwise, and then walks back in. For example, a side-0 actor
        // spawned at x = 3 starts at x = -4.
        float backDistance = 7;
        foreach (var item in m_dicAllHeros)
        {
            EntityActor actor = item.Value;
            // Non-heroes use 1000 server speed units. Heroes use fastSpeed from their unit base
            // config. Both are converted to client speed.
            float speed = 1000;
            if ((long)BattleDef.UNIT_HERO == actor["22"].Int64Val)
            {
                speed = ((UnitBaseSt)actor["unitBaseConfig"].ObjectVal).fastSpeed;
            }
            speed = BattleDef.ConvertSspeed2Cspeed_RoleMove(speed);

            Vector3 spos = BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(actor));
            actor.SetPos(new Vector3(spos.x + (0 == actor["24"].Int64Val ? -backDistance : backDistance), spos.y, spos.z));
            actor.ChangeState((int)ActorState.EnterScene, false, readyEnter, spos, speed);
        }
    }

    /// <summary>
    /// Runs when the scene-standby event fires. Ticking starts only once every living actor is
    /// idle. In round 1 the start sound plays and ticking waits for the Lua start UI's callback.
    /// </summary>
    void OnStandBy()
    {
        //需要主动改变状态 避免逻辑出现问题
        if (CheckAllAliveHeroInState((int)ActorState.Idle))
        {
            if (MonoBehaviourSingleton<ServerLogic>.Instance.Round == 1)
            {
                BattleDef.PlayBasicStringSound("heroBattleStartSE", TimeModel.Hero);
                BattleLua.HeroStartUI(() =>
                {
                    DoActioning = true;
                });
            }
            else
            {
                DoActioning = true;
            }
        }
    }

    /// <summary>
    /// 开始播放退场
    /// </summary>
    public void OnExitScene(FightRecord record)
    {
        // Does nothing unless ParserProperty found the fight-result argument in this record.
        // Playback stops at once so no later record is played.
        if (_dicTempInt.ContainsKey(((long)BattleDef.BehArgFightResult).ToString()))
        {
            DoActioning = false;
            int result = (int)_dicTempInt[((long)BattleDef.BehArgFightResult).ToString()];
            // ServerLogic is told the result before IsOver is read, so IsOver covers the round
            // that just ended.
            MonoBehaviourSingleton<ServerLogic>.Instance.NextRound(result);
            bool leftWin = result == FightResultRedWin;
            bool isReady = MonoBehaviourSingleton<ServerLogic>.Instance.IsOver;

            // When the battle is over, the finish event fires now and EndDo follows after 2 s on
            // the Hero time model.
            if (isReady)
            {
                //广播一下战斗播放结束事件
                Singleton<GameEventMgr>.Instance.TriggerEvent(GameFramework.EventSystem.GameEventType.HEROFIGHT_OVER);

                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Hero, () =>
                {
                    EndDo(leftWin);
                }, 2.0f);
            }
            else
            {
                // Otherwise every living actor goes idle. If red won, red-side actors start
                // walking to the next area 1 s later.
                foreach (var item in m_dicAllHeros.Values)
                {
                    EntityActor hero = item;
                    if ((int)ActorState.Die != hero.CurState)
                    {
                        hero.ChangeState((int)ActorState.Idle);
                        if (hero["24"].IntVal == (int)BattleDef.FIGHT_SIDE_RED)
                        {
                            if (leftWin)
                            {
                                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Hero, () =>
                                {
                                    float speed = 1000;
                                    if (hero["22"].Int64Val == (long)BattleDef.UNIT_HERO)
                                    {
                                        speed = ((UnitBaseSt)hero["unitBaseConfig"].ObjectVal).fastSpeed;
                                    }
                                    speed = BattleDef.ConvertSspeed2Cspeed_RoleMove(speed);
                                    hero.ChangeState((int)ActorState.GoNext, false, speed);
                                }, 1.0f);
                            }
                        }
                    }
                }
                // The black flash at 4 s covers the scene change, and Play builds the next round
                // at 4.2 s.
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Hero, () =>
                {
                    Debugger.LogFormat("刷黑幕!!!!");
                    BattleLua.HeroBlackFlash();
                }, 4f);
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Hero, () =>
                {
                    Play();
                }, 4.2f);
            }
        }
    }

    public void OnClkExitBtn()
    {
        // The result comes from ServerLogic's RoundFightResult because the button can be pressed
        // before a finish record is played.
        bool leftWin = MonoBehaviourSingleton<ServerLogic>.Instance.RoundFightResult == FightResultRedWin;
        EndDo(leftWin, true);
    }

    public void EndDo(bool leftWin, bool clkExit = false)
    {
        // Blurs the scene and destroys every hero and skill entity. The maps are not cleared, so
        // EndStand below still walks the actor map.
        cameraAgent.Blur(true);
        SetTScaleAboutModule(1);

        foreach (var item in m_dicAllHeros.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }
        foreach (var item in m_dicAllSkill.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }

        // Arena replays just close the panels and leave. Monster battles always show the result.
        // Push-figure battles react here only when the exit button was pressed.
        if (m_pBattleVo.battleType == GameDefine.BattleTypeArenaReport)
        {
            BattleLua.CloseAllHeroPanel();
            GameLuaCaller.ExitHeroFight();
        }
        else if (m_pBattleVo.battleType == GameDefine.BattleTypeMonster)
        {
            BattleLua.ShowResult(m_pBattleVo.ResultUIData);
            EndStand(leftWin, m_pBattleVo.battleType);
        }
        else if (m_pBattleVo.battleType == GameDefine.BattleTypePushFigure)
        {
            // A clicked exit in a push-figure battle shows the loss panel, yet EndStand is given
            // true, so the red side is selected.
            if (clkExit)
            {
                BattleLua.ShowHeroLoss(m_pBattleVo.ResultUIData);
                EndStand(true, m_pBattleVo.battleType);
            }
        }
        else
        {
            //选手方是红方  左方
            if (leftWin)
            {
                BattleLua.ShowResult(m_pBattleVo.ResultUIData);
                EndStand(leftWin, m_pBattleVo.battleType);
            }
            else
            {
                BattleLua.ShowHeroLoss(m_pBattleVo.ResultUIData);
            }
        }
    }

    /// <summary>
    /// 结算时playEndStand 停止动画要收到打击再继续
    /// </summary>
    /// <param name="leftWin"></param>
    void EndStand(bool leftWin, int battleType)
    {
        // Monster battles always count as a red win here.
        if (battleType == GameDefine.BattleTypeMonster)
        {
            leftWin = true;
        }

        List<int> attendList = new List<int>();
        List<int> lossList = new List<int>();

        foreach (var actor in m_dicAllHeros.Values)
        {
            // When leftWin is true, actors whose "24" value equals FIGHT_SIDE_RED are chosen,
            // otherwise the other side. Chosen dead actors go to lossList and living ones to
            // attendList, by their "20" id.
            bool inBlue = actor["24"].IntVal == (int)BattleDef.FIGHT_SIDE_RED;
            if ((leftWin && inBlue) || (!leftWin && !inBlue))
            {
                if ((int)ActorState.Die == actor.CurState)
                {
                    lossList.Add(actor["20"].IntVal);
                }
                else
                {
                    attendList.Add(actor["20"].IntVal);
                }
            }
        }
        BattleLua.StandHero(lossList, attendList);
    }

    void OnInstanceFightRt(InstanceFightRt msg)
    {
        // Replies with Rt other than 1 are ignored.
        if (msg.Rt != 1)
        {
            return;
        }

        ResultData data = new ResultData();
        data.result = MonoBehaviourSingleton<ServerLogic>.Instance.RoundFightResult;
        data.star = msg.MeetCondition;
        // Star count is out of a fixed 3. The lord reward fields are filled with zeros.
        data.maxStar = 3;
        data.props = msg.Reward;
        data.floodId = msg.FloorId;
        data.battleType = m_pBattleVo.battleType;
        data.lord = new LordReward() { addExp = 0, lv = 0, protoId = 0 };
        data.heros = BattleVo.ConvertHFheroInfo(msg.HeroInfos);
        if (data.result == FightResultRedWin)
        {
            BattleLua.ShowResult(data);
        }
        else
        {
            BattleLua.ShowHeroLoss(data);
        }

        // The panel choice above follows RoundFightResult, while the stand list follows the
        // message's own FightResult.
        EndStand(msg.FightResult == FightResultRedWin, m_pBattleVo.battleType);
    }

    int GetRoundTime()
    {
        // Returns whole seconds from the basic config. Monster battles use "monsterBattleTime" and
        // every other type uses "battleTime". int.Parse throws on a bad value.
        if (m_pBattleVo.battleType == GameDefine.BattleTypeMonster)
        {
            return int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("monsterBattleTime"));
        }
        else
        {
            return int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("battleTime"));
        }
    }

    bool IsBossRound(int round)
    {
        // Always returns false, so m_bIsBoss is false for every round.
        return false;
    }

    void TickAction()
    {

        // Three stages run in order on each frame: the bullet-time state machine, then big-skill
        // replay (which returns early), then normal record playback.
        if (!DoActioning)
        {
            return;
        }

        // Runs before the big-skill branch and regardless of m_bVideoLoad, so the delay also
        // counts down while a skill video loads or plays.
        if (_isInBulletTime)
        {
            if (_bulletTimeState == BulletTimeState.Ready)
            {
                // The delay counts in ghost-scaled time. With a 300 ms delay and ghost scale 1,
                // Effect begins after 0.3 s of Time.deltaTime.
                _bulletTimeDelay -= Time.deltaTime * m_fSuperRTs;
                if (_bulletTimeDelay <= 0)
                {
                    _bulletTimeState = BulletTimeState.Effect;
                    // The ghost model's current scale is saved and then multiplied by the
                    // bullet-time scale. For example, 1 × 0.25 slows ghosts to a quarter speed.
                    _curBigSkillTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(TimeModel.HeroGhost);
                    MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.HeroGhost, _curBigSkillTimeScale * _buttleTimeScale);
                }

            }
            else if (_bulletTimeState == BulletTimeState.Effect)
            {
                // The duration counts down at the saved pre-effect rate, not the slowed rate. An
                // 800 ms effect at saved scale 1 therefore lasts 0.8 s of Time.deltaTime.
                _bulletTimeDuration -= Time.deltaTime * _curBigSkillTimeScale;
                if (_bulletTimeDuration <= 0)
                {
                    // Restores the saved ghost scale and clears the flag, so a later big skill can
                    // start bullet time again.
                    _bulletTimeState = BulletTimeState.None;
                    _isInBulletTime = false;
                    MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.HeroGhost, _curBigSkillTimeScale);
                }
            }
        }

        //大招专属计算方式
        if (m_bInBigSkill)
        {
            // While a video is loading or playing, neither the replay clock nor the show-time
            // countdown moves.
            if (m_bVideoLoad)
            {
                m_fSuperPassTime += UnityEngine.Time.deltaTime * m_fSuperRTs;
                m_fSuperLessTime -= UnityEngine.Time.deltaTime * m_fSuperRTs;

                // Finds the highest gathered record whose retimed frame is due. The list was
                // sorted by RefactorBigSkillFrame, so every record from the cursor up to that
                // index is due.
                m_iSuperEndIndex = -1;
                for (int i = m_iSuperSIndex; i < bigSkillFrames.Count; i++)
                {
                    float t = bigSkillFrames[i].Frame * FrameDeltaTime;
                    if (t <= m_fSuperPassTime)
                    {
                        m_iSuperEndIndex = i;
                    }
                }

                if (m_iSuperEndIndex != -1)
                {
                    // Each record is parsed and then dispatched, the same as in normal play.
                    // Because RunningModel is HeroGhost, the handlers act on the ghosts.
                    for (int i = m_iSuperSIndex; i < m_iSuperEndIndex + 1; i++)
                    {
                        ParserProperty(bigSkillFrames[i]);
                        DoAction(bigSkillFrames[i]);
                        m_iSuperSIndex = i + 1;
                    }
                }

                // The skill ends when its show time runs out, measured from when m_bVideoLoad
                // became true. Gathered records not yet due by then are not replayed here.
                if (m_fSuperLessTime <= 0)
                {
                    DoBigSkillEnd(bigSkillFrames);
                    m_bInBigSkill = false;
                    // DoBigSkillEnd has just set the Hero scale to 1, and this restores the
                    // player's chosen speed.
                    MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, m_fSetScale);
                }
            }
            return;
        }
        // The server logic is advanced to the same pass time as the local clock.
        m_fPassTime += UnityEngine.Time.deltaTime * m_fNormalTs;
        MonoBehaviourSingleton<ServerLogic>.Instance.UpdateLogic(m_fPassTime);
        m_fLessTime -= UnityEngine.Time.deltaTime * m_fNormalTs;


        // Finds the highest record index whose frame time has passed. For example, with a pass
        // time of 3.75 s, a record at frame 37 (3.7 s) is due and one at frame 38 is not.
        m_iEndIndex = -1;
        for (int i = m_iStarIndex; i < EntityActions.Count; i++)
        {
            float t = EntityActions[i].Frame * FrameDeltaTime;
            if (t <= m_fPassTime)
            {
                m_iEndIndex = i;
            }
        }

        if (m_iEndIndex != -1)
        {
            for (int i = m_iStarIndex; i < m_iEndIndex + 1; i++)
            {
                // Must run before the big-skill checks, because IsBigSkillStar, IsBulletTimeSkill
                // and IsBigSkillOver read the skill id and other values from the scratch maps.
                ParserProperty(EntityActions[i]);

                // While collecting, records are only gathered, not dispatched. They are played
                // later by the replay branch.
                if (m_bInBigSkill)
                {
                    // Collection closes on the first record that does not belong to the skill, or
                    // on the last record due this tick, which is gathered first.
                    if (IsBigSkillOver(EntityActions[i]) || i == m_iEndIndex)
                    {
                        if (i == m_iEndIndex)
                        {
                            // DoBigSkillStar retimes the gathered list and may start a video. From
                            // the next tick, TickAction takes the replay branch.
                            bigSkillFrames.Add(EntityActions[i]);
                        }
                        m_iBigSkillFrame = -1;
                        DoBigSkillStar(bigSkillFrames);

                        // When an outside record closed the collection, the cursor stays on that
                        // record and the loop breaks. That record plays through normal ticking
                        // after the big skill ends.
                        if (i != m_iEndIndex)
                        {
                            m_iStarIndex = i;
                            break;
                        }
                        else
                        {
                            m_iStarIndex = i + 1;
                        }
                    }
                    else
                    {
                        // The cursor is not advanced while gathering. Closing the collection sets
                        // it past the gathered records.
                        bigSkillFrames.Add(EntityActions[i]);
                        continue;
                    }
                }
                else
                {
                    // Reassigned on every record played outside a collection. A sing record of a
                    // skill whose main config type is 1 opens a new collection.
                    m_bInBigSkill = IsBigSkillStar(EntityActions[i]);

                    if (m_bInBigSkill)
                    {
                        // The sing record's frame and sender define which following records
                        // IsBigSkillOver treats as part of the skill.
                        m_iBigSkillFrame = EntityActions[i].Frame;
                        m_iBigSkillSendId = EntityActions[i].SenderId;

                        bigSkillFrames.Clear();
                        bigSkillFrames.Add(EntityActions[i]);

                        m_iSuperSIndex = 0;
                        // The replay clock starts at the sing record's time so it shares a time
                        // base with the retimed frames. For example, a sing record at frame 50
                        // starts the clock at 5.0 s.
                        m_fSuperPassTime = EntityActions[i].Frame * FrameDeltaTime;
                        m_bVideoLoad = false;

                        // Bullet time starts only if none is running. It begins in Ready with the
                        // config values converted from milliseconds to seconds.
                        if (!_isInBulletTime)
                        {
                            BulletTimeSt bullet = IsBulletTimeSkill(EntityActions[i]);
                            if (bullet != null)
                            {
                                _isInBulletTime = true;
                                _bulletTimeState = BulletTimeState.Ready;
                                _buttleTimeScale = bullet.scale;
                                _bulletTimeDelay = bullet.delay * 0.001f;
                                _bulletTimeDuration = bullet.duration * 0.001f;
                            }
                        }

                        // If the sing record is the last record due this tick, the collection
                        // closes at once and holds only this record.
                        if (i == m_iEndIndex)
                        {
                            m_iBigSkillFrame = -1;
                            DoBigSkillStar(bigSkillFrames);
                            m_iStarIndex = i + 1;
                        }
                    }
                    else
                    {
                        // Records outside a big skill are dispatched right away and the cursor
                        // moves past them.
                        DoAction(EntityActions[i]);
                        m_iStarIndex = i + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否为子弹时间
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    BulletTimeSt IsBulletTimeSkill(FightRecord record)
    {
        // Returns the skill's bullet-time settings only for sing records whose skill id has a
        // level config marked valid. Every other case returns null.
        if (record.Request.BehaviorType == (int)BattleDef.BehSingSkill)
        {
            int skillTypeId = 0;
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
            {
                skillTypeId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];

                HeroSkillLevelSt skillLvConf = Singleton<ConfigManager>.Instance.GetHeroSkill(skillTypeId);
                if (skillLvConf != null && skillLvConf.BulletTimeInfo.valid)
                {
                    return skillLvConf.BulletTimeInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 是否进入大招奏效环节
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    bool IsBigSkillStar(FightRecord record)
    {
        // True only for sing records whose skill main config has type 1. It relies on
        // ParserProperty having filled the skill id.
        if (record.Request.BehaviorType == (int)BattleDef.BehSingSkill)
        {
            int skillTypeId = 0;
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
            {
                skillTypeId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];

                HeroSkillMainSt main = Singleton<ConfigManager>.Instance.GetHeroSkillMain(skillTypeId);
                if (main != null && main.type == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否停止了大招搜集并且开始播放
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    bool IsBigSkillOver(FightRecord record)
    {
        // Returns false only for records in the sing record's frame, from the same sender, with a
        // skill or buff behaviour type. Any other record ends the collection.
        if (record.Frame == m_iBigSkillFrame)
        {
            if (record.SenderId != m_iBigSkillSendId)
            {
                return true;
            }
            else if (
                record.Request.BehaviorType != (int)BattleDef.BehSingSkill
                && record.Request.BehaviorType != (int)BattleDef.BehLaunchSkill
                && record.Request.BehaviorType != (int)BattleDef.BehLaunchSkillEffect
                && record.Request.BehaviorType != (int)BattleDef.BehSkillEffect
                && record.Request.BehaviorType != (int)BattleDef.BehAttachBuff
                && record.Request.BehaviorType != (int)BattleDef.BehDetachBuff)
            {
                return true;
            }
            return false;
        }
        else
        {
            // A record in any other frame ends the collection.
            return true;
        }
    }


    /// <summary>
    /// 刻帧真正执行方法
    /// </summary>
    /// <param name="record"></param>
    void DoAction(FightRecord record)
    {
        // First spawns the entities that ParserProperty queued from this record. Heroes go into
        // the hero map and skill entities into the skill map. Other unit kinds are skipped.
        for (int i = 0; i < _waitAddEntity.Count; i++)
        {
            GameAttrList attList = new GameAttrList();
            InitAttrByFightEntity(attList, _waitAddEntity[i]);
            // A throwaway attribute list is built only to read the unit kind under "22". The real
            // entity gets its own list afterwards.
            if (attList["22"].IntVal == (int)BattleDef.UNIT_HERO)
            {
                EntityActor heroEntity = BattleEntityFactory.Instance.CreateBtEntity<EntityActor>(TimeModel.Hero);
                InitAttrByFightEntity(heroEntity.EntityAttr, _waitAddEntity[i]);
                Vector3 createPos = BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(heroEntity));
                heroEntity.OnCreate(null, createPos);
                m_dicAllHeros.Add(_waitAddEntity[i].Id, heroEntity);
            }
            else if (attList["22"].IntVal == (int)BattleDef.UNIT_SKILL)
            {
                EntitySkill skillEntity = BattleEntityFactory.Instance.CreateBtEntity<EntitySkill>(TimeModel.Hero);
                InitAttrByFightEntity(skillEntity.EntityAttr, _waitAddEntity[i]);
                // The delay until removal is 0.01 × the "56" value minus the current Hero time.
                // For example, a value of 500 at Hero time 3.2 s gives a removal 1.8 s later.
                float removeTime = 0.01f * skillEntity["56"].IntVal - MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(TimeModel.Hero);
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, () =>
                {
                    Singleton<BattleEntityFactory>.Instance.DestroyEntity(skillEntity.Id);
                    if (m_dicAllSkill.ContainsKey(skillEntity.Id))
                    {
                        m_dicAllSkill.Remove(skillEntity.Id);
                    }
                }, removeTime);

                Vector3 createPos = BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(skillEntity));
                skillEntity.OnCreate(createPos);
                m_dicAllSkill.Add(_waitAddEntity[i].Id, skillEntity);
            }
        }

        // Dispatches on behaviour type. Types not listed are ignored, and a failed big skill is
        // only logged.
        switch (record.Request.BehaviorType)
        {
            case (int)BattleDef.BehProperty:
                OnRecChangeProperty(record);
                break;
            case (int)BattleDef.BehMove:
                OnRecBehMove(record);
                break;
            case (int)BattleDef.BehMoveEnd:
                OnRecBehMoveEnd(record);
                break;
            case (int)BattleDef.BehStartAttack:
                OnRecBehSAtk(record);
                break;
            case (int)BattleDef.BehShootAttack:
                OnRecBehShootAtk(record);
                break;
            case (int)BattleDef.BehAttack:
                OnRecBehAtk(record);
                break;
            case (int)BattleDef.BehDie:
                OnRecBehDie(record);
                break;
            case (int)BattleDef.BehSingSkill:
                OnRecBehSingSkill(record);
                break;
            case (int)BattleDef.BehLaunchSkill:
                OnRecBehDoSkill(record);
                break;
            case (int)BattleDef.BehLaunchSkillEffect:
                OnRecBehGetSkillEffect(record);
                break;
            case (int)BattleDef.BehSkillEffect:
                OnRecBehDoSkillEffect(record);
                break;
            case (int)BattleDef.BehAttachBuff:
                OnRecBehAttachBuff(record);
                break;
            case (int)BattleDef.BehDetachBuff:
                OnRecBehDetachBuff(record);
                break;
            case (int)BattleDef.BehFightFinish:
                OnExitScene(record);
                break;
            case (int)BattleDef.BehDoBigSkillFail:
                Debug.Log("释放大招失败");
                break;
        }
    }

    void ParserProperty(FightRecord record)
    {
        // All four scratch collections are emptied first, so nothing from the previous record
        // leaks into this one.
        _dicTempFloat.Clear();
        _dicTempInt.Clear();
        _dicTempData.Clear();
        _waitAddEntity.Clear();

        // If a property type appears twice, the first value is kept and the repeat is only logged.
        for (int i = 0; i < record.Request.IntPropertys.Count; i++)
        {
            if (!_dicTempInt.ContainsKey(record.Request.IntPropertys[i].PropertyType.ToString()))
            {
                _dicTempInt.Add(record.Request.IntPropertys[i].PropertyType.ToString(), record.Request.IntPropertys[i].PropertyValue);
            }
            else
            {
                Debugger.LogFormat("一个消息里出现了相同的属性变化{0}", record.Request.BehaviorType);
            }
        }

        // The same dictionary object is refilled in place.
        _dicTempData = ParserData(_dicTempData, record);

        // Entities listed in the record are queued here and spawned by DoAction before the
        // behaviour is handled.
        for (int i = 0; i < record.Request.Entitys.Count; i++)
        {
            _waitAddEntity.Add(record.Request.Entitys[i]);
        }
    }

    Dictionary<string, List<PropertyVO>> ParserData(Dictionary<string, List<PropertyVO>> outPut, FightRecord record)
    {
        // With null it builds a fresh map, so a caller can parse array properties without touching
        // the shared scratch map.
        if (outPut == null)
        {
            outPut = new Dictionary<string,List<PropertyVO>>();
        }
        else
        {
            outPut.Clear();
        }
        // Array properties are grouped by tag. For example, two arrays with the same tag become a
        // list of two PropertyVO entries under that tag.
        for (int i = 0; i < record.Request.ArrayPropertys.Count; i++)
        {
            int arrTag = record.Request.ArrayPropertys[i].PropertyType;
            if (!outPut.ContainsKey(arrTag.ToString()))
            {
                outPut.Add(arrTag.ToString(), new List<PropertyVO>());
            }
            ArrayProperty arrProp = record.Request.ArrayPropertys[i];
            // Only the int map gets filled. The float map stays empty, and a repeated name inside
            // one array keeps its first value.
            PropertyVO vo = new PropertyVO();
            vo._dicTempInt = new Dictionary<string, long>();
            vo._dicTempFloat = new Dictionary<string, double>();
            outPut[arrTag.ToString()].Add(vo);

            string pName = null;
            long pLongVal = 0;
            if (arrProp.IntPropertys != null)
            {
                for (int intCount = 0; intCount < arrProp.IntPropertys.Count; intCount++)
                {
                    pName = arrProp.IntPropertys[intCount].PropertyType.ToString();
                    pLongVal = arrProp.IntPropertys[intCount].PropertyValue;
                    if (!vo._dicTempInt.ContainsKey(pName))
                    {
                        vo._dicTempInt.Add(pName, pLongVal);
                    }
                    else
                    {

                        Debugger.LogFormat("{0} intPropertys: AttrName {1} 重复了", arrTag, pName);
                    }
                }
            }
        }
        return outPut;
    }

    /// <summary>
    /// 改变属性
    /// </summary>
    /// <param name="record"></param>
    void OnRecChangeProperty(FightRecord record)
    {
        // When DebugHeroId is non-zero, only that sender's records are logged. The other behaviour
        // handlers follow the same pattern.
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("Prop ----{1} {0}", record.ToString(), m_fPassTime);
            }
        }
        else
        {
            Debugger.LogFormat("Prop ----{1} {0}", record.ToString(), m_fPassTime);
        }

        // Records for an id with no live actor are only logged.
        if (m_dicAllHeros.ContainsKey(record.SenderId))
        {
            EntityActor heroEntity = m_dicAllHeros[record.SenderId];
            for (int i = 0; i < record.Request.IntPropertys.Count; i++)
            {

                // Every int property in the record is written onto the actor. The checks below
                // decide which side effects to trigger.
                heroEntity[record.Request.IntPropertys[i].PropertyType.ToString()].Int64Val = record.Request.IntPropertys[i].PropertyValue;
            }

            if (_dicTempInt.ContainsKey(Attr.Hp))
            {
                BattleLua.HeroHpMpChange(record.SenderId, true, _dicTempInt[Attr.Hp]);
            }
            if (_dicTempInt.ContainsKey(Attr.HpMax))
            {
                BattleLua.MaxHpChanged(record.SenderId, _dicTempInt[Attr.HpMax]);
            }
            if (_dicTempInt.ContainsKey(Attr.Morale))
            {
                BattleLua.HeroHpMpChange(record.SenderId, false, _dicTempInt[Attr.Morale]);
            }

            // A new target coordinate turns the actor to face it at once, with speed 0.
            if (_dicTempInt.ContainsKey(Attr.TargetX)
               || _dicTempInt.ContainsKey(Attr.TargetY))
            {
                Vector3 newDir = BattleDef.ConvertSdir2Cdir(BattleDef.GetAttrTargetPos(heroEntity));
                heroEntity.MoveDir(newDir, 0);
            }

            // A new position snaps the actor to it with speed 0.
            if (_dicTempInt.ContainsKey(Attr.PosX)
               || _dicTempInt.ContainsKey(Attr.PosY))
            {
                heroEntity.MovePos(BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(heroEntity)), 0);
            }
        }
        else
        {
            Debugger.LogFormat("改变属性的目标对象 没有找到{0}   {1}", record.SenderId, record.ReceiverId);
        }
    }

    void OnRecBehMove(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("101 Move ----{1} {0}", record.ToString(), m_fPassTime);
            }
        }
        else
        {
            Debugger.LogFormat("101 Move ----{1} {0}", record.ToString(), m_fPassTime);
        }

        if (m_dicAllHeros.ContainsKey(record.SenderId))
        {
            EntityActor heroEntity = m_dicAllHeros[record.SenderId];
            // Both target coordinates must be present. The actor then runs toward them, and the
            // true flag marks the vector as a direction.
            if (_dicTempInt.ContainsKey(Attr.TargetX)
               && _dicTempInt.ContainsKey(Attr.TargetY))
            {
                heroEntity[Attr.TargetX].DoubleVal = _dicTempInt[Attr.TargetX];
                heroEntity[Attr.TargetY].DoubleVal = _dicTempInt[Attr.TargetY];

                Vector3 newDir = BattleDef.ConvertSdir2Cdir(BattleDef.GetAttrTargetPos(heroEntity));
                heroEntity.ChangeState((int)ActorState.Run, false, true, newDir);

            }
            else if (_dicTempInt.ContainsKey(Attr.PosX)
                && _dicTempInt.ContainsKey(Attr.PosY))
            {
                // Otherwise, if both position coordinates are present, the actor runs to that
                // point, and the false flag marks the vector as a position.
                heroEntity[Attr.PosX].DoubleVal = _dicTempInt[Attr.PosX];
                heroEntity[Attr.PosY].DoubleVal = _dicTempInt[Attr.PosY];

                Vector3 newDir = BattleDef.ConvertSpos2Cpos(BattleDef.GetAttrPos(heroEntity));
                heroEntity.ChangeState((int)ActorState.Run, false, false, newDir);
            }
        }

    }

    void OnRecBehMoveEnd(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("102 MoveEnd ----{1} {0}", record.ToString(), m_fPassTime);
            }
        }
        else
        {
            Debugger.LogFormat("102 MoveEnd ----{1} {0}", record.ToString(), m_fPassTime);
        }

        if (m_dicAllHeros.ContainsKey(record.SenderId))
        {
            EntityActor heroEntity = m_dicAllHeros[record.SenderId];

            // Idle is set only if the actor is still running, so an attack or death state started
            // in the same frame is not interrupted.
            heroEntity.StopMove();
            if ((int)ActorState.Run == heroEntity.CurState)
            {
                heroEntity.ChangeState((int)ActorState.Idle);
            }
        }

    }

    void OnRecBehSAtk(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("103 StarAtk ---- {0}", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("103 StarAtk ---- {0}", record.ToString());
        }

        // Both the sender and the receiver must be live actors.
        if (m_dicAllHeros.ContainsKey(record.SenderId) && m_dicAllHeros.ContainsKey(record.ReceiverId))
        {
            int atkIndex = 0;
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgAtkIndex).ToString()))
            {
                atkIndex = (int)_dicTempInt[((int)BattleDef.BehArgAtkIndex).ToString()];
            }


            EntityActor heroEntity = m_dicAllHeros[record.SenderId];
            EntityActor defEntity = m_dicAllHeros[record.ReceiverId];

            // The attack index is stored on the actor because OnRecBehShootAtk later reads it to
            // choose the bullet offset and effects. A missing index defaults to 0.
            heroEntity["atkindex"].IntVal = atkIndex;
            heroEntity.ChangeState((int)ActorState.Atk, false, defEntity, atkIndex);

        }
    }


    void OnRecBehShootAtk(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("104 StartShoot ---- {0}", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("104 StartShoot ---- {0}", record.ToString());
        }

        if (m_dicAllHeros.ContainsKey(record.SenderId) && m_dicAllHeros.ContainsKey(record.ReceiverId))
        {
            EntityActor heroEntity = m_dicAllHeros[record.SenderId];
            EntityActor defEntity = m_dicAllHeros[record.ReceiverId];

            // The bullet is registered as a child of the shooter and parented to it.
            EntityFlyItem bulletEntity = BattleEntityFactory.Instance.CreateBtEntity<EntityFlyItem>(TimeModel.Hero);
            heroEntity.InsertChild(bulletEntity.Id);
            bulletEntity.SetParent(heroEntity);
            Vector3 fromPos = heroEntity.GoRoot.transform.position;
            Vector3 toPos = defEntity.GoRoot.transform.position;

            
            UnitBaseSt unitBase = heroEntity["unitBaseConfig"].ObjectVal as UnitBaseSt;
            ActionRoleSt actionRoleConfig = heroEntity["actionRoleConfig"].ObjectVal as ActionRoleSt;
            int index = heroEntity["atkindex"].IntVal;
            // The offset for the "atk" + index action is mirrored on x when the shooter faces
            // left.
            Vector3 offset = actionRoleConfig.GetActionBulletOffset("atk" + index);
            offset.x = heroEntity.DirLeft ? -1 * offset.x : 1 * offset.x;
            fromPos = fromPos + offset;

            // Flight time is distance divided by the converted bullet speed. For example, 6 units
            // at 3 units per second gives 2 s.
            float destroyTime = Vector3.Distance(fromPos, toPos) / BattleDef.ConvertSspeed2Cspeed(unitBase.bulletSpeed);

            bulletEntity.EntityAttr.AddAttr("flyItemEffectId", VarType.Int, actionRoleConfig.GetAtkFlyEff(index));
            bulletEntity.EntityAttr.AddAttr("flyItemBoomEffectId", VarType.Int, actionRoleConfig.GetAtkBombEff(index));

            bulletEntity.OnCreate(fromPos, toPos, destroyTime);
            Debugger.LogFormat("子弹开始移动 起始点:{0} 终点:{1} 移动速度:{2} 所需时间:{3}  当前时间:{4}", fromPos, toPos, unitBase.bulletSpeed, destroyTime, Time.time);


        }
    }

    void OnRecBehAtk(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("105 Atk ---- {0}", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("105 Atk ---- {0}", record.ToString());
        }

        Debugger.LogFormat("普攻触发伤害时间点:{0}", Time.time);
        // Basic attacks pass true, so DoDmg drops any heal or morale values.
        DoDmg(record, true);

        //特效播放
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgAtkIndex).ToString()))
        {
            EntityActor atkEntity = GetHeroEntity(record.SenderId);
            EntityActor defEntity = GetHeroEntity(record.ReceiverId);
            int index = (int)_dicTempInt[((int)BattleDef.BehArgAtkIndex).ToString()];

            if (atkEntity != null && defEntity != null)
            {
                ActionRoleSt atkRoleConfig = (ActionRoleSt)atkEntity["actionRoleConfig"].ObjectVal;
                ActionRoleSt defRoleConfig = (ActionRoleSt)defEntity["actionRoleConfig"].ObjectVal;

                // An effect id of 0 means no hit effect. The effect is placed on the defender's
                // foot and sorted at its position.
                int hitEffId = atkRoleConfig.GetAtkDmgEff(index);
                if (hitEffId != 0)
                {
                    SpEffectObject o = Singleton<SpEffectMgr>.Instance.CreateEffectObj(hitEffId, BattleDef.GetPoolNameByModel(ETimeModel), ETimeModel, defEntity.Id, defEntity.GoFoot.transform, defRoleConfig);
                    if (o != null)
                    {
                        BattleDef.SetSpObjOrder(o, defEntity.GoRoot.transform.position, false);
                    }
                }
            }
        }
    }

    void OnRecBehSingSkill(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>106 SingSkill ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>106 SingSkill ---- {0}</color>", record.ToString());
        }

        int skillTypeId = 0;
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
        {
            skillTypeId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];
        }

        // A missing skill id falls back to 0. The cast state is set only if the skill main config
        // exists.
        HeroSkillMainSt main = Singleton<ConfigManager>.Instance.GetHeroSkillMain(skillTypeId);
        if (main != null)
        {
            if (m_dicAllHeros.ContainsKey(record.SenderId))
            {
                // Presence is checked in the hero map, but the actor used is the one for the
                // running model, which is the ghost during a big skill.
                EntityActor heroEntity = GetHeroByRunningModel(record.SenderId);
                heroEntity.ChangeState((int)ActorState.Skill, false, skillTypeId);
            }
        }
    }

    void OnRecBehDoSkill(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>107 DoSkill ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>107 DoSkill ---- {0}</color>", record.ToString());
        }
    }

    void OnRecBehGetSkillEffect(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>108 GetSkillEffect ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>108 GetSkillEffect ---- {0}</color>", record.ToString());
        }

        // Needs both the skill effect id and the skill id. The start coordinates default to 0 when
        // absent.
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
        {
            if (_dicTempInt.ContainsKey(((long)BattleDef.BehArgSkillId).ToString()))
            {
                float fromX = 0;
                float fromY = 0;
                if (_dicTempInt.ContainsKey(((long)BattleDef.BehArgMoveFromX).ToString()))
                {
                    fromX = _dicTempInt[((long)BattleDef.BehArgMoveFromX).ToString()];
                }
                if (_dicTempInt.ContainsKey(((long)BattleDef.BehArgMoveFromY).ToString()))
                {
                    fromY = _dicTempInt[((long)BattleDef.BehArgMoveFromY).ToString()];
                }

                int skillEffId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];
                int skillTypeId = (int)_dicTempInt[((long)BattleDef.BehArgSkillId).ToString()];
                // inSuper is true during a big skill, so the effects it creates are sorted for the
                // ghost layer.
                DoRecBehGetSkillEffect(record.SenderId, skillTypeId, skillEffId, record, fromX, fromY, RunningModel == TimeModel.HeroGhost);
            }
        }
    }

    void DoRecBehGetSkillEffect(long atkId, int skillId, int skillEffId, FightRecord record, float fromX, float fromY, bool inSuper)
    {
        // Runs only when both the effect config and the skill level config exist and the effect
        // defines a bullet effect.
        HeroSkillLevelSt skillLvConfig = Singleton<ConfigManager>.Instance.GetHeroSkill(skillId);
        if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffId) && skillLvConfig != null)
        {
            HeroSkillEffectSt skillEffectConfig = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffId];
            if (skillEffectConfig.bulletEffect != 0)//子弹特效
            {
                // A non-zero bullet speed sends flying bullets from the start point. A zero speed
                // places the effect directly on the target actors.
                if (skillEffectConfig.bulletSpeed != 0)
                {
                    Vector3 fromPos = new Vector3(fromX, fromY, 0);
                    fromPos = BattleDef.ConvertSpos2Cpos(fromPos);


                    // bulletEffectPos 0 aims at the main entity and uses only the first entry,
                    // logging any extras. bulletEffectPos 1 aims at every target entity.
                    if (skillEffectConfig.bulletEffectPos == 0)
                    {
                        if (_dicTempData.ContainsKey(((int)BattleDef.BehArgMainEntity).ToString()))
                        {
                            List<PropertyVO> VOs = _dicTempData[((int)BattleDef.BehArgMainEntity).ToString()];
                            for (int i = 0; i < VOs.Count; i++)
                            {
                                if (i > 0)
                                {
                                    Debugger.LogFormat("技能主目标 不应该有多份");
                                }
                                else if (VOs[i]._dicTempInt.ContainsKey(((int)BattleDef.BehArgEntityId).ToString())
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosX)
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosY)
                                    )
                                {
                                    Vector3 toPos = new Vector3((float)VOs[i]._dicTempInt[Attr.PosX], (float)VOs[i]._dicTempInt[Attr.PosY], 0);
                                    toPos = BattleDef.ConvertSpos2Cpos(toPos);
                                    SkillShootBullet(atkId, fromPos, toPos, skillEffectConfig, skillLvConfig);
                                }
                            }
                        }
                    }
                    if (skillEffectConfig.bulletEffectPos == 1)
                    {
                        if (_dicTempData.ContainsKey(((int)BattleDef.BehArgTargetEntity).ToString()))
                        {
                            List<PropertyVO> VOs = _dicTempData[((int)BattleDef.BehArgTargetEntity).ToString()];
                            for (int i = 0; i < VOs.Count; i++)
                            {
                                if (VOs[i]._dicTempInt.ContainsKey(((int)BattleDef.BehArgEntityId).ToString())
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosX)
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosY)
                                    )
                                {
                                    Vector3 toPos = new Vector3((float)VOs[i]._dicTempInt[Attr.PosX], (float)VOs[i]._dicTempInt[Attr.PosY], 0);
                                    toPos = BattleDef.ConvertSpos2Cpos(toPos);
                                    SkillShootBullet(atkId, fromPos, toPos, skillEffectConfig, skillLvConfig);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Parses the array properties into a fresh map instead of reading the shared
                    // scratch map.
                    Dictionary<string, List<PropertyVO>> lists = ParserData(null, record);

                    Debugger.LogFormat("-----------{0} {1} {2} {3} {4}", skillEffectConfig.bulletEffectPos, lists.ContainsKey(((int)BattleDef.BehArgMainEntity).ToString()), skillEffectConfig.FromCreatToHitTime, skillEffectConfig.bulletTime, lists.ContainsKey(((int)BattleDef.BehArgTargetEntity).ToString()));
                    if (skillEffectConfig.bulletEffectPos == 0)
                    {
                        if (lists.ContainsKey(((int)BattleDef.BehArgMainEntity).ToString()))
                        {
                            List<PropertyVO> VOs = lists[((int)BattleDef.BehArgMainEntity).ToString()];
                            for (int i = 0; i < VOs.Count; i++)
                            {
                                if (i > 0)
                                {
                                    Debugger.LogFormat("技能主目标 不应该有多份");
                                }
                                else if (VOs[i]._dicTempInt.ContainsKey(((int)BattleDef.BehArgEntityId).ToString())
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosX)
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosY)
                                    )
                                {
                                    long defId = VOs[i]._dicTempInt[((int)BattleDef.BehArgEntityId).ToString()];
                                    CreateFxOnActor(skillEffectConfig.bulletEffect, (int)defId, inSuper);
                                }
                            }
                        }
                    }
                    if (skillEffectConfig.bulletEffectPos == 1)
                    {
                        if (lists.ContainsKey(((int)BattleDef.BehArgTargetEntity).ToString()))
                        {
                            List<PropertyVO> VOs = lists[((int)BattleDef.BehArgTargetEntity).ToString()];
                            for (int i = 0; i < VOs.Count; i++)
                            {
                                if (VOs[i]._dicTempInt.ContainsKey(((int)BattleDef.BehArgEntityId).ToString())
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosX)
                                    && VOs[i]._dicTempInt.ContainsKey(Attr.PosY)
                                    )
                                {
                                    long defId = VOs[i]._dicTempInt[((int)BattleDef.BehArgEntityId).ToString()];
                                    CreateFxOnActor(skillEffectConfig.bulletEffect, (int)defId, inSuper);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void SkillShootBullet(long atkId, Vector3 from, Vector3 to, HeroSkillEffectSt skillEffConf, HeroSkillLevelSt heroLvConf)
    {
        // The bullet is created on the running time model. During a big skill it therefore follows
        // ghost time and is parented to the ghost.
        EntityActor heroEntity = GetHeroByRunningModel(atkId);
        EntityFlyItem bulletEntity = BattleEntityFactory.Instance.CreateBtEntity<EntityFlyItem>(RunningModel);
        heroEntity.InsertChild(bulletEntity.Id);
        bulletEntity.SetParent(heroEntity);

        ActionRoleSt actionRoleConfig = heroEntity["actionRoleConfig"].ObjectVal as ActionRoleSt;

        // The bullet offset comes from the skill's action id and is mirrored on x when the caster
        // faces left.
        Vector3 offset = actionRoleConfig.GetActionBulletOffset(heroLvConf.actionId);
        offset.x = heroEntity.DirLeft ? -1 * offset.x : 1 * offset.x;
        from = from + offset;

        // Flight time is distance divided by the converted speed, the same rule as for
        // basic-attack bullets.
        float destroyTime = Vector3.Distance(from, to) / BattleDef.ConvertSspeed2Cspeed(skillEffConf.bulletSpeed);

        bulletEntity.EntityAttr.AddAttr("flyItemEffectId", VarType.Int, skillEffConf.bulletEffect);
        bulletEntity.OnCreate(from, to, destroyTime);
    }

    void OnRecBehDoSkillEffect(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>109 DoSkillEffect ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>109 DoSkillEffect ---- {0}</color>", record.ToString());
        }

        // Damage text is handled first, then the receiver's visual reaction.
        DoDmg(record, false);


        if (m_dicAllHeros.ContainsKey(record.ReceiverId))
        {
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
            {
                int skillEffectId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];
                int skillId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];
                EntityActor defActor = GetHeroByRunningModel(record.ReceiverId);
                if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffectId))
                {
                    HeroSkillEffectSt skill = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffectId];

                    // Only effects whose auraHandler is 0 or below create a hit effect here. If
                    // timed damage is configured, the effect waits for the first entry's x value
                    // in milliseconds; for example, 400 becomes 0.4 s.
                    if (skill != null && skill.auraHandler <= 0)
                    {
                        if (skill.EventDmgTime.Count > 0)
                        {
                            Vector4_Float VecDmg = skill.EventDmgTime[0];
                            float time = VecDmg.x / 1000;
                            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(RunningModel, () =>
                            {
                                CreateSkillEffFx(skillEffectId, defActor, RunningModel == TimeModel.HeroGhost);
                            }, time);
                        }
                        else
                        {
                            CreateSkillEffFx(skillEffectId, defActor, RunningModel == TimeModel.HeroGhost);
                        }
                    }

                    if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgMoveToX).ToString()))
                    {
                        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgMoveToY).ToString()))
                        {
                            // Repel and hook effects move the receiver to the target cell at
                            // dartSpeed. AutoDirBySpeed is turned off so the actor keeps facing
                            // the same way while pushed.
                            if (skill.skillType == EnumSkEff.Repel || skill.skillType == EnumSkEff.Hook)
                            {
                                //扫描开始击退逻辑 方向不跟速度移动方向 击退动画播放 角色pos调整 击退完成动画播放

                                defActor.AutoDirBySpeed = false;

                                Vector3 spos = new Vector3((float)_dicTempInt[((int)BattleDef.BehArgMoveToX).ToString()], _dicTempInt[((int)BattleDef.BehArgMoveToY).ToString()], 0);
                                Debugger.LogFormat("开始击退时候的格子坐标:{1} 击退的坐标:{0}", spos, BattleDef.ConvertCpos2Spos(defActor.GoRoot.transform.position));
                                float speed = skill.dartSpeed;
                                defActor.MovePos(BattleDef.ConvertSpos2Cpos(spos), BattleDef.ConvertSspeed2Cspeed(speed));

                            }
                        }
                    }
                    
                }
                HeroSkillLevelSt skillLvConfig = Singleton<ConfigManager>.Instance.GetHeroSkill(skillId);
                if (skillLvConfig != null)
                {
                    // A beHitActionId of "0" means no reaction clip. The second argument is false
                    // for "fall" and "hit_back" and true for every other clip.
                    if (skillLvConfig.beHitActionId != "0")
                    {
                        defActor.PlayClip(skillLvConfig.beHitActionId, !(skillLvConfig.beHitActionId.Equals("fall")
                            || skillLvConfig.beHitActionId.Equals("hit_back")));
                    }
                }
            }

        }

    }

    void OnRecBehAttachBuff(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>110 AttachBuff ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>110 AttachBuff ---- {0}</color>", record.ToString());
        }

        // Requires a live receiver, the skill effect id, the buff id, the skill id, an effect
        // config and a skill main config. Otherwise nothing happens.
        if (m_dicAllHeros.ContainsKey(record.ReceiverId))
        {

            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
            {
                if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgBuffId).ToString()))
                {
                    if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
                    {
                        int buffId = (int)_dicTempInt[((int)BattleDef.BehArgBuffId).ToString()];
                        int skillEffId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];
                        int skillId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];

                        long receiverId = record.ReceiverId;

                        HeroSkillMainSt rMain = Singleton<ConfigManager>.Instance.GetHeroSkillMain(skillId);
                        if (!Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffId) || rMain == null)
                        {
                            return;
                        }

                        DoRecAddBuf(receiverId, buffId, skillId, skillEffId, RunningModel == TimeModel.HeroGhost);
                    }
                }
            }
        }
    }

    void DoRecAddBuf(long targetId, int bufObjId, int skillId, int skillEffId, bool bInSuper)
    {
        // Passes straight through to AddBufCache.
        AddBufCache(targetId, bufObjId, skillId, skillEffId, bInSuper);
    }

    void OnRecBehDetachBuff(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#72FF00FF>110 DetachBuff ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#72FF00FF>110 DetachBuff ---- {0}</color>", record.ToString());
        }

        if (m_dicAllHeros.ContainsKey(record.ReceiverId))
        {
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
            {
                if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgBuffId).ToString()))
                {
                    int skillEffId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];
                    int bufId = (int)_dicTempInt[((int)BattleDef.BehArgBuffId).ToString()];

                    long receiverId = record.ReceiverId;

                    if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffId))
                    {
                        // A buff is removed only if it was cached for that receiver.
                        if (m_dicAllHerosBufs.ContainsKey(receiverId))
                        {
                            if (m_dicAllHerosBufs[receiverId].ContainsKey(bufId))
                            {
                                RemoveBufCache(receiverId, bufId);
                            }
                        }

                    }
                }
            }
        }
    }

    void OnRecBehDie(FightRecord record)
    {
        if (DebugHeroId != 0)
        {
            if (record.SenderId == DebugHeroId)
            {
                Debugger.LogFormat("<color=#FF0000FF> 113 Die ---- {0}</color>", record.ToString());
            }
        }
        else
        {
            Debugger.LogFormat("<color=#FF0000FF>113 Die ---- {0}</color>", record.ToString());
        }

        // Only switches the actor to its death state. The actor stays in the map, and later checks
        // skip it by its state.
        if (m_dicAllHeros.ContainsKey(record.SenderId))
        {
            EntityActor heroEntity = m_dicAllHeros[record.SenderId];
            heroEntity.ChangeState((int)ActorState.Die);
        }
    }

    /// <summary>
    /// 只管伤害
    /// 之前会有模型动作改变 无视过来自大招里的普攻
    /// </summary>
    /// <param name="record"></param>
    /// <param name="isAtk"></param>
    void DoDmg(FightRecord record, bool isAtk)
    {
        // The sender and receiver may each be a hero or a skill entity. Damage text appears only
        // when both are found.
        BattleEntity sendEntity = GetEntity(record.SenderId);
        BattleEntity recEntity = GetEntity(record.ReceiverId);

        if (sendEntity != null && recEntity != null)
        {
            bool isDodge = false;
            bool isCrit = false;
            long subHp = 0;
            // A value of -1 marks heal and morale as absent, since ShowHudByRecord only shows
            // values above 0.
            long addHp = -1;
            long addMp = -1;

            ParseDmgVal(record, ref isDodge, ref isCrit, ref subHp, ref addHp, ref addMp);
            // Basic attacks never show heal or morale text, whatever the record carries.
            if (isAtk)
            {
                addHp = -1;
                addMp = -1;
            }

            int skillId = 0;
            int skillEffId = 0;
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
            {
                skillId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];
            }
            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
            {
                skillEffId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];
            }


            // Only hero senders pass their "20" id for the font style. Other senders pass 0.
            int unitBaseId = (int)((long)BattleDef.UNIT_HERO) == sendEntity["22"].IntVal ? sendEntity["20"].IntVal : 0;


            if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffId))
            {
                HeroSkillEffectSt skill = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffId];
                // Each timed entry gives a delay of x milliseconds and a share y. For example,
                // 1000 damage with entries (0, 0.3) and (500, 0.7) shows 300 at once and 700 after
                // 0.5 s.
                if (skill.EventDmgTime.Count > 0)
                {
                    for (int i = 0; i < skill.EventDmgTime.Count; i++)
                    {
                        Vector4_Float dmg = skill.EventDmgTime[i];
                        float time = dmg.x / 1000;
                        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(RunningModel, () =>
                        {
                            // dmg is declared inside the loop, so each scheduled popup keeps its
                            // own entry. The casts to long drop fractions, and a scaled -1 stays
                            // below 0, so it is still hidden.
                            ShowHudByRecord(record.SenderId, record.ReceiverId, isDodge, isCrit, (long)(dmg.y * subHp), (long)(dmg.y * addHp), (long)(dmg.y * addMp), skillId, skillEffId, unitBaseId, true);
                        }, time);
                    }
                }
                else
                {
                    ShowHudByRecord(record.SenderId, record.ReceiverId, isDodge, isCrit, subHp, addHp, addMp, skillId, skillEffId, unitBaseId, true);
                }
            }
            else
            {
                ShowHudByRecord(record.SenderId, record.ReceiverId, isDodge, isCrit, subHp, addHp, addMp, skillId, skillEffId, unitBaseId, true);
            }
            
        }
    }

    void ShowHudByRecord(long senderId, long recId, bool isDodge, bool isCrit, long subHp, long addHp, long addMp, int skillId, int skillEffId, int unitBaseId, bool sendOnHit)
    {

        string txtStyle = "";

        // A dodge shows a miss and suppresses damage text. Heal and morale text below are checked
        // separately.
        if (isDodge)
        {
            txtStyle = BattleDef.GetHudFontStyle(BattleDef.HudTxtType.Miss, 0, 0);
            BattleLua.HeroHudTxt(recId, txtStyle, 0);
        }
        else if (subHp > 0)
        {
            // A skill id of 0 uses the basic-attack styles. Any other id uses the skill styles,
            // keyed by the effect id.
            if (skillId == 0)//平砍的
            {
                txtStyle = BattleDef.GetHudFontStyle(isCrit ? BattleDef.HudTxtType.CritSub : BattleDef.HudTxtType.SubHp, unitBaseId, 0);

                BattleLua.HeroHudTxt(recId, txtStyle, subHp);
            }
            else      //大招
            {
                txtStyle = BattleDef.GetHudFontStyle(isCrit ? BattleDef.HudTxtType.CritSkill : BattleDef.HudTxtType.Skill, unitBaseId, skillEffId);

                BattleLua.HeroHudTxt(recId, txtStyle, subHp);
            }


            // Sends the on-hit message between the actors of the running model, which are the
            // ghosts during a big skill. Skill entities never receive it.
            if (sendOnHit)
            {
                EntityActor sendActor = GetHeroByRunningModel(senderId);
                EntityActor recActor = GetHeroByRunningModel(recId);
                if (sendActor != null && recActor != null)
                {
                    Singleton<EntityMessageDispatcher>.Instance.SendMessage("MgsOnHit", sendActor.Id, recActor.Id);
                }
            }
        }

        // Heal text appears over the sender for basic attacks and over the receiver for skills.
        if (addHp > 0)
        {
            txtStyle = BattleDef.GetHudFontStyle(BattleDef.HudTxtType.AddHp, 0, 0);
            BattleLua.HeroHudTxt(skillId == 0 ? senderId : recId, txtStyle, addHp);
        }
        // Morale text appears only for skill damage.
        if (addMp > 0 && skillId != 0)
        {
            txtStyle = BattleDef.GetHudFontStyle(BattleDef.HudTxtType.AddMp, 0, 0);
            BattleLua.HeroHudTxt(skillId == 0 ? senderId : recId, txtStyle, addMp);
        }
    }


    void ParseDmgVal(FightRecord record, ref bool bDoge, ref bool bCrit, ref long subHp, ref long addHp, ref long addMp)
    {
        // Re-parses the record, which replaces all scratch state. For a flag to count as set, its
        // argument must equal 1.
        ParserProperty(record);
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgIsDodge).ToString()))
        {
            bDoge = _dicTempInt[((int)BattleDef.BehArgIsDodge).ToString()] == 1;
        }
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgIsCirt).ToString()))
        {
            bCrit = _dicTempInt[((int)BattleDef.BehArgIsCirt).ToString()] == 1;
        }
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgCostHp).ToString()))
        {
            subHp = _dicTempInt[((int)BattleDef.BehArgCostHp).ToString()];
        }
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgAddHp).ToString()))
        {
            addHp = _dicTempInt[((int)BattleDef.BehArgAddHp).ToString()];
        }
        if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgAddMorale).ToString()))
        {
            addMp = _dicTempInt[((int)BattleDef.BehArgAddMorale).ToString()];
        }
    }

    void UpPrint()
    {
    }

    /// <summary>
    /// Debug key bindings. Q and W turn the actor with id 1, E calls Rest, and S stops playback and
    /// shows the result.
    /// </summary>
    void KeyAction()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            //角色朝右
            EntityActor heroEntity = GetHeroEntity(1);
            heroEntity.SetDir(true);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            //角色朝左
            EntityActor heroEntity = GetHeroEntity(1);
            heroEntity.SetDir(false);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            //重置攻击帧
            Rest();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            DoActioning = false;
            BattleLua.ShowResult(m_pBattleVo.ResultUIData);
        }
    }

    void OnGUI()
    {
        return;
    }

    void PrintActionCount(HeroFightReport info)
    {
        // Counts each receiver's records per behaviour type and logs one line per receiver.
        Dictionary<long, Dictionary<int, int>> count = new Dictionary<long, Dictionary<int, int>>();
        for (int i = 0; i < info.Records.Count; i++)
        {
            long receiver = info.Records[i].ReceiverId;
            int index = info.Records[i].Request.BehaviorType;
            if (!count.ContainsKey(receiver))
            {
                count.Add(receiver, new Dictionary<int, int>());
            }
            if (!count[receiver].ContainsKey(index))
            {
                count[receiver].Add(index, 0);
            }
            count[receiver][index]++;
        }

        foreach (var item in count)
        {
            string str = "Role: " + item.Key;
            foreach (var fraItem in item.Value)
            {
                str += string.Format("   行为{0}次数{1}", fraItem.Key, fraItem.Value);
            }

            Debugger.Log(str);
        }
    }

    void DoBigSkillStar(List<FightRecord> info)
    {

        // Freezes the normal Hero model while the big skill plays on the ghost model.
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, 0);

        // The gathered records must be retimed and sorted before ParseSkillVo reads them and
        // before the replay compares their frames.
        RefactorBigSkillFrame(info);
        BigSkillVo skillVo = ParseSkillVo(info);



        EntityActor atkEntity = GetHeroEntity(skillVo.atkId);
        UnitBaseSt atkBase = (UnitBaseSt)atkEntity["unitBaseConfig"].ObjectVal;
        // Only red-side casters can play a skill video.
        bool hasVideo = atkEntity["24"].IntVal == (int)BattleDef.FIGHT_SIDE_RED;

        // Set true first so a skill without a video replays at once. It is set back to false below
        // while a video loads.
        m_bVideoLoad = true;

        BattleLua.HeroSuperSkill((int)skillVo.atkId);


        System.Action starDo = () =>
        {
            // Source actors leave the raised layer, and their ghosts take it for the length of the
            // skill.
            foreach (var item in m_dicAllHeros.Values)
            {
                item.UpOrderLayer = false;
            }

            // Cancels the previous skill's pending order-layer reset so it cannot lower actors
            // while this skill runs.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(m_iSkillOverBgId);

            long ghostId = 0;

            if (atkEntity != null)
            {
                ghostId = atkEntity["0"].Int64Val;
                    
                // The caster's ghost is keyed by its "0" id, which is the same key as in the hero
                // map. A ghost is added only if none exists under that key.
                EntityActor ghostActor = CloneGhost(atkEntity, (int)ghostId);
                ghostActor.UpOrderLayer = true;
                if (!GhostActor.ContainsKey(ghostId))
                {
                    GhostActor.Add(ghostId, ghostActor);
                }
            }
            foreach (var item in skillVo.defObjIds.Keys)
            {
                EntityActor defActor = GetHeroEntity(item);
                if (defActor != null)
                {
                    ghostId = defActor["0"].Int64Val;
                    // Each defender gets one ghost. A defender hit several times is cloned once.
                    if (!GhostActor.ContainsKey(ghostId))
                    {
                        EntityActor ghostActor = CloneGhost(defActor, (int)ghostId);
                        ghostActor.UpOrderLayer = true;
                        GhostActor.Add(ghostId, ghostActor);
                    }
                }
            }
        };
            

        if (atkBase != null)
        {
             // Show time is given in milliseconds. For example, 2500 gives 2.5 s of ghost-time
             // replay after any video.
             m_fSuperLessTime = atkBase.skillShowTime / 1000f;
                
            
            // A skillVideo of "0" means no video.
            if (hasVideo && !atkBase.skillVideo.Equals("0"))
            {
                m_bVideoLoad = false;
                Debug.Log("Video/Battle/" + atkBase.skillVideo);
                string videoPath = "Video/Battle/" + atkBase.skillVideo;
                // The video clip is loaded asynchronously. Until the callback runs, m_bVideoLoad
                // stays false, which holds the replay clock.
                ResFunc.ReadSimpleRes<VideoClip>(null, ResExtType.Prefab, videoPath, null, (obj, reqID) =>
                {
                    if (obj != null)
                    {
                        Debug.Log("LoadVideo is OK");
                        ResFunc.AddLifeRef(obj, videoPath);
                        BattleLua.EnableAllHeroUI(false);
                        videoPlayer.clip = obj;
                        videoPlayer.Play();

                        // The hero UI is hidden while the video plays. After the clip's length in
                        // running-model time, the video stops, the UI returns, and the ghosts are
                        // set up.
                        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(RunningModel, () =>
                        {
                            videoPlayer.Stop();
                            BattleLua.EnableAllHeroUI(true);
                            m_bVideoLoad = true;
                            starDo();
                        }, (float)obj.length);
                    }
                    else
                    {
                        // If loading fails, the video is skipped and the replay starts
                        // immediately.
                        Debug.Log("LoadVideo is Fail");
                        m_bVideoLoad = true;
                        starDo();
                    }
                }, true);
            }
            else
            {
                starDo();
            }
        }
        else
        {
            Debugger.Log("这都没有播个鸡大招");
            // With no unit base config, the big-skill mode is left and normal ticking continues
            // from the current cursor.
            m_bInBigSkill = false;
        }
    }

    void DoBigSkillEnd(List<FightRecord> info)
    {
        // Sets the Hero model back to 1. TickAction then applies the player's chosen speed.
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, 1f);

        BigSkillVo skillVo = ParseSkillVo(info);
        // Every ghost is destroyed and the map emptied, so the next big skill builds fresh clones.
        foreach (var item in GhostActor.Values)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(item.Id);
        }
        GhostActor.Clear();

        EntityActor atkEntity = GetHeroEntity(skillVo.atkId);
        if (atkEntity != null)
        {
            // The caster and defenders stay on the raised layer for 0.5 s of Others time after the
            // ghosts vanish, and are then lowered.
            atkEntity.UpOrderLayer = true;
        }

        foreach (var item in skillVo.defObjIds.Keys)
        {
            EntityActor defEnity = GetHeroEntity(item);
            if (defEnity != null)
            {
                defEnity.UpOrderLayer = true;
            }
        }

        // The timer id is stored so the next DoBigSkillStar can cancel this reset.
        m_iSkillOverBgId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
        {
            atkEntity = GetHeroEntity(skillVo.atkId);
            if (atkEntity != null)
            {
                atkEntity.UpOrderLayer = false;
            }

            foreach (var item in skillVo.defObjIds.Keys)
            {
                EntityActor defEnity = GetHeroEntity(item);
                if (defEnity != null)
                {
                    defEnity.UpOrderLayer = false;
                }
            }
        }, 0.5f);

    }

    EntityActor CloneGhost(EntityActor origin, int objId)
    {
        UnitBaseSt unitBase = (UnitBaseSt)origin["unitBaseConfig"].ObjectVal;
        // Builds the clone from the source's action role, side value and "9" value on the
        // HeroGhost model. The id passed is the source's own id.
        EntityActor actor = BattleEntityFactory.Instance.CreateRole(unitBase.actionRole, objId, origin["24"].IntVal, origin["9"].FloatVal, TimeModel.HeroGhost, null);

        // Copies the source's default colour so greyed actors stay grey as ghosts.
        Color def = (Color)origin["defaultcolor"].ObjectVal;
        actor.EntityAttr.AddAttr("defaultcolor", VarType.Object, def);
        actor.SetMatDefColor();

        actor.SetPos(origin.GoRoot.transform.position);

        actor.DirLeft = origin.DirLeft;

        Debug.LogFormat("英雄:{2} 源{0} 目标{1}", origin.DirLeft, actor.DirLeft, actor.GoRoot.name);
        return actor;
    }

    BigSkillVo ParseSkillVo(List<FightRecord> info)
    {
        BigSkillVo vo = new BigSkillVo();
        FightRecord frame = null;
        // Parses each record in turn. The last sing record sets the caster and skill id.
        // Skill-effect and buff records are grouped by receiver to form the defender list.
        for (int i = 0; i < info.Count; i++)
        {
            frame = info[i];
            ParserProperty(frame);
            if (frame.Request.BehaviorType == (int)BattleDef.BehSingSkill)
            {
                vo.atkId = frame.SenderId;
                if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
                {
                    vo.skillId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];
                }
            }
            if (frame.Request.BehaviorType == (int)BattleDef.BehSkillEffect || frame.Request.BehaviorType == (int)BattleDef.BehAttachBuff)
            {
                if (!vo.defObjIds.ContainsKey(frame.ReceiverId))
                {
                    vo.defObjIds.Add(frame.ReceiverId, new List<FightRecord>() { frame });
                }
                else
                {
                    vo.defObjIds[frame.ReceiverId].Add(frame);
                }
            }
        }
        vo.allRecord = info;
        return vo;
    }

    /// <summary>
    /// 必须要在子弹效果出来之前调用目标的动画
    /// </summary>
    /// <param name="records"></param>
    public void RefactorBigSkillFrame(List<FightRecord> records)
    {
        FightRecord record;
        float singTime = 0;
        float toTime = 0;
        int skillLvId = 0;
        // Rewrites frames so targets react after the cast animation. A sing record sets the base
        // time, and each effect and buff record is moved to when its hit lands.
        for (int i = 0; i < records.Count; i++)
        {
            record = records[i];
            ParserProperty(record);
            if (record.Request.BehaviorType == (int)BattleDef.BehSingSkill)
            {
                singTime = record.Frame * FrameDeltaTime;

                if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillId).ToString()))
                {
                    skillLvId = (int)_dicTempInt[((int)BattleDef.BehArgSkillId).ToString()];
                    HeroSkillLevelSt conf = Singleton<ConfigManager>.Instance.GetHeroSkill(skillLvId);
                    if (conf != null)
                    {
                        // The hit time is the sing time plus HurtNeedTime in milliseconds. For
                        // example, a sing at frame 50 with 800 ms gives 5.8 s.
                        toTime = singTime + conf.HurtNeedTime * 0.001f;
                    }
                }
            }
            if (record.Request.BehaviorType == (int)BattleDef.BehLaunchSkillEffect)
            {
                // Launch records move to the hit time. The cast to int drops any fraction, so 5.8
                // s becomes frame 58.
                float frame = toTime / FrameDeltaTime;
                record.Frame = (int)frame;


                if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
                {
                    int skillEffId = (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()];

                    // Scans every gathered record for effect and buff records with the same effect
                    // id. This re-parses them and replaces the scratch state, which the outer loop
                    // refills on its next record.
                    for (int j = 0; j < records.Count; j++)
                    {
                        FightRecord topParent = records[j];
                        ParserProperty(topParent);
                        if (topParent.Request.BehaviorType == (int)BattleDef.BehSkillEffect
                            || topParent.Request.BehaviorType == (int)BattleDef.BehAttachBuff)
                        {
                            if (_dicTempInt.ContainsKey(((int)BattleDef.BehArgSkillEffId).ToString()))
                            {
                                if (skillEffId == (int)_dicTempInt[((int)BattleDef.BehArgSkillEffId).ToString()])
                                {
                                    if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffId))
                                    {
                                        HeroSkillEffectSt skill = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffId];
                                        // Without a client bullet speed, the delay is
                                        // FromCreatToHitTime in milliseconds. For example, 5.8 s
                                        // plus 300 ms gives 6.1 s.
                                        if (skill.bulletSpeedClient == 0)
                                        {
                                            float tarToTime = toTime + skill.FromCreatToHitTime * 0.001f;
                                            frame = tarToTime / FrameDeltaTime;
                                            topParent.Frame = (int)frame;
                                        }
                                        else
                                        {
                                            EntityActor heroEntity = GetHeroEntity(topParent.SenderId);
                                            EntityActor defEntity = GetHeroEntity(topParent.ReceiverId);
                                            if (heroEntity != null && defEntity != null)
                                            {
                                                float speed = BattleDef.ConvertSspeed2Cspeed(skill.bulletSpeedClient);
                                                // With a bullet speed, the delay is the travel time
                                                // between the two actors. This needs both actors in
                                                // the hero map, otherwise the frame is left
                                                // unchanged.
                                                float destroyTime = toTime + Vector3.Distance(heroEntity.GoRoot.transform.position, defEntity.GoRoot.transform.position) / speed;
                                                frame = destroyTime / FrameDeltaTime;
                                                topParent.Frame = (int)frame;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Sorts by frame, and within a frame by ascending behaviour type. The replay cursor in
        // TickAction depends on this order.
        records.Sort((a, b) =>
        {
            if (a.Frame > b.Frame)
            {
                return 1;
            }
            else if (a.Frame == b.Frame)
            {
                if (a.Request.BehaviorType > b.Request.BehaviorType)
                {
                    return 1;
                }
                else if (a.Request.BehaviorType == b.Request.BehaviorType)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            return -1;
        });
        Debugger.Log("stop");
    }

    /// <summary>
    /// 挨打的模特播放其挨打的特效 
    /// </summary>
    /// <param name="skillEffectId"></param>
    /// <param name="actor"></param>
    public SpEffectObject CreateSkillEffFx(int skillEffectId, EntityActor actor, bool inSuper)
    {
        // An actor without a foot transform gets no effect, and null is returned.
        if (actor.GoFoot == null)
        {
            Debugger.Log("GoFoot is null");
            return null;
        }
        if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffectId))
        {
            HeroSkillEffectSt skill = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffectId];
            ActionRoleSt roleConfig = (ActionRoleSt)actor["actionRoleConfig"].ObjectVal;
            // The effect is drawn from the pool of the actor's own time model, so ghost effects
            // follow ghost time.
            SpEffectObject o = Singleton<SpEffectMgr>.Instance.CreateEffectObj(skill.targetEffect, BattleDef.GetPoolNameByModel(actor.ETimeModel), actor.ETimeModel, actor.Id, actor.GoFoot.transform, roleConfig);
            if (o != null)
            {
                BattleDef.SetSpObjOrder(o, actor.GoRoot.transform.position, inSuper);
                return o;
            }
        }

        return null;
    }

    /// <summary>
    /// 主要是特效需要缓存某个actor时 
    /// </summary>
    /// <param name="fxPid"></param>
    /// <param name="actorId"></param>
    /// <param name="inSuper"></param>
    /// <returns></returns>
    public SpEffectObject CreateFxOnActor(int fxPid, int actorId, bool inSuper)
    {
        // actorId is looked up through the running model, so during a big skill the effect lands
        // on the ghost.
        EntityActor actor = GetHeroByRunningModel(actorId);
        if (actor != null)
        {
            ActionRoleSt roleConfig = (ActionRoleSt)actor["actionRoleConfig"].ObjectVal;
            SpEffectObject o = Singleton<SpEffectMgr>.Instance.CreateEffectObj(fxPid, BattleDef.GetPoolNameByModel(actor.ETimeModel), actor.ETimeModel, actor.Id, actor.GoFoot.transform, roleConfig);
            if (o != null)
            {
                BattleDef.SetSpObjOrder(o, actor.GoRoot.transform.position, inSuper);
                return o;
            }
        }

        return null;
    }

    public void CreateBufFx(int skillEffectId, EntityActor actor, bool inSuper)
    {
        if (Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(skillEffectId))
        {
            HeroSkillEffectSt skill = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffectId];
            ActionRoleSt roleConfig = (ActionRoleSt)actor["actionRoleConfig"].ObjectVal;
            // The effect config's isConduce decides between the generic buff effect and the
            // generic debuff effect.
            int fxId = skill.isConduce == (int)BattleDef.BufType.Buff ? BattleDef.BuffFxId : BattleDef.DeBuffFxId;
            SpEffectObject o = Singleton<SpEffectMgr>.Instance.CreateEffectObj(fxId, BattleDef.GetPoolNameByModel(actor.ETimeModel), actor.ETimeModel, actor.Id, actor.GoFoot.transform, roleConfig);
            if (o != null)
            {
                BattleDef.SetSpObjOrder(o, actor.GoRoot.transform.position, inSuper);
            }
        }
    }

    void OnDrawGizmos()
    {
        // Does nothing unless DrawMapGrid is set.
        if (!DrawMapGrid)
        {
            return;
        }

        int iYU = 0;
        for (int i = 0; i < mapGridWidth; i++)
        {
            // Every tenth column is drawn white and the rest yellow.
            iYU = i % 10;
            if (iYU == 0)
            {
                Gizmos.color = Color.white;
            }
            else
            {
                Gizmos.color = Color.yellow;
            }
            for (int j = 0; j < mapGridLength; j++)
            {
                Vector3 Pos = BattleDef.ConvertSpos2Cpos(new Vector3(i, j, 0));
                Gizmos.DrawWireCube(Pos, new Vector3(1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit));
            }
        }

        foreach (var item in m_dicAllHeros)
        {
            Vector3 pos = item.Value.GoRoot.transform.position;
            pos = BattleDef.ConvertCpos2Spos(pos);
            int x = Mathf.RoundToInt(pos.x);
            int y = Mathf.RoundToInt(pos.y);

            int touchVol = 1;

            // Unit base configs are cached per actor id.
            if (!dicUnitBaseConf.ContainsKey(item.Key))
            {
                dicUnitBaseConf.Add(item.Key, (UnitBaseSt)item.Value["unitBaseConfig"].ObjectVal);
            }

            touchVol = dicUnitBaseConf[item.Key].touchVolume;

            // Marks a square of side 2 × touchVolume − 1 around the actor's rounded cell, clipped
            // to the grid. For example, touchVolume 2 at (5, 3) covers columns 4 to 6 and rows 2
            // to 4.
            for (int i = x - (touchVol - 1); i <= x + (touchVol - 1); i++)
            {
                for (int j = y - (touchVol - 1); j <= y + (touchVol - 1); j++)
                {
                    if (i >= 0 && i < mapGridWidth && j >= 0 && j < mapGridLength)
                    {
                        Vector3 Pos = BattleDef.ConvertSpos2Cpos(new Vector3(i, j, 0));
                        // The actor's own cell is drawn as a wire cube and the rest of its
                        // footprint as solid cubes.
                        if (x == i && j == y)
                        {
                            Gizmos.DrawWireCube(Pos, new Vector3(1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit));
                        }
                        else
                        {
                            Gizmos.DrawCube(Pos, new Vector3(1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit, 1f / BattleDef.sS2CDisUnit));
                        }
                    }
                }
            }

        }
    }

    public bool CheckAllAliveHeroInState(int state)
    {
        // Dead actors are skipped. An empty hero map returns true.
        foreach (var item in m_dicAllHeros.Values)
        {
            if ((int)ActorState.Die != item.CurState)
            {
                if (state != item.CurState)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void OnRecEventShakeCamera(HeroCameraAgent.ShakeEnum type)
    {
        if (cameraAgent != null)
        {
            cameraAgent.DoShake(type);
        }
    }

    public void AddBufCache(long heroId, int bufObjId, int skillId, int skillEffId, bool inSuper)
    {
        // A hero's buff map is created on its first buff.
        if (!m_dicAllHerosBufs.ContainsKey(heroId))
        {
            m_dicAllHerosBufs.Add(heroId, new Dictionary<int, BufVo>());
        }
        HeroSkillEffectSt SkillEfConfig = Singleton<ConfigManager>.Instance.DicHeroSkillEffect[skillEffId];
        HeroSkillMainSt SKMianConfig = Singleton<ConfigManager>.Instance.GetHeroSkillMain(skillId);
        // Records the Hero time the buff arrived and its duration in seconds, from auraHandler in
        // milliseconds. For example, 3000 gives 3 s.
        BufVo vo = new BufVo(bufObjId, skillEffId, MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(TimeModel.Hero), SkillEfConfig.auraHandler / 1000.0f);
        // If the buff id is already cached, the existing entry is kept and the new one is only
        // logged.
        if (m_dicAllHerosBufs[heroId].ContainsKey(bufObjId))
        {
            Debugger.Log("添加新buf时候 bufId已经出现在之前的buf列表中：  " + bufObjId);
        }
        else
        {
            m_dicAllHerosBufs[heroId].Add(bufObjId, vo);
        }

        EntityActor target = GetHeroEntity(heroId);

        if (target != null)
        {
            // The generic buff or debuff effect follows the target's current layer, and the
            // skill's target effect is kept on the entry so RemoveBufCache can delete it.
            CreateBufFx(skillEffId, target, target.UpOrderLayer);
            SpEffectObject obj = CreateSkillEffFx(skillEffId, target, inSuper);
            vo.bufFx = obj;
        }

        // Buffs from super skills get no Lua icon and no head countdown.
        if (SKMianConfig.type != EnumSkillType.SuperSkill)
        {
            //非大招效果的buff
            BattleLua.HeroBuf(true, (int)heroId, bufObjId, skillEffId, vo.getTime, vo.duraTime);

            if (SkillEfConfig.IsSpin)
            {
                bool isBufInCD = false;
                // Tracks one spin buff per hero for the head countdown. The first spin buff is
                // always shown.
                if (m_dicInCdBufId.ContainsKey(heroId))
                {
                    if (m_dicAllHerosBufs.ContainsKey(heroId) && m_dicAllHerosBufs[heroId].ContainsKey(m_dicInCdBufId[heroId]))
                    {
                        BufVo bufCache = m_dicAllHerosBufs[heroId][m_dicInCdBufId[heroId]];
                        float time = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTime(TimeModel.Hero);
                        if (time > bufCache.getTime + bufCache.duraTime)
                        {
                            Debugger.Log("buf 过期了怎么还没有删掉！:" + bufCache.bufObjId);
                        }
                        else
                        {
                            // A running tracked buff is replaced when its elapsed time is less
                            // than the new buff's duration. For example, a buff received at 10 s,
                            // checked at 11 s, gives way to a new 2 s buff because 1 < 2.
                            if (time - bufCache.getTime < vo.duraTime)
                            {
                                m_dicInCdBufId[heroId] = vo.bufObjId;
                                isBufInCD = true;
                            }
                        }
                    }
                    else
                    {
                        Debugger.Log("转圈最久的 缓存id 没有在所有的buf信息里出现!");
                    }
                }
                else
                {
                    m_dicInCdBufId.Add(heroId, bufObjId);
                    isBufInCD = true;
                }
                if (isBufInCD)
                {
                    BattleLua.HeroHeadCD((int)heroId, vo.duraTime);
                }
            }

        }
    }

    public void RemoveBufCache(long heroId, int bufObjId)
    {
        // Removes the entry, tells Lua to drop the icon, and deletes the effect stored on the
        // entry.
        if (m_dicAllHerosBufs.ContainsKey(heroId))
        {
            if (m_dicAllHerosBufs[heroId].ContainsKey(bufObjId))
            {
                BufVo vo = m_dicAllHerosBufs[heroId][bufObjId];
                m_dicAllHerosBufs[heroId].Remove(bufObjId);

                BattleLua.HeroBuf(false, (int)heroId, bufObjId, 0, 0, 0);
                if (vo.bufFx != null)
                {
                    Singleton<SpEffectMgr>.Instance.DelEffectObj(vo.bufFx, true);
                }
            }
        }
        // If the removed buff was the one shown on the head, the tracking entry goes too, so the
        // next spin buff is shown again.
        if (m_dicInCdBufId.ContainsKey(heroId))
        {
            if (m_dicInCdBufId[heroId] == bufObjId)
            {
                m_dicInCdBufId.Remove(heroId);
            }
        }
    }

    void CollectInfo(List<int> unitBaseIds)
    {
        // Queues the preloads for heroes that will appear. Only action roles with actionType 1 add
        // their effects to the pool.
        for (int i = 0; i < unitBaseIds.Count; i++)
        {
            int id = unitBaseIds[i];
            if (Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(id))
            {
                UnitBaseSt unitBase = Singleton<ConfigManager>.Instance.DicUnitBase[id];
                if (Singleton<ConfigManager>.Instance.DicActionRole.ContainsKey(unitBase.actionRole))
                {
                    ActionRoleSt role = Singleton<ConfigManager>.Instance.DicActionRole[unitBase.actionRole];
                    if(role.actionType == 1)
                    {
                        Dictionary<string, int> effs = BattleDef.GetActionRoleEffs(role);
                        foreach (var item in effs)
                        {
                            MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(item.Key, item.Value);
                        }
                    }
                }
            }
        }
        // Loading starts after every id has been queued.
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.StartLoadPool();
    }

    /// <summary>
    /// One entry of an array property. ParserData fills only the int map, keyed by property type as
    /// a string.
    /// </summary>
    public class PropertyVO
    {
        public Dictionary<string, long> _dicTempInt;
        public Dictionary<string, double> _dicTempFloat;
    }
}
