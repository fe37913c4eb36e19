/*
 * Replays a recorded siege or field battle as a scripted show, from report data. Init turns the
 * report into per-side hero, troop and trap values, decides HaveWall, builds every entity into
 * _mAllEntity, then plans per-army-type kill quotas; StartSlg must come after it. The stages chain
 * through timers on the SlgBattle clock: opening taunts, hero buffs, the charge, then the wall
 * break (BreakWall) or the open-field clash (AllCharge), and finally the result screen when Over
 * is set. Soldier deaths draw on the shared quota dictionaries through TryDead and DoDead, which
 * refresh the side counters shown in the Lua UI. Rest replays the same battle, and OnExit tears
 * everything down.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Profiling;
using System;
using game.main;

public class SlgLogic : MonoBehaviourSingleton<SlgLogic>, ITimeScale
{
    /// <summary>
    /// Clock channel this battle runs on. Entity creation, most timers, slow-motion changes and the
    /// cached _timeScale all target it; a few timers use TimeModel.Others so they keep running
    /// while this channel is frozen.
    /// </summary>
    private TimeModel m_ETimeModel = TimeModel.SlgBattle;
    public TimeModel ETimeModel { get { return m_ETimeModel; } }    //时间模型

    public bool ShowDmgNum = true;
    public bool WinStandCube = false;

    /// <summary>
    /// _battleVo supplies the scene's wall trap role ids and the view side for the result screen;
    /// _report supplies every force list, the fight result and the player names shown in talk
    /// bubbles.
    /// </summary>
    private BattleVo _battleVo;
    private SlgFightReport _report;

    /// <summary>
    /// Per-side hero and troop value lists, built before any entity exists. Entity creation,
    /// kill-quota planning, the before/after counts and the talk setup all read them rather than
    /// the entities.
    /// </summary>
    private List<SlgHeroVo> _mLeftHero;
    private List<SlgHeroVo> _mRightHero;

    private List<SlgTroopVo> _mLeftTroop;
    private List<SlgTroopVo> _mRightTroop;

    /// <summary>
    /// Traps belong only to the right (defending) side and exist only when InitTrapVo finds a wall.
    /// </summary>
    private List<SlgTrapVo> _mRightTrap;

    private EntityWall _mPWall;
    /// <summary>
    /// Every entity this class creates (heroes, troops, wall, traps); each lookup below scans it
    /// linearly, and OnExit destroys each entry. The temporary taunt soldiers are not added here;
    /// HaveWallStart destroys them itself.
    /// </summary>
    private List<EntityUnit> _mAllEntity;
    /// <summary>
    /// Cached scale for ETimeModel, exposed through TScale. Init sets it, and TimeScaleChange keeps
    /// it current.
    /// </summary>
    private float _timeScale;

    private Dictionary<string, UnityEngine.Object> _dicRes;
    private List<string> _lisPaths;
    private int loadCount;
    private CameraAgent _mPCameraAgent;
    private GameObject _mGoWall;
    /// <summary>
    /// Stand points for the winners, reshuffled lazily by GetWinStandPoint; _mIWinStandIndex splits
    /// the list into used points (before it) and unused ones (from it on).
    /// </summary>
    private List<Vector3> _mLisWinStandPoint;
    private int _mIWinStandIndex = 0;

    /// <summary>
    /// State for the chained small-talk queue: heroes to speak in index order, the next one to
    /// speak, and a flag set when the queue is done.
    /// </summary>
    private List<EntityHero> _talkHeros;
    private int _talkIndex;
    private bool _talkStop;

    /// <summary>
    /// Per-army-type model-death quotas. The Front dictionaries are spent while InAtkWall is true
    /// (the wall phase); the Remain ones are spent afterwards. InitDeadNum fills both, and the
    /// InAtkWall setter moves unspent Front quota into Remain.
    /// </summary>
    private readonly Dictionary<int, int> _leftFrontDeadNum = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _rightFrontDeadNum = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _leftRemainDeadNum = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _rightRemainDeadNum = new Dictionary<int, int>();
    /// <summary>
    /// DeadNum counts models killed so far through DoDead; TDeadNum is the planned model deaths
    /// summed over army types; DeadTotalNum is the real troop loss from the report (before minus
    /// after). FreshUI scales the real loss by the share of planned deaths already shown.
    /// </summary>
    private int _leftDeadNum = 0;
    private int _leftTDeadNum = 0;
    private int _leftDeadTotalNum = 0;
    private int _rightDeadNum = 0;
    private int _rightTDeadNum = 0;
    private int _rightDeadTotalNum = 0;

    /// <summary>
    /// Starts true and is overwritten by InitTrapVo during Init, so FormationConf, hero placement
    /// and InitDeadNum only read it after that point.
    /// </summary>
    public bool HaveWall { get; private set; } = true;

    /// <summary>
    /// Formation 1 is used with a wall and 2 without; returns null if the config lacks that id, and
    /// SlgDef position helpers and trap counts then receive null.
    /// </summary>
    private FormationSt FormationConf
    {
        get
        {
            int formationId = HaveWall ? 1 : 2;
            if (Singleton<ConfigManager>.Instance.DicFormation.ContainsKey(formationId))
            {
                return Singleton<ConfigManager>.Instance.DicFormation[formationId];
            }
            return null;
        }
    }

    /// <summary>
    /// A side can take part in the opening taunts only if it has at least one hero; HaveWallStart
    /// plays the taunts only when both sides can.
    /// </summary>
    public bool LeftTalk
    {
        get
        {
            return _mLeftHero.Count > 0;
        }
    }

    public bool RightTalk
    {
        get
        {
            return _mRightHero.Count > 0;
        }
    }

    private bool inAtkWall = false;
    /// <summary>
    /// Turning the wall phase off adds each army type's unspent Front quota to its Remain quota.
    /// For example, Front[1] = 3 and Remain[1] = 12 make Remain[1] = 15. Setting true moves
    /// nothing, so Init and Rest can set it freely after InitDeadNum.
    /// </summary>
    public bool InAtkWall
    {
        get
        {
            return inAtkWall;
        }
        set
        {
            inAtkWall = value;
            
            if (!inAtkWall)
            {
                foreach (var pair in _leftFrontDeadNum)
                {
                    if (_leftRemainDeadNum.ContainsKey(pair.Key))
                    {
                        _leftRemainDeadNum[pair.Key] += pair.Value;
                    }
                }
                foreach (var pair in _rightFrontDeadNum)
                {
                    if (_rightRemainDeadNum.ContainsKey(pair.Key))
                    {
                        _rightRemainDeadNum[pair.Key] += pair.Value;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Set once from the report in Init; CheckOver, PushOverDo and ShiQiPer branch on it.
    /// </summary>
    public bool LeftWin { get; private set; }
    public bool InPush = false;     //是否处于推进阶段
    private bool _pushAtk = false;  //是否发动推进攻击

    public float TScale
    {
        get
        {
            return _timeScale;
        }
    }

    /// <summary>
    /// Set true by the charge timer in HaveWallTroopStartAction. WallBeAtk acts only while it is
    /// true and then clears it, and clearing it from true also turns off the camera speed lines.
    /// </summary>
    private bool _mBCharge = false; //这次战斗是否出现了冲淡动作
    public bool Charge
    {
        set
        {
            if (_mBCharge && (!value))
            {
                _mPCameraAgent.SpeedLine(false);
            }

            _mBCharge = value;
        }
        get
        {
            return _mBCharge;
        }
    }

    private bool _mBOver = false;   //是否出现战斗结束动作
    /// <summary>
    /// Latches: once true, later sets are ignored, so the result screen opens at most once per run.
    /// Rest clears the backing field directly to allow a replay.
    /// </summary>
    public bool Over
    {
        set
        {
            if (_mBOver)
            {
                return;
            }

            _mBOver = value;
            if (_mBOver)
            {
                //把结果弹出来,隐藏按钮
                FlowCamera(false, null);
                BattleLua.CreateSlgResult(_report, _battleVo.ViewSide);
            }
        }
        get
        {
            return _mBOver;
        }
    }


    /// <summary>
    /// Order matters here. Report data is split into value lists (which also sets HaveWall),
    /// entities are built while resources are queued, and only then are kill quotas planned,
    /// because they read the troop lists and HaveWall.
    /// </summary>
    public void Init(SlgFightReport report, BattleVo vo)
    {
        _battleVo = vo;
        _report = report;
        // Snapshot of the current scale; later changes arrive through the TIMESCALE_CHANGE handler
        // registered below.
        _timeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(m_ETimeModel);
        _dicRes = new System.Collections.Generic.Dictionary<string, UnityEngine.Object>();
        _lisPaths = new System.Collections.Generic.List<string>();

        _mAllEntity = new List<EntityUnit>();
        // Expects scene objects named CameraParent and Wall. A missing Wall only leaves _mGoWall
        // null, which CreateWallEntity tolerates.
        _mPCameraAgent = GameObject.Find("CameraParent").AddComponent<CameraAgent>();
        _mGoWall = GameObject.Find("Wall");

        // A fightResult of 2 means the left (attacking) side won; every other value counts as a
        // right-side win.
        LeftWin = (_report.fightResult == 2);

        // FIRST_DMG_WALL drives the wall break or the open charge through WallBeAtk;
        // SOLDIER_DEADDONE lets SoldierDead end the battle early once a side is wiped out during
        // the wall phase.
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.AddEvent(GameFramework.EventSystem.GameEventType.FIRST_DMG_WALL, WallBeAtk);
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.AddEvent(GameFramework.EventSystem.GameEventType.SOLDIER_DEADDONE, SoldierDead);
        RegTimeChange();
        InitBatleReportData();
        LoadRes();

        RestCamera();

        CreateBufUI();

        // Quotas must be planned after the troop lists and HaveWall exist. Setting InAtkWall to
        // true afterwards starts the wall phase without moving any quota.
        InitDeadNum();
        InAtkWall = true;
        InPush = false;
        _mBOver = false;
        _pushAtk = false;
    }


    /// <summary>
    /// Without a report, fixed placeholder lineups are used for heroes and troops; traps are always
    /// derived from the report.
    /// </summary>
    private void InitBatleReportData()
    {
        if (_report == null)
        {
            _mLeftHero = InitHeroVo(true);
            _mRightHero = InitHeroVo(false);

            _mLeftTroop = InitTroopVo(true);
            _mRightTroop = InitTroopVo(false);
        }
        else
        {
            //英雄
            _mLeftHero = InitHeroVo(true, _report.heroForceInfo);
            _mRightHero = InitHeroVo(false, _report.heroForceInfo);
            //士兵
            _mLeftTroop = InitTroopVo2(true, _report.soliderForceInfo);
            _mRightTroop = InitTroopVo2(false, _report.soliderForceInfo);
        }

        //陷阱
        _mRightTrap = InitTrapVo();
    }

    /// <summary>
    /// Builds one "flag|protoId" entry per hero for the Lua buff UI. The flag is inverted against
    /// the report: leftOrRight 0 gives "1" and any other value gives "0".
    /// </summary>
    public void CreateBufUI()
    {
        List<string> strs = new List<string>();

        for (int i = 0; i < _report.heroForceInfo.Count; i++)
        {
            if (_report.heroForceInfo[i].leftOrRight == 0)
            {
                strs.Add("1|" + _report.heroForceInfo[i].protoId);
            }
            else
            {
                strs.Add("0|" + _report.heroForceInfo[i].protoId);
            }
        }
        BattleLua.CreateBufUI(strs);
    }

    private void LoadRes()
    {
        CollectResInfo();
    }

    private void CollectResInfo()
    {
        // The pool helper is created on demand and initialised for the slg pool before any
        // resource is queued.
        if (MonoBehaviourSingleton<PrefabPoolHelp>.Instance == null)
        {
            MonoBehaviourSingleton<PrefabPoolHelp>.CreateInstance();
        }
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.Init("slg");

        CollectTroopEffectLoadRes(_mLeftTroop);
        CollectTroopEffectLoadRes(_mRightTroop);

        //BUF特效
        if (Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(101))
        {
            // Buff effect 101 is spawned once per troop of one side at a time (see DoBuf), so the
            // pool is sized by the larger side: 12 left and 8 right troops reserve 12.
            var effSt = Singleton<ConfigManager>.Instance.DicHeroEff[101];
            int maxRoleNum = Mathf.Max(_mLeftTroop.Count, _mRightTroop.Count);
            MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(effSt.path, maxRoleNum);
        }
        //冲锋线特效
        if (Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(114))
        {
            // Charge-line effect 114 is reserved at twice the total troop count, for example (12 +
            // 8) * 2 = 40.
            var effSt = Singleton<ConfigManager>.Instance.DicHeroEff[114];
            int maxRoleNum = (_mLeftTroop.Count + _mRightTroop.Count) * 2;
            MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(effSt.path, maxRoleNum);
        }
        //攻城锤翻地特效
        if (Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(103))
        {
            // Ram ground-break effect 103 and breach effect 108 each get a single pooled instance.
            var effSt = Singleton<ConfigManager>.Instance.DicHeroEff[103];
            MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(effSt.path, 1);
        }
        //冲车门洞特效
        if (Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(108))
        {
            var effSt = Singleton<ConfigManager>.Instance.DicHeroEff[108];
            MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(effSt.path, 1);
        }

        //创建所有对象
        CreateEntity();

        // The pool starts loading only after every effect has been queued and every entity
        // created, so entity creation above happens before any pooled effect exists.
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.StartLoadPool();
    }

    /// <summary>
    /// For each troop, looks up its flying-projectile and impact effect ids for attack index 0 and
    /// reserves soldierNum instances of each that exists. A zero id means none, and an id missing
    /// from config is only logged.
    /// </summary>
    private void CollectTroopEffectLoadRes(List<SlgTroopVo> troopVos)
    {
        int[] effIds = new int[2];
        int fy = 0, bm = 0;
        for (int i = 0; i < troopVos.Count; i++)
        {
            SlgTroopVo slgTroop = troopVos[i];
            ActionRoleSt role = slgTroop.roleActionCVo;

            // Reset per troop so one troop's ids never leak into the next.
            effIds[0] = 0;
            effIds[1] = 0;

            fy = role.GetAtkFlyEff(0);
            if (fy != 0)
            {
                effIds[0] = fy;
            }
            bm = role.GetAtkBombEff(0);
            if (bm != 0)
            {
                effIds[1] = bm;
            }

            // The inner loop skips zero ids, so a troop with only an impact effect reserves just
            // that one.
            if (effIds[0] != 0 || effIds[1] != 0)
            {
                for (int j = 0; j < effIds.Length; j++)
                {
                    int effId = effIds[j];
                    if (effId == 0)
                    {
                        continue;
                    }

                    if (Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(effId))
                    {
                        var effSt = Singleton<ConfigManager>.Instance.DicHeroEff[effId];
                        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.AddLoadRes(effSt.path, slgTroop.soldierNum);
                    }
                    else
                    {
                        Debug.LogFormat("SoliderId:{0} roleId:{3} AtkEff:{1} BomEff:{2} ID没找到", slgTroop.soldierId, fy, bm, role.id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Heroes are created before troops, and the wall and traps last. Traps depend on FormationConf
    /// and on HaveWall, which InitTrapVo set earlier.
    /// </summary>
    private void CreateEntity()
    {
        CreateHeroEntity(_mLeftHero);
        CreateHeroEntity(_mRightHero);

        CreateTroopEntity(_mLeftTroop);
        CreateTroopEntity(_mRightTroop);

        CreateWallEntity();
        CreateTrapEntity(_mRightTrap);
    }

    #region 初始化出场人员数据
    /// <summary>
    /// Placeholder lineup when there is no report: five heroes with fixed proto ids, the first
    /// marked king, object ids 10+ on the left and 20+ on the right, and indexes starting at 1.
    /// </summary>
    private List<SlgHeroVo> InitHeroVo(bool bLeft)
    {
        List<SlgHeroVo> heroVos = new List<SlgHeroVo>();

        List<int> idList = new List<int>();
        idList.Add(1004);
        idList.Add(1001);
        idList.Add(1001);
        idList.Add(1001);
        idList.Add(1001);

        // Example for the left side: i = 0 gives objId 10, index 1, king; i = 4 gives objId 14,
        // index 5.
        for (int i = 0; i < idList.Count; i++)
        {
            //heroId  index  isLeft  isKing  star awk
            SlgHeroVo hero = new SlgHeroVo(bLeft ? 10 + i : 20 + i, idList[i], i + 1, bLeft, i == 0, 1, 1);
            heroVos.Add(hero);
        }

        return heroVos;
    }
    /// <summary>
    /// Object ids come from the hero's position in the whole report list, while index counts only
    /// this side's heroes from 0. For the list [L, R, L], the left heroes get objIds 10 and 12 with
    /// indexes 0 and 1, and the right hero gets objId 21 with index 0.
    /// </summary>
    private List<SlgHeroVo> InitHeroVo(bool bLeft, List<ReportHeroForce> heros)
    {
        List<SlgHeroVo> heroVos = new List<SlgHeroVo>();
        int num = 0;
        SlgHeroVo hero;
        for (int i = 0; i < heros.Count; i++)
        {
            // leftOrRight 0 marks the left side and 1 the right; other values belong to neither
            // side.
            if (heros[i].leftOrRight == (bLeft ? 0 : 1))
            {
                hero = new SlgHeroVo(bLeft ? 10 + i : 20 + i, heros[i].protoId, num, bLeft, heros[i].king, 1, 1);
                heroVos.Add(hero);
                num++;
            }
        }

        return heroVos;
    }
    /// <summary>
    /// Copies each hero value into entity attributes before OnCreate, so the entity can read side,
    /// ids, configs, rank and spawn position while initialising. The created entity is linked back
    /// into the value object.
    /// </summary>
    private void CreateHeroEntity(List<SlgHeroVo> heros)
    {
        for (int i = 0; i < heros.Count; i++)
        {
            EntityHero slgHero = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityHero>(TimeModel.SlgBattle);
            _mAllEntity.Add(slgHero);
            //isleft index objid unitbase actionrole
            slgHero.EntityAttr.AddAttr("index", VarType.Int, heros[i].index);
            slgHero.EntityAttr.AddAttr("24", VarType.Int, heros[i].isLeft ? 0 : 1);
            slgHero.EntityAttr.AddAttr("0", VarType.Int, heros[i].objId);
            slgHero.EntityAttr.AddAttr("unitBaseConfig", VarType.Object, heros[i].unitBaseCVo);
            slgHero.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, heros[i].roleActionCVo);
            slgHero.EntityAttr.AddAttr("isking", VarType.Int, heros[i].isKing ? 1 : 0);
            slgHero.EntityAttr.AddAttr("starlv", VarType.Int, heros[i].starLv);
            slgHero.EntityAttr.AddAttr("awakelv", VarType.Int, heros[i].awakeLv);

            //几个位置
            Vector3 heroPos = SlgDef.GetHeroPos(heros[i].isLeft, heros[i].index, FormationConf);
            // With a wall, the first right-side hero in list order stands at the wall position
            // instead of the formation slot.
            if (HaveWall && (!heros[i].isLeft) && i == 0)
                heroPos = SlgDef.GetHeroWallPos(heros[i].isLeft, heros[i].index, FormationConf);
            slgHero.EntityAttr.AddAttr("bornpos", VarType.Object, heroPos);
            slgHero.OnCreate(heros[i]);
            heros[i].entityHero = slgHero;
        }
    }

    /// <summary>
    /// Placeholder 4x4 block when there is no report: each column i uses one role id from idList,
    /// and index and object id follow i * col + j.
    /// </summary>
    private List<SlgTroopVo> InitTroopVo(bool bLeft)
    {
        List<SlgTroopVo> troopVos = new List<SlgTroopVo>();

        int col = 4;
        int row = 4;

        //这是方阵中的小队对应的ID List
        List<int> idList = new List<int>();
        idList.Add(102);
        idList.Add(302);
        idList.Add(202);
        idList.Add(402);

        // Example: i = 2, j = 3 gives index 11 and objId 112 on the left (212 on the right), using
        // role id 202.
        for (int i = 0; i < col; i++)
        {
            for (int j = 0; j < row; j++)
            {
                //角色ID 兵种 士兵模型数
                SlgTroopVo troopVo = new SlgTroopVo((bLeft ? 100 : 200) + (i * col + j + 1), idList[i], i * col + j, bLeft, 100, 50, 0);
                troopVos.Add(troopVo);
            }
        }

        return troopVos;
    }

    /// <summary>
    /// Merges the report's soldier entries per army type, then spreads model troops over that
    /// type's block of slots. Each slot's SlgTroopVo is created on its first model and gains one
    /// soldierNum for every model assigned to it.
    /// </summary>
    private List<SlgTroopVo> InitTroopVo2(bool bLeft, List<ReportSoliderForce> soldiers)
    {
        List<SlgTroopVo> troopVos = new List<SlgTroopVo>();

        Dictionary<int, int> beforeHp = new Dictionary<int, int>();
        Dictionary<int, int> afterHp = new Dictionary<int, int>();

        //初始化数量
        for (int i = 0; i < soldiers.Count; i++)
        {
            // Only entries for the requested side are counted, and entries whose proto id is
            // missing from config are ignored.
            if ((bLeft && soldiers[i].leftOrRight == 0) || ((!bLeft) && soldiers[i].leftOrRight == 1))
            {
                if (Singleton<ConfigManager>.Instance.DicSoldier.ContainsKey(soldiers[i].protoId))
                {
                    SoldierSt soldierSt = Singleton<ConfigManager>.Instance.DicSoldier[soldiers[i].protoId];

                    // Only army types 1 to 4 become troops; other types are treated as wall or
                    // trap forces by InitTrapVo.
                    if (soldierSt.armyType >= 1 && soldierSt.armyType <= 4)
                    {
                        if (!beforeHp.ContainsKey(soldierSt.armyType))
                        {
                            beforeHp.Add(soldierSt.armyType, 0);
                        }

                        beforeHp[soldierSt.armyType] += soldiers[i].bingliBeforeFight;

                        if (!afterHp.ContainsKey(soldierSt.armyType))
                        {
                            afterHp.Add(soldierSt.armyType, 0);
                        }
                        afterHp[soldierSt.armyType] += soldiers[i].bingliAfterFight;
                    }
                }
            }
        }
        //后生成兵数量
        Dictionary<int, SlgTroopVo> troops = new Dictionary<int, SlgTroopVo>();
        // Every slot of one army type uses the highest-step soldier id found for that type and the
        // same before and after totals, which the per-type count getters rely on.
        foreach (var item in beforeHp)
        {
            int soldierId = GetMaxLvSoldierId(bLeft, item.Key, soldiers);
            SoldierSt soldier = Singleton<ConfigManager>.Instance.DicSoldier[soldierId];
            int start = GetIndexByArmyType(item.Key);

            // The model count is the pre-fight strength capped at soldierNum * ArmyTroopNum.
            // Models are dealt round-robin: with ArmyTroopNum 4 and 10 models, slots
            // start..start+3 gain 3, 3, 2 and 2.
            int maxNum = soldier.soldierNum * SlgDef.ArmyTroopNum;
            int num = Mathf.Clamp(item.Value, 0, maxNum);
            for (int i = 0; i < num; i++)
            {
                // Each slot is created on its first model, with sameArmyIndex i % ArmyTroopNum, so
                // that index is its position within the army type's block.
                int index = start + i % SlgDef.ArmyTroopNum;
                if (!troops.ContainsKey(index))
                {
                    troops.Add(index, new SlgTroopVo(index, soldierId, index, bLeft, item.Value, afterHp[item.Key], i % SlgDef.ArmyTroopNum));
                }
                troops[index].soldierNum++;
            }
        }
        foreach (var item in troops)
        {
            troopVos.Add(item.Value);
        }

        return troopVos;
    }

    /// <summary>
    /// Maps army types to consecutive slot blocks in the order 1, 3, 2, 4; any other type gets the
    /// fifth block. With ArmyTroopNum N, type 2 starts at 2N.
    /// </summary>
    private int GetIndexByArmyType(int armyType)
    {
        int start = 0;
        if (armyType == 1)
        {
            start = 0 * SlgDef.ArmyTroopNum;
        }
        else if (armyType == 3)
        {
            start = 1 * SlgDef.ArmyTroopNum;
        }
        else if (armyType == 2)
        {
            start = 2 * SlgDef.ArmyTroopNum;
        }
        else if (armyType == 4)
        {
            start = 3 * SlgDef.ArmyTroopNum;
        }
        else
        {
            start = 4 * SlgDef.ArmyTroopNum;
        }
        return start;
    }

    /// <summary>
    /// Returns the soldier id with the highest step for this side and army type; on equal steps the
    /// first entry wins, and the result is 0 when nothing has a step above 0.
    /// </summary>
    private int GetMaxLvSoldierId(bool bLeft, int armyType, List<ReportSoliderForce> soldiers)
    {
        SoldierSt soldier = null;
        int maxStep = 0;
        for (int i = 0; i < soldiers.Count; i++)
        {
            if ((bLeft && soldiers[i].leftOrRight == 0) || ((!bLeft) && soldiers[i].leftOrRight == 1))
            {
                if (Singleton<ConfigManager>.Instance.DicSoldier.ContainsKey(soldiers[i].protoId))
                {
                    SoldierSt t1 = Singleton<ConfigManager>.Instance.DicSoldier[soldiers[i].protoId];
                    // Strict comparison from 0: a config whose step is 0 is never chosen.
                    if (armyType == t1.armyType && maxStep < t1.step)
                    {
                        maxStep = t1.step;
                        soldier = t1;
                    }
                }
            }
        }
        return soldier == null ? 0 : soldier.soliderID;
    }

    /// <summary>
    /// Mirrors CreateHeroEntity for troops. Spawn positions come from the army type and the index
    /// inside that type's block, not from the global index.
    /// </summary>
    private void CreateTroopEntity(List<SlgTroopVo> troops)
    {
        for (int i = 0; i < troops.Count; i++)
        {
            EntityTroop slgTroop = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityTroop>(TimeModel.SlgBattle);
            _mAllEntity.Add(slgTroop);
            //isleft objid soldierconfig actionrole index soldiernum
            slgTroop.EntityAttr.AddAttr("24", VarType.Int, troops[i].isLeft ? 0 : 1);
            slgTroop.EntityAttr.AddAttr("0", VarType.Int, troops[i].objId);
            slgTroop.EntityAttr.AddAttr("soldierConfig", VarType.Object, troops[i].soldierCVo);
            slgTroop.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, troops[i].roleActionCVo);
            slgTroop.EntityAttr.AddAttr("index", VarType.Int, troops[i].index);
            slgTroop.EntityAttr.AddAttr("samearmytypeindex", VarType.Int, troops[i].sameArmyIndex);
            slgTroop.EntityAttr.AddAttr("soldiernum", VarType.Int, troops[i].soldierNum);

            // FormationConf is looked up again for every troop; it depends on HaveWall, already
            // fixed by InitTrapVo.
            Vector3 troopPos = SlgDef.GetTroopPos(troops[i].isLeft, troops[i].soldierCVo.armyType, troops[i].sameArmyIndex, FormationConf);
            slgTroop.EntityAttr.AddAttr("bornpos", VarType.Object, troopPos);
            slgTroop.OnCreate(troops[i]);
            troops[i].entityTroop = slgTroop;
        }
    }

    /// <summary>
    /// HaveWall becomes true when any right-side soldier entry has a configured army type outside 1
    /// to 4. Only then are trap values made from the scene's wall trap role ids.
    /// </summary>
    private List<SlgTrapVo> InitTrapVo()
    {
        bool haveWall = false;
        for (int i = 0; i < _report.soliderForceInfo.Count; i++)
        {
            if (_report.soliderForceInfo[i].leftOrRight == 1)
            {
                if (Singleton<ConfigManager>.Instance.DicSoldier.ContainsKey(_report.soliderForceInfo[i].protoId))
                {
                    SoldierSt t1 = Singleton<ConfigManager>.Instance.DicSoldier[_report.soliderForceInfo[i].protoId];
                    if (t1.armyType != 1 && t1.armyType != 3 && t1.armyType != 2 && t1.armyType != 4)
                    {
                        haveWall = true;
                        break;
                    }
                }
            }
        }

        // Everything placed after this point (hero wall position, formation choice, trap count,
        // front quota ratio) depends on this value.
        HaveWall = haveWall;

        List<SlgTrapVo> trapVos = new List<SlgTrapVo>();

        if (HaveWall)
        {
            // A zero component means no trap of that kind. The x role builds army type 7 traps and
            // the y role army type 5 traps, both with object id 301 on the right side.
            if (_battleVo.SceneVo.WallTrapRoleId.x != 0)
            {
                SlgTrapVo v = new SlgTrapVo(301, _battleVo.SceneVo.WallTrapRoleId.x, 0, false, 7);
                trapVos.Add(v);
            }

            if (_battleVo.SceneVo.WallTrapRoleId.y != 0)
            {
                SlgTrapVo v1 = new SlgTrapVo(301, _battleVo.SceneVo.WallTrapRoleId.y, 0, false, 5);
                trapVos.Add(v1);
            }
        }
        return trapVos;
    }

    /// <summary>
    /// Expands each trap value into one entity per formation slot: armyType 5 uses the
    /// trapNuCheRight slot list and 7 uses trapRockManRight. Any other type gets zero entities.
    /// </summary>
    private void CreateTrapEntity(List<SlgTrapVo> traps)
    {
        for (int i = 0; i < traps.Count; i++)
        {
            SlgTrapVo vo = traps[i];
            int num = 0;
            if (vo.armyType == 5)
            {
                num = FormationConf.trapNuCheRight.Count;
            }
            else if (vo.armyType == 7)
            {
                num = FormationConf.trapRockManRight.Count;
            }
            // Every entity from one value shares its objId, so GetEntity(301) returns only the
            // first trap created.
            for (int j = 0; j < num; j++)
            {
                EntityTrap slgTroop = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityTrap>(TimeModel.SlgBattle);
                slgTroop.EntityAttr.AddAttr("0", VarType.Int, vo.objId);
                slgTroop.EntityAttr.AddAttr("actionRoleConfig", VarType.Int, vo.roleActionCVo);
                slgTroop.EntityAttr.AddAttr("24", VarType.Int, vo.isLeft ? 0 : 1);
                slgTroop.EntityAttr.AddAttr("index", VarType.Int, j);

                Vector3 troopPos = SlgDef.GetTroopPos(vo.isLeft, vo.armyType, j, FormationConf);
                slgTroop.EntityAttr.AddAttr("bornpos", VarType.Object, troopPos);
                slgTroop.EntityAttr.AddAttr("21", VarType.Int, vo.armyType);
                slgTroop.OnCreate();
                _mAllEntity.Add(slgTroop);
            }

        }
    }
    #endregion

    private void InitWall()
    {
    }

    /*创造墙实体*/
    private void CreateWallEntity()
    {
        // The wall object is shown or hidden to match HaveWall even when no wall entity is made;
        // the entity exists only when both the wall and the scene object are present.
        if (_mGoWall != null)
        {
            _mGoWall.SetActive(HaveWall);
        }
        if (HaveWall && _mGoWall != null)
        {
            _mPWall = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityWall>(TimeModel.SlgBattle);
            _mAllEntity.Add(_mPWall);
            _mPWall.OnCreate(_mGoWall);
        }
    }



    /*退出界面时释放所有资源，该释放的释放，该摧毁的摧毁*/
    public void OnExit()
    {
        // A missing camera agent means Init never ran, so there is nothing to release.
        if (_mPCameraAgent == null)
        {
            return;
        }

        FlowCamera(false, null);
        //删除所有实体
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(_mAllEntity[i].Id);
        }
        DOTween.timeScale = 1;

        UnRegTimeChange();
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelAllTimer(TimeModel.SlgBattle);

        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.ClearPool();
        MonoBehaviourSingleton<PrefabPoolHelp>.Instance.DestroyInstance();
    }


    /// <summary>
    /// Units are cast with as, so a unit that is not a T arrives as null; callers in this class use
    /// this overload only with EntityUnit.
    /// </summary>
    public void TraversalUnit<T>(bool bLeft, System.Action<T> action) where T : EntityUnit
    {
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].Left == bLeft)
            {
                // Dead units are included; use TraversalAliveUnit to skip them.
                action?.Invoke(_mAllEntity[i] as T);
            }
        }
    }

    /// <summary>
    /// The same traversal restricted to units not marked Dead.
    /// </summary>
    public void TraversalAliveUnit<T>(bool bLeft, System.Action<T> action) where T : EntityUnit
    {
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].Left == bLeft && (!_mAllEntity[i].Dead))
            {
                action?.Invoke(_mAllEntity[i] as T);
            }
        }
    }
    /// <summary>
    /// Builds a new list each call, in _mAllEntity order, containing the side's units of one type,
    /// dead ones included.
    /// </summary>
    public List<T> GetUnit<T>(bool bleft, EntityUnit.EmUnitType type) where T : EntityUnit
    {
        List<T> heros = new List<T>();
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].Left == bleft && _mAllEntity[i].UnitType == type)
            {
                heros.Add(_mAllEntity[i] as T);
            }
        }
        return heros;
    }

    public void TraversalUnit<T>(bool bLeft, EntityUnit.EmUnitType type, System.Action<T> action) where T : EntityUnit
    {
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].Left == bLeft && _mAllEntity[i].UnitType == type)
            {
                action?.Invoke(_mAllEntity[i] as T);
            }
        }
    }
    /// <summary>
    /// Filters dead units out of a fresh GetUnit list in place; the i-- keeps the loop from
    /// skipping the element shifted into the removed slot.
    /// </summary>
    public List<T> GetAliveUnit<T>(bool bleft, EntityUnit.EmUnitType type) where T : EntityUnit
    {
        List<T> heros = GetUnit<T>(bleft, type);
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].Dead)
            {
                heros.RemoveAt(i);
                i--;
            }
        }
        return heros;
    }
    public void TraversalAliveUnit<T>(bool bLeft, EntityUnit.EmUnitType type, System.Action<T> action) where T : EntityUnit
    {
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].Left == bLeft && _mAllEntity[i].UnitType == type && !_mAllEntity[i].Dead)
            {
                action?.Invoke(_mAllEntity[i] as T);
            }
        }
    }


    /// <summary>
    /// Single-type convenience: wraps the army type in a one-element list.
    /// </summary>
    public void TraversalTroopsByArmyType(bool bLeft, int armyType, System.Action<EntityTroop> action)
    {
        TraversalTroopsByArmyType(bLeft, new List<int>() { armyType }, action);
    }
    /// <summary>
    /// Restricts the troop traversal to the given army types, dead troops included.
    /// </summary>
    public void TraversalTroopsByArmyType(bool bLeft, List<int> armyTypes, System.Action<EntityTroop> action)
    {
        TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, troop =>
        {
            if (armyTypes.Contains(troop.ArmyType))
            {
                action?.Invoke(troop);
            }
        });
    }
    public void TraversalAliveTroopsByArmyType(bool bLeft, int armyType, System.Action<EntityTroop> action)
    {
        TraversalAliveTroopsByArmyType(bLeft, new List<int>() { armyType }, action);
    }

    /// <summary>
    /// Adds the alive check on top of the army-type filter.
    /// </summary>
    public void TraversalAliveTroopsByArmyType(bool bLeft, List<int> armyTypes, System.Action<EntityTroop> action)
    {
        TraversalTroopsByArmyType(bLeft, armyTypes, troop =>
        {
            if (!troop.Dead)
            {
                action?.Invoke(troop);
            }
        });
    }

    /// <summary>
    /// Despite the name, collects distinct soldier ids from the side's troop values; PlayRunSound
    /// uses them as soldier config keys.
    /// </summary>
    public List<int> GetSideArmyType(bool bleft)
    {
        List<int> list = new List<int>();
        List<SlgTroopVo> troops = bleft ? _mLeftTroop : _mRightTroop;
        for (int i = 0; i < troops.Count; i++)
        {
            if (!list.Contains(troops[i].soldierId))
            {
                list.Add(troops[i].soldierId);
            }
        }
        return list;
    }

    /// <summary>
    /// First entity with this object id, or null; ids shared by several entities, such as trap 301,
    /// resolve to the earliest one.
    /// </summary>
    public T GetEntity<T>(int objId) where T : EntityUnit
    {
        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            if (_mAllEntity[i].ObjId == objId)
            {
                return _mAllEntity[i] as T;
            }
        }
        return null;
    }

    /// <summary>
    /// Has no early exit, so if several troops share an index, the last one in _mAllEntity wins;
    /// returns null when none matches.
    /// </summary>
    public EntityTroop GetTroopByIndex(bool bLeft, int troopIndex)
    {
        EntityTroop result = null;
        TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, troop =>
        {
            if (troop.Index == troopIndex)
            {
                result = troop;
            }
        });
        return result;
    }

    /// <summary>
    /// With a wall, every attacker targets the wall entity. In the open field it returns the
    /// nearest alive enemy troop in the same row (samearmytypeindex), or null.
    /// </summary>
    public EntityUnit GetSameYAliveTroop(EntityTroop troop)
    {
        if (HaveWall)
        {
            return _mPWall;
        }
        else
        {
            // The row index is the troop's position within its army type block, set in
            // InitTroopVo2.
            int myIndex = troop["samearmytypeindex"].IntVal;
            EntityUnit result = null;
            float minDis = float.MaxValue;
            TraversalAliveUnit<EntityUnit>(!troop.Left, unit =>
            {
                if (unit.UnitType == EntityUnit.EmUnitType.Troop)
                {
                    int index = unit["samearmytypeindex"].IntVal;
                    if (myIndex == index)
                    {
                        float dis = Vector3.Distance(troop.GetPos(), unit.GetPos());
                        if (dis < minDis || result == null)
                        {
                            result = unit;
                            minDis = dis;
                        }
                    }
                }
            });
            return result;
        }
    }
    /// <summary>
    /// Picks uniformly among alive enemy troops in the same row, or returns null when the row is
    /// empty.
    /// </summary>
    public EntityTroop GetSameYRandomXAliveTroop(EntityTroop troop)
    {
        int myIndex = troop["samearmytypeindex"].IntVal;

        List<EntityTroop> aliveTroops = new List<EntityTroop>();
        TraversalAliveUnit<EntityUnit>(!troop.Left, unit =>
        {
            if (unit.UnitType == EntityUnit.EmUnitType.Troop)
            {
                int index = unit["samearmytypeindex"].IntVal;
                if (myIndex == index)
                {
                    aliveTroops.Add(unit as EntityTroop);
                }
            }
        });
        if (aliveTroops.Count > 0)
        {
            return aliveTroops[UnityEngine.Random.Range(0, aliveTroops.Count)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Picks uniformly among all alive enemy troops, or returns null when none are left.
    /// </summary>
    public EntityTroop GetRandomEnemyTroop(EntityTroop troop)
    {
        List<EntityTroop> aliveTroops = GetAliveUnit<EntityTroop>(!troop.Left, EntityUnit.EmUnitType.Troop);
        if (aliveTroops.Count > 0)
        {
            return aliveTroops[UnityEngine.Random.Range(0, aliveTroops.Count)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Finds the nearest enemy unit, optionally limited to some unit types. bAlive true searches
    /// living units and false searches dead ones; returns null when nothing matches.
    /// </summary>
    public EntityUnit FindCloseTroop(EntityUnit finder, bool bAlive, List<EntityUnit.EmUnitType> unitTypes = null)
    {
        Vector3 myPos = finder.GetPos();
        EntityUnit result = null;
        float min = 0;
        TraversalUnit<EntityUnit>(!finder.Left, unit =>
        {
            if (unitTypes == null || unitTypes.Contains(unit.UnitType))
            {
                // Dead != bAlive keeps living units when bAlive is true and dead units when it is
                // false.
                if (unit.Dead != bAlive)
                {
                    float dis = Vector3.Distance(myPos, unit.GetPos());
                    if (result == null)
                    {
                        result = unit;
                        min = dis;
                    }
                    else
                    {
                        if (dis < min)
                        {
                            min = dis;
                            result = unit;
                        }
                    }
                }
            }
        });
        return result;
    }


    /// <summary>
    /// Rest
    /// 可以重玩呢
    /// 英雄返回，士兵跑回，盾陷返回，投石停止，音乐停止，再走一边流程即可
    /// </summary>
    public void Rest()
    {
        // Phase flags go back to their Init values, and the Over latch is bypassed by writing the
        // field, so the result can show again.
        InAtkWall = true;
        InPush = false;
        _pushAtk = false;
        _mBOver = false;

        for (int i = 0; i < _mAllEntity.Count; i++)
        {
            _mAllEntity[i].Rest();
        }

        // Finishing all tweens before clearing the SlgBattle timers stops pending callbacks from
        // moving entities or the camera after the reset.
        DOTween.KillAll(true);
        FlowCamera(false, null);
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelAllTimer(TimeModel.SlgBattle);
        RestCamera();
        BattleLua.CloseUI("SlgMain");    //关闭左下角区域
        BattleLua.CloseUI("SlgResult");  //关闭结算界面

        InitDeadNum();

        // BreakWall hides the wall and the traps, so both are shown again according to HaveWall
        // before the intro reruns.
        if (_mPWall != null)
        {
            _mPWall.GoWall.SetActive(HaveWall);
        }
        TraversalUnit<EntityTrap>(false, EntityUnit.EmUnitType.Trap, trap =>
        {
            trap.SetRenderEnable(HaveWall);
        });
        StartSlg();
    }

    public void ShakeCamera()
    {
        if (_mPCameraAgent != null)
        {
            _mPCameraAgent.ShakeCamera();
        }
    }

    /// <summary>
    /// 推动前摄像机移动到指定位置
    /// </summary>
    public void PushCamera(Action finish)
    {
        // Freezes the battle clock for 3 seconds while the charge UI shows. The wake-up timer runs
        // on the Others clock because a SlgBattle timer would not advance at scale 0.
        BattleLua.ShowAllChargeUI();
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 0);
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
        {
            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 1f);

            if (_mPCameraAgent != null)
            {
                _mPCameraAgent.HorizontalShakeCamera(finish);
            }
        }, 3f, "");
    }

    //控制摄像机跟随
    public void FlowCamera(bool enable, CameraAgent.GetPos func = null)
    {
        // Enabling needs a position function; enabling with null changes nothing, and disabling
        // always stops any follow.
        if (_mPCameraAgent != null)
        {
            if (!enable)
            {
                _mPCameraAgent.StopFollow();
            }
            else
            {
                if (func != null)
                {
                    _mPCameraAgent.Follow(func, SlgDef.KnightCamOffset, CameraSpeed);
                }
            }
        }
    }

    //摄像机还原位置
    public void RestCamera()
    {
        // Puts the camera back to the SlgDef start pose with normal FOV and no speed lines; Init
        // and Rest both rely on it.
        if (_mPCameraAgent != null)
        {
            _mPCameraAgent.SetYZ(SlgDef.CameraInitPos.y, SlgDef.CameraInitPos.z);
            _mPCameraAgent.SetPos(SlgDef.CameraInitPos.x);
            _mPCameraAgent.SetAngle(SlgDef.CameraInitAngle);
            _mPCameraAgent.SetFOV(SlgDef.NormalFov);
            _mPCameraAgent.SpeedLine(false);
        }
    }

    public void StartSlg()
    {
        // If either side has no troop values, all staging is skipped. The battle ends at once and
        // the camera centres on whichever side has troops; with both empty it looks at the right
        // side's centre, which is the zero vector.
        if (_mLeftTroop.Count <= 0 || _mRightTroop.Count <= 0)
        {
            EndTroopDo();
            // For example, left troops present and right empty: notZeroLeft is true, so the camera
            // goes to the average position of the left's alive troops.
            bool notZeroLeft = _mLeftTroop.Count > 0;
            Vector3 lanPos = GetAliveTroopCenter(notZeroLeft, new List<int>() { 1, 3, 2, 4 });
            _mPCameraAgent.SetPos(lanPos.x);
            return;
        }
        BattleLua.CreateSlgMain();
        BattleLua.InitSLG(_report);

        if (HaveWall)
        {
            HaveWallStart();
        }
        else
        {
            NoWallStart();
        }

    }


    /// <summary>
    /// Taunt scene before a siege, played only when both sides have heroes. The attacking hero and
    /// five soldiers run in; then, after the hero arrives, timed talk lines follow before the
    /// normal buff start.
    /// </summary>
    private void HaveWallStart()
    {
        if (LeftTalk && RightTalk)
        {
            BattleDef.PlayBasicStringSound("corpsBattleSEConfigMove", TimeModel.SlgBattle);
            // The hero is placed at x = 7 and runs to x = 17; soldiers run from x = 4.5 to 14.5 on
            // their own z lanes.
            Vector3 sitPos = new Vector3(7, 0, 0);
            Vector3 standPos = new Vector3(17, 0, 0);

            EntityHero atkHero = GetTalkRole(true);
            if (atkHero != null)
            {
                atkHero.GoRoot.transform.position = sitPos;
            }
            atkHero.ChangeState(1006);

            // Soldiers start at z = -5 spaced 2.5 apart, so the five lanes are -5, -2.5, 0, 2.5
            // and 5.
            Vector3 soldierSitPos = new Vector3(4.5f, 0, -5f);
            Vector3 soldierStandPos = new Vector3(14.5f, 0, -5f);

            float soldierSpace = 2.5f;
            int num = 5;
            int soldId = 0;
            int soldActionRole = 0;
            GetTalkSold(ref soldId, ref soldActionRole);
            List<EntitySoldier> talkSoldiers = new List<EntitySoldier>();
            // Temporary soldiers are made only if GetTalkSold found a left troop. They are not
            // added to _mAllEntity, so the 10.2 s cleanup timer must destroy them.
            if (soldId != 0 && soldActionRole != 0)
            {
                for (int i = 0; i < num; i++)
                {
                    Vector3 pos = soldierSitPos + new Vector3(0, 0, soldierSpace * i);
                    EntitySoldier soldier = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntitySoldier>(TimeModel.SlgBattle);
                    soldier.EntityAttr.AddAttr("indexx", VarType.Int, 0);
                    soldier.EntityAttr.AddAttr("indexy", VarType.Int, 0);
                    soldier.EntityAttr.AddAttr("index", VarType.Int, 0);
                    soldier.EntityAttr.AddAttr("soldierConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicSoldier[soldId]);
                    soldier.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicActionRole[soldActionRole]);
                    soldier.EntityAttr.AddAttr("bornpos", VarType.Object, pos);
                    soldier.EntityAttr.AddAttr("24", VarType.Int, 0);
                    soldier.OnCreate();

                    pos.x = soldierStandPos.x;
                    soldier.PlayClip("run", true);
                    soldier.Veh.SetSteerForPoint(pos, steer =>
                    {
                        soldier.PlayClip("idle", true);
                    }, 1f, true);
                    soldier.ChangeState(1009);
                    talkSoldiers.Add(soldier);
                }
            }
            // The camera frames the staging area while the hero runs.
            _mPCameraAgent.SetPos(20f);

            atkHero.PlayClip("run", true);
            // Every timer below is scheduled from the hero's arrival: defender line at 0 s,
            // attacker at 3 s, defender at 6 s, attacker plus attack animations at 9 s, cleanup
            // and buff start at 10.2 s.
            atkHero.Veh.SetSteerForPoint(standPos, steer =>
            {
                atkHero.Veh.CloseAllSteer();
                atkHero.PlayClip("idle", true);
                Talk(SlgDef.TalkStep.DefTalk1, 3f);
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                {
                    Talk(SlgDef.TalkStep.AtkTalk1, 3f);
                }, 3f, "防守骂战1");

                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                {
                    Talk(SlgDef.TalkStep.DefTalk2, 3f);
                }, 6f, "进攻方骂战1");

                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                {
                    atkHero.PlayClip("buff", false);
                    Talk(SlgDef.TalkStep.AtkTalk2, 1f);
                    for (int i = 0; i < talkSoldiers.Count; i++)
                    {
                        talkSoldiers[i].PlayClip("atk", false, "0");
                    }
                }, 9f, "进攻方攻击动作");

                // Cleanup resets the hero, destroys the temporary soldiers, recentres the camera
                // and hands over to HaveWallStartBuf.
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                {
                    if (atkHero != null)
                    {
                        atkHero.Rest();
                    }
                    for (int i = 0; i < talkSoldiers.Count; i++)
                    {
                        Singleton<BattleEntityFactory>.Instance.DestroyEntity(talkSoldiers[i].Id);
                    }
                    _mPCameraAgent.SetPos(0);
                    BattleLua.EnableSlgMain(true);
                    HaveWallStartBuf();
                }, 10f + 0.2f, "防守方骂战2");
            }, 1f, true);
        }
        else
        {
            HaveWallStartBuf();
        }


    }

    /// <summary>
    /// The open-field intro starts with the left side's buff pass.
    /// </summary>
    private void NoWallStart()
    {
        NoWallStartBuf(true, false);
    }

    /// <summary>
    /// Picks the left troop whose army type has the highest taunt weight; ties keep the earlier
    /// troop. The ids stay unchanged when the left side has no troops, so the caller's zero check
    /// then skips the soldiers.
    /// </summary>
    private void GetTalkSold(ref int soldierId, ref int actionRoleId)
    {
        SlgTroopVo maxTroop = null;
        for (int i = 0; i < _mLeftTroop.Count; i++)
        {
            if (maxTroop == null)
            {
                maxTroop = _mLeftTroop[i];
            }
            else
            {
                if (TalkArmyTypeWeight(maxTroop.soldierCVo.armyType) < TalkArmyTypeWeight(_mLeftTroop[i].soldierCVo.armyType))
                {
                    maxTroop = _mLeftTroop[i];
                }
            }
        }
        if (maxTroop != null)
        {
            soldierId = maxTroop.soldierId;
            actionRoleId = maxTroop.roleActionCVo.id;
        }
    }
    /// <summary>
    /// Weights: type 1 gives 4, type 2 gives 3, type 3 gives 2, and anything else gives 1.
    /// </summary>
    private int TalkArmyTypeWeight(int armyType)
    {
        if (armyType == 1)
        {
            return 4;
        }
        else if (armyType == 2)
        {
            return 3;
        }
        else if (armyType == 3)
        {
            return 2;
        }
        return 1;
    }
    
    /// <summary>
    /// Does nothing when no wall entity exists, and the callback then never runs.
    /// </summary>
    public void PlayWallFall(Action aniFinish)
    {
        if (_mPWall != null)
        {
            _mPWall.PlayFall(aniFinish);
        }
    }
    /// <summary>
    /// With left heroes, the camera's start move runs first, then the left buff, then the Fight
    /// text. Without left heroes, the camera jumps to the lead troops and the Fight text starts
    /// after 1 s.
    /// </summary>
    private void HaveWallStartBuf()
    {
        // 1.5 s into the buff, the camera glides over 2 s toward the fastest left troop group.
        Action hideEffAni = () =>
        {
            DoBuf(true, () =>
            {
                FightTextDo();
            });

            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                Vector3 center = GetFastTroopCenter(true);
                _mPCameraAgent.TweenPos(center.x, 2f);
            }, 1.5f, "放Buf的时候移动摄像机");
        };

        if (_mLeftHero.Count > 0)
        {
            _mPCameraAgent.StartMove(hideEffAni);
        }
        else
        {
            Vector3 center = GetFastTroopCenter(true);
            _mPCameraAgent.SetPos(center.x);
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                FightTextDo();
            }, 1f, "");
        }
    }
    /// <summary>
    /// The Fight banner and sound play, and troops start 1.1 s later so they move as the banner
    /// animation ends.
    /// </summary>
    private void FightTextDo()
    {
        BattleDef.PlayBasicStringSound("corpsBattleSEConfigFightUI", TimeModel.SlgBattle);
        BattleLua.PlayFightTxt();
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            TroopStartAction();
        }, 1.1f, "Fight文字动画");
    }

    /// <summary>
    /// Runs in two passes: bLeft true handles the left buff and then calls itself with bLeft false.
    /// freshBlack is true only when a left buff happened, so the right pass opens with a black fade
    /// only in that case.
    /// </summary>
    private void NoWallStartBuf(bool bLeft, bool freshBlack)
    {
        if (bLeft)
        {
            if (_mLeftHero.Count > 0)
            {
                System.Action moveLook = () =>
                {
                    DoBuf(true, () =>
                    {
                        NoWallStartBuf(false, true);
                    });
                    MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                    {
                        Vector3 center = GetFastTroopCenter(true);
                        _mPCameraAgent.TweenPos(center.x, 2f);
                    }, 1.5f, "");
                };
                _mPCameraAgent.StartMove(moveLook);
            }
            else
            {
                NoWallStartBuf(false, false);

            }
        }
        else
        {
            if (_mRightHero.Count > 0)
            {
                // The 0.05 s delay lets the black fade begin before the camera jumps to the right
                // heroes.
                float beginOffset = 0;
                if (freshBlack)
                {
                    BattleLua.BlackFresh();
                    beginOffset = 0.05f;
                }
                MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                {
                    _mPCameraAgent.SetPos(SlgDef.RightTroopHeroPos);
                    DoBuf(false, () =>
                    {
                        TroopStartAction();
                    });
                    MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                    {
                        Vector3 center = GetFastTroopCenter(false);
                        _mPCameraAgent.TweenPos(center.x, 2f);
                    }, 1.5f, "");
                }, beginOffset, "");
            }
            else
            {
                TroopStartAction();
            }
        }
    }

    /// <summary>
    /// Shows the hero head animation at once, then after 1 s plays buff animations, spawns effect
    /// 101 on the side's troops and plays the sound. cb runs after effect 101's configured
    /// duration, so its total delay is 1 s plus that duration.
    /// </summary>
    public void DoBuf(bool bLeft, System.Action cb)
    {
        Profiler.BeginSample("[Debug]DoBuf-英雄放Buf头像缓动!");
        BattleLua.PlayHead(bLeft);
        Profiler.EndSample();

        // This timer runs on the SlgBattle clock, so slow motion or a freeze stretches the buff
        // sequence too.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            Profiler.BeginSample("[Debug]DoBuf-英雄做动作");
            TraversalUnit<EntityHero>(bLeft, EntityUnit.EmUnitType.Hero, hero =>
            {
                hero.PlayClip("buff", false, () =>
                {
                    hero.PlayClip("idle", true);
                });
            });
            Profiler.EndSample();

            Profiler.BeginSample("[Debug]DoBuf-创建buf特效!");
            // Every troop of the side, dead or alive, gets an effect, matching the per-side pool
            // size reserved in CollectResInfo.
            TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, troop =>
            {
                Profiler.BeginSample(string.Format("[Debug]DoBuf-创建buf特效1.1  {1}_{0}", troop.Index, troop.Left));
                SpEffectObject toolEff = Singleton<SpEffectMgr>.Instance.CreateEffectObj(101, BattleDef.GetPoolNameByModel(TimeModel.SlgBattle), TimeModel.SlgBattle);
                Profiler.EndSample();
                Profiler.BeginSample("[Debug]DoBuf-创建buf特效 1.2");
                toolEff.Go.transform.position = troop.GetPos();
                Profiler.EndSample();
            });
            Profiler.EndSample();


            Profiler.BeginSample("[Debug]DoBuf-播放Buf音效!");
            BattleDef.PlayBasicStringSound("corpsBattleSEConfigAddBuff", TimeModel.SlgBattle);
            Profiler.EndSample();

            // Config entry 101 is read directly; the callback delay comes from its duration.
            var eff = Singleton<ConfigManager>.Instance.DicHeroEff[101];
            float durTime = eff.duration;
            if (eff != null)
            {
                durTime = eff.duration;
            }
            int handler = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                Profiler.BeginSample("[Debug]DoBuf-放完Buf回调!");
                cb?.Invoke();
                Profiler.EndSample();

            }, durTime, "放完Buf做的回调");
        }, 1f, "英雄放BUF");
    }

    /// <summary>
    /// Dispatches the troop launch to the siege or open-field variant according to HaveWall.
    /// </summary>
    public void TroopStartAction()
    {
        if (HaveWall)
        {
            HaveWallTroopStartAction();
        }
        else
        {
            NoWallTroopStartAction();
        }
    }
    /// <summary>
    /// Open-field launch, timed to the Fight banner: after 1.1 s every troop on both sides enters
    /// state 1006, the camera follows the fastest left group, and heroes leave the field.
    /// </summary>
    private void NoWallTroopStartAction()
    {
        // Returns immediately in a siege, where HaveWallTroopStartAction handles the launch
        // instead.
        if (HaveWall)
        {
            return;
        }
        _mPCameraAgent.SetPos(GetFastTroopCenter(true).x);
        BattleDef.PlayBasicStringSound("corpsBattleSEConfigFightUI", TimeModel.SlgBattle);
        BattleLua.PlayFightTxt();
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            BattleLua.EnableSlgMain(true);
            BattleLua.TimeScaleLine(true);
            TroopStateRush.OverUpSpeed(true, 1.5f);
            TroopStateRush.OverUpSpeed(false, 1.5f);

            // Both sides switch state for every troop, dead ones included.
            TraversalUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, leftTroop =>
            {
                leftTroop.ChangeState(1006, true);
            });

            TraversalUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, rightTroop =>
            {
                rightTroop.ChangeState(1006, true);
            });

            FlowCamera(true, () => GetFastTroopCenter(true));

            StartQueueTalk(true);
            PlayRunSound(true);

            // Heroes take no part in the clash: they are set to state 1001 and moved to (0, 2000,
            // 0), away from the battlefield.
            TraversalUnit<EntityHero>(true, EntityUnit.EmUnitType.Hero, leftHero =>
            {
                leftHero.ChangeState(1001);
                leftHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
            });

            TraversalUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, rightHero =>
            {
                rightHero.ChangeState(1001);
                rightHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
            });
        }, 1.1f, "Fight文字动画");
    }
    /// <summary>
    /// Siege launch: left armyType 1 troops get state 1007, right traps 1002 and right heroes a
    /// looping buff clip. Left types 2 and 4 get 1003, and left type 3 gets 1002.
    /// </summary>
    private void HaveWallTroopStartAction()
    {
        BattleLua.EnableSlgMain(true);

        // TroopStartAction reaches this method only when HaveWall is true, so the branches that
        // test it take their siege path from there.
        if (HaveWall)
        {
            TraversalAliveTroopsByArmyType(true, 1, leftBat =>
            {
                leftBat.ChangeState(1007);
            });

            TraversalAliveUnit<EntityTrap>(false, EntityUnit.EmUnitType.Trap, rightTrap =>
            {
                rightTrap.ChangeState(1002);
            });

            TraversalAliveUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, rightHero =>
            {
                rightHero.PlayClip("buff", true);
            });
        }


        if (!HaveWall)
        {
            TraversalAliveTroopsByArmyType(false, 1, rightBat =>
            {
                rightBat.ChangeState(1005);
            });
        }
        // The third argument is !HaveWall, false on the siege path.
        TraversalAliveTroopsByArmyType(true, new List<int>() { 2, 4 }, troop =>
        {
            troop.ChangeState(1003, false, !HaveWall);
        });

        TraversalAliveTroopsByArmyType(true, 3, leftKnight =>
        {
            leftKnight.ChangeState(1002);
        });

        // The camera follows the fastest left group until it nears the wall.
        FlowCamera(true, () => GetFastTroopCenter(true));
        if (HaveWall)
        {
            // The follow stops 8 units before the wall and the camera glides to 2.5 units in front
            // of it. With the wall at x = 40, the trigger is at 32 and the target 37.5.
            float triggerT = 8f;
            float triggerAt = _mPWall.GoWall.transform.position.x - triggerT;
            _mPCameraAgent.TriggerX(triggerAt, triggerT, () =>
            {
                FlowCamera(false);
                _mPCameraAgent.TweenPos(_mPWall.GoWall.transform.position.x - 2.5f, 2f);
            });
        }

        StartQueueTalk(true);
        // Charge becomes true only after KnightStarFovDelay; WallBeAtk ignores wall hits that
        // arrive before this timer fires.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            _mPCameraAgent.TweenFOV(SlgDef.CloseFov, SlgDef.KnightStarFovT);
            _mPCameraAgent.SpeedLine(true);
            Charge = true;
        }, SlgDef.KnightStarFovDelay, "冲锋时候抬高FOV");
        PlayRunSound(true);
        if (!HaveWall)
        {
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                DefKnightFight();
            }, DefKnightDelay, "");
        }
    }

    /// <summary>
    /// Plays the run sound of each distinct soldier id on the side; ids missing from config are
    /// skipped.
    /// </summary>
    public void PlayRunSound(bool bLeft)
    {
        List<int> list = GetSideArmyType(bLeft);
        for (int i = 0; i < list.Count; i++)
        {
            if (Singleton<ConfigManager>.Instance.DicSoldier.ContainsKey(list[i]))
            {
                SoldierSt soldier = Singleton<ConfigManager>.Instance.DicSoldier[list[i]];
                BattleDef.PlaySoundByString(soldier.corpsBattleSEConfigRun, TimeModel.SlgBattle);
            }
        }
    }
    /// <summary>
    /// 无盾时骑将对阵
    /// </summary>
    public void DefKnightFight()
    {
        // Puts every right-side armyType 3 troop, dead ones included, into state 1004.
        TraversalTroopsByArmyType(false, 3, troop =>
        {
            troop.ChangeState(1004);
        });
    }

    //谁最快
    private EntityTroop GetAliveFastMoveTroop(bool bLeft)
    {
        // Fastest alive troop of types 1 to 4 by slgMoveSpeed; ties keep the first found, and the
        // result is null when the side has no alive troop.
        EntityTroop fastTroop = null;

        TraversalAliveTroopsByArmyType(bLeft, new List<int>() { 1, 3, 2, 4 }, troop =>
        {
            if (fastTroop == null)
            {
                fastTroop = troop;
            }
            else
            {
                ActionRoleSt tempSt1 = fastTroop["actionRoleConfig"].ObjectVal as ActionRoleSt;
                ActionRoleSt tempSt2 = troop["actionRoleConfig"].ObjectVal as ActionRoleSt;
                if (tempSt1.slgMoveSpeed < tempSt2.slgMoveSpeed)
                {
                    fastTroop = troop;
                }
            }
        });

        return fastTroop;
    }

    //获取单边最近位置
    private Vector3 GetFastTroopCenter(bool bLeft)
    {
        // Centre of the fastest troop's whole army type, not of that single troop; zero vector
        // when the side has no alive troop.
        Vector3 vec = Vector3.zero;
        EntityTroop fastTroop = GetAliveFastMoveTroop(bLeft);
        if (fastTroop != null)
        {
            vec = GetAliveTroopCenter(bLeft, new List<int>() { fastTroop.ArmyType });
        }
        return vec;
    }

    //获取单边方阵群中心
    private Vector3 GetAliveTroopCenter(bool bLeft, List<int> armyTypes)
    {
        // Plain average of alive troop positions; stays at the zero vector when none match, which
        // avoids a divide by zero.
        Vector3 pos = Vector3.zero;
        int troopNum = 0;
        TraversalAliveTroopsByArmyType(bLeft, armyTypes, troop =>
        {
            pos += troop.GetPos();
            troopNum++;
        });
        if (troopNum > 0)
        {
            pos /= troopNum;
        }
        return pos;
    }
    /*计算方阵接触位置*/
    private float GetBreakPos()
    {
        // Estimates where the two lead groups meet by splitting the gap in proportion to their
        // speeds. Example: left at x = 0 with speed 4, right at x = 30 with speed 2 gives 0 + 30 *
        // 4 / 6 = 20.
        Vector3 pos1 = GetFastTroopCenter(true);
        Vector3 pos2 = GetFastTroopCenter(false);

        var troop1 = GetAliveFastMoveTroop(true);
        var troop2 = GetAliveFastMoveTroop(false);

        if (troop1 != null && troop2 != null)
        {
            var tempSt1 = troop1["actionRoleConfig"].ObjectVal as ActionRoleSt;
            var tempSt2 = troop2["actionRoleConfig"].ObjectVal as ActionRoleSt;

            float speed1 = tempSt1.slgMoveSpeed;
            float speed2 = tempSt2.slgMoveSpeed;

            // Either ordering gives the same point measured from the group nearer x = 0; the
            // result is 0 when either side has no alive troop.
            float breakPoint = 0;
            if (pos1.x < pos2.x)
            {
                breakPoint = pos1.x + Mathf.Abs(pos2.x - pos1.x) * (speed1 / (speed1 + speed2));
            }
            else
            {
                breakPoint = pos2.x + Mathf.Abs(pos2.x - pos1.x) * (speed2 / (speed1 + speed2));
            }
            return breakPoint;
        }
        else
        {
            return 0;
        }
    }
    /*推进时镜头看向最近的左边前面*/
    private Vector3 GetAtkBST()
    {
        // Centre of alive left troops of types 1, 2 and 4 (type 3 is left out); PushOverDo and
        // AllCharge point the camera at it.
        Vector3 pos = GetAliveTroopCenter(true, new List<int>() { 1, 2, 4 });
        return pos;
    }

    /// <summary>
    /// Runs on every SOLDIER_DEADDONE event but only matters during the wall phase, before the
    /// battle is over. If a whole side is down by then, the battle ends at once.
    /// </summary>
    private void SoldierDead()
    {
        if (Over || (!InAtkWall))
        {
            return;
        }
        //死亡同步
        if (SomeSideDeadAll())
        {
            EndTroopDo();
        }
    }

    /// <summary>
    /// Runs once per run until Rest clears _pushAtk: it raises TROOP_TOUCH and widens the camera to
    /// EndFov over 3 s.
    /// </summary>
    public void SoldierPushAtk()
    {
        if (_pushAtk)
        {
            return;
        }
        _pushAtk = true;
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.TriggerEvent(GameFramework.EventSystem.GameEventType.TROOP_TOUCH);
        _mPCameraAgent.TweenFOV(SlgDef.EndFov, 3f);
    }

    /// <summary>
    /// Stops the camera, puts every alive troop into state 1001, and then sets Over, which opens
    /// the result screen.
    /// </summary>
    public void EndTroopDo()
    {
        FlowCamera(false, null);
        TraversalAliveUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, troop =>
        {
            troop.ChangeState(1001);
        });
        TraversalAliveUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, troop =>
        {
            troop.ChangeState(1001);
        });
        Over = true;
    }

    /// <summary>
    /// True when either side counts as wiped out by SideTroopAllDead.
    /// </summary>
    public bool SomeSideDeadAll()
    {
        return SideTroopAllDead(true) || SideTroopAllDead(false);
    }

    /// <summary>
    /// A side counts as dead when every troop reports all soldiers in state 1004. A side with no
    /// troops also counts as dead, because the result starts true.
    /// </summary>
    private bool SideTroopAllDead(bool bLeft)
    {
        bool result = true;
        TraversalUnit<EntityTroop>(bLeft, EntityUnit.EmUnitType.Troop, troop =>
        {
            if (!troop.AllSoldierInState(1004) && result)
            {
                result = false;
            }
        });
        return result;
    }

    //效果同步：第一个兵攻击墙壁
    private void WallBeAtk()
    {
        // Acts only if the charge timer has set Charge. After the configured delay, it breaks the
        // wall in a siege or starts AllCharge in the open field; the singleton is re-read when the
        // timer fires.
        if (Charge)
        {
            // The config value is in milliseconds and must parse as a number: 1500 becomes a 1.5 s
            // delay.
            float breakT = float.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("corpsBattleWallFellDownTime")) / 1000f;
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                if (MonoBehaviourSingleton<SlgLogic>.Instance.HaveWall)
                {
                    MonoBehaviourSingleton<SlgLogic>.Instance.BreakWall();
                }
                else
                {
                    MonoBehaviourSingleton<SlgLogic>.Instance.AllCharge();
                }
            }, breakT, "");
        }
        // Only a siege wall hit also schedules the coldTimeWallFall slow-motion entries.
        if (Charge && HaveWall)
        {
            ColdTimeByBasic("coldTimeWallFall");
        }
        // Clearing Charge means later wall-damage events do nothing until Charge is set again.
        Charge = false;
    }

    /// <summary>
    /// Wall-break sequence. Ending the wall phase moves unspent front quota into remain, then
    /// everything is halted and the defender taunts. After 2 s the wall falls, the camera flies to
    /// the right heroes for their buff, and both armies rush; the camera then cuts to the meeting
    /// point under a black fade.
    /// </summary>
    public void BreakWall()
    {
        // This must happen before any further DoDead call, so that deaths draw on the remain
        // quota.
        InAtkWall = false;
        InitWinStandPoint();
        TraversalUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, troop =>
        {
            troop.ChangeState(1001);
            List<EntitySoldier> children = troop.GetAliveChild();
            for (int i = 0; i < children.Count; i++)
            {
                children[i].ChangeState(1006, false);
            }
        });

        TraversalUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, troop =>
        {
            troop.ChangeState(1001);
        });

        // Traps are halted and their rocks stopped before they are hidden in the 2 s timer.
        TraversalUnit<EntityTrap>(false, EntityUnit.EmUnitType.Trap, trap =>
        {
            trap.ChangeState(1001);
            trap.StopRock();
        });

        TraversalUnit<EntityHero>(true, EntityUnit.EmUnitType.Hero, hero =>
        {
            hero.ChangeState(1001);
        });

        TraversalUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, hero =>
        {
            hero.ChangeState(1001);
        });        

        // The defender's third line plays at the moment of the break, while the wall shakes.
        Talk(SlgDef.TalkStep.DefTalk3, 2f);
        _mPWall.ShakeWall();
        // After 2 s: traps hidden, left heroes moved away, right heroes back to their formation
        // spots, then the wall-fall animation.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            TraversalUnit<EntityTrap>(false, EntityUnit.EmUnitType.Trap, trap =>
            {
                trap.SetRenderEnable(false);
            });

            TraversalUnit<EntityHero>(true, EntityUnit.EmUnitType.Hero, leftHero =>
            {
                leftHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
                leftHero.ChangeState(1001);
            });

            TraversalUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, rightHero =>
            {
                rightHero.GoRoot.transform.position = SlgDef.GetHeroPos(rightHero.Left, rightHero.Index, FormationConf);
                rightHero.ChangeState(1001);
            });

            BattleLua.TimeScaleLine(true);
            _mPCameraAgent.ShakeCamera();

            BattleDef.PlayBasicStringSound("corpsBattleSEConfigCheer", TimeModel.SlgBattle);
            // The camera path starts from its current position and ends at WallRightTroopHeroPos
            // with the current height and depth, taking 1 s.
            PlayWallFall(() =>
            {
                FlowCamera(false, null);
                List<Vector3> path = new List<Vector3>();
                path.Add(_mPCameraAgent.CamPos);
                path.Add(_mPCameraAgent.CameraYZ(SlgDef.WallRightTroopHeroPos));
                _mPCameraAgent.MoveMainCamera(path, 1f, () =>
                {
                    // After the right buff, both armies enter state 1006, and the camera follows
                    // the fastest right group.
                    DoBuf(false, () =>
                    {
                        TraversalUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, leftTroop =>
                        {
                            leftTroop.ChangeState(1006, true);
                        });
                        TraversalUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, rightTroop =>
                        {
                            rightTroop.ChangeState(1006, true);
                        });
                        PlayRunSound(false);

                        FlowCamera(true, () => GetFastTroopCenter(false));

                        // The black fade starts 1 s in; the camera jump, wall hiding and
                        // right-hero removal come 1.05 s in, while the screen is dark.
                        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                        {
                            BattleLua.BlackFresh();
                        }, 1f, "");

                        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
                        {
                            FlowCamera(false, null);
                            _mPCameraAgent.SetPos(GetBreakPos());

                            //隐藏墙
                            _mGoWall.SetActive(false);

                            TraversalUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, rightHero =>
                            {
                                rightHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
                            });
                            BattleLua.EnableSlgMain(true);
                        }, 1.05f, "刷黑幕一半移动镜头");
                    });
                });
            });
        }, 2f, "");
    }

    /// <summary>
    /// Open-field clash after the first contact. The wall phase ends, a 2 s slow motion plays, both
    /// armies enter state 1004 and the heroes leave. After DelayMoveCenter the camera repositions,
    /// the battle freezes for 3 s, and the camera then waits to follow the attacking front.
    /// </summary>
    public void AllCharge()
    {        
        InAtkWall = false;
        InitWinStandPoint();
        // Slow motion at 0.2 on the battle clock; the restore timer uses the Others clock, so it
        // ends after 2 unscaled seconds.
        MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 0.2f);
        BattleLua.TimeScaleLine(true);
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
        {
            BattleLua.TimeScaleLine(false);
            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 1);
        }, 2, "");
        TraversalUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, leftTroop =>
        {
            leftTroop.ChangeState(1004);
        });

        TraversalUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, rightTroop =>
        {
            rightTroop.ChangeState(1004);
        });
        
        TraversalUnit<EntityHero>(true, EntityUnit.EmUnitType.Hero, leftHero =>
        {
            leftHero.ChangeState(1001);
            leftHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
        });

        TraversalUnit<EntityHero>(false, EntityUnit.EmUnitType.Hero, rightHero =>
        {
            rightHero.ChangeState(1001);
            rightHero.GoRoot.transform.position = new Vector3(0, 2000, 0);
        });
        Debugger.Log("---------------0---------------");        

        // These two timers share the same delay on the battle clock, so they fire at the same
        // battle-time moment.
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            Debugger.Log("---------------1---------------");            

            FlowCamera(false, null);
            _mPCameraAgent.SetPos(SlgDef.CameraWaitTroopOffset);
            BattleLua.ShowAllChargeUI();

            MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 0);
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
            {
                Debugger.Log("---------------2---------------");              

                MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, 1);
            }, 3f, "");
        }, DelayMoveCenter, "");

        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            Debugger.Log("---------------3---------------");        

            _mPCameraAgent.WaitFollowX(GetAtkBST, SlgDef.KnightCamOffset);

        }, DelayMoveCenter, "");

        // The FOV eases back to normal right away, independent of the timers.
        _mPCameraAgent.TweenFOV(SlgDef.NormalFov, SlgDef.KnightEndFovT);
    }

    /// <summary>
    /// Builds one stand point per alive left child plus 10 spares around
    /// SlgDef.s_v3StopRightCenter, and resets the draw cursor. It is rebuilt whenever the wall
    /// phase ends.
    /// </summary>
    private void InitWinStandPoint()
    {
        _mIWinStandIndex = 0;
        _mLisWinStandPoint = new List<Vector3>();
        int allChildNum = 0;
        // Counts the positions of alive children across every alive left unit, whatever its type.
        TraversalAliveUnit<EntityUnit>(true, unit =>
        {
            allChildNum += unit.GetAliveChildPos().Count;
        });

        //右侧攻城锤停留的地方敌方右侧
        SlgDef.GetCubPoint(_mLisWinStandPoint, SlgDef.s_v3StopRightCenter, 15f, 15f, allChildNum + 10);
    }

    /*有威尔斯金阶段走位*/
    public Vector3 GetWinStandPoint()
    {
        // Returns the zero vector once every point has been handed out.
        if (_mIWinStandIndex >= _mLisWinStandPoint.Count)
        {
            return Vector3.zero;
        }
        Vector3 temp = Vector3.zero;
        // Partial shuffle: a random unused point is swapped into the cursor slot, the cursor
        // advances, and that slot is returned, so a point is not handed out twice. Example: with 5
        // points, cursor 0 and pick 3, slots 0 and 3 swap and the former point 3 is returned.
        int randIndex = UnityEngine.Random.Range(_mIWinStandIndex, _mLisWinStandPoint.Count - 1);
        temp = _mLisWinStandPoint[randIndex];
        _mLisWinStandPoint[randIndex] = _mLisWinStandPoint[_mIWinStandIndex];
        _mLisWinStandPoint[_mIWinStandIndex] = temp;
        _mIWinStandIndex++;

        return _mLisWinStandPoint[_mIWinStandIndex - 1];
    }

    //检查游戏是否获胜或失败
    public void CheckOver()
    {
        // The battle is over when every alive troop of the winning side has all its alive soldiers
        // in state 1006. The remaining models per army type are then logged for both sides and
        // Over is set.
        bool allStateWin = true;
        TraversalAliveUnit<EntityUnit>(LeftWin, unit =>
        {
            if (!unit.Dead)
            {
                if (unit.UnitType == EntityUnit.EmUnitType.Troop)
                {
                    if (!((EntityTroop)unit).AliveSoldierInState(1006))
                    {
                        allStateWin = false;
                    }
                }
            }
        });
        // A winning side with no alive troops also passes this check, since allStateWin starts
        // true.
        if (allStateWin)
        {
            Dictionary<int, int> armyRemain = new Dictionary<int, int>();
            TraversalUnit<EntityTroop>(true, EntityUnit.EmUnitType.Troop, leftTroop =>
            {
                if (!armyRemain.ContainsKey(leftTroop.ArmyType))
                {
                    armyRemain.Add(leftTroop.ArmyType, 0);
                }
                armyRemain[leftTroop.ArmyType] += leftTroop.GetAliveChild().Count;
            });
            foreach (var pair in armyRemain)
            {
                Debugger.LogFormat("左边  士兵类型:{0}  最终存活{1}", pair.Key, pair.Value);
            }

            armyRemain.Clear();
            TraversalUnit<EntityTroop>(false, EntityUnit.EmUnitType.Troop, rightTroop =>
            {
                if (!armyRemain.ContainsKey(rightTroop.ArmyType))
                {
                    armyRemain.Add(rightTroop.ArmyType, 0);
                }
                armyRemain[rightTroop.ArmyType] += rightTroop.GetAliveChild().Count;
            });
            foreach (var pair in armyRemain)
            {
                Debugger.LogFormat("右边  士兵类型:{0}  最终存活{1}", pair.Key, pair.Value);
            }
            Over = true;
        }
    }

    public void PushOverDo()
    {
        // Left win: winning slow-motion entries, the camera follows the left front, and both
        // sides' rushing speed is raised before moving to the end. Over is not set here.
        if (LeftWin)
        {
            ColdTimeByBasic("coldTimeWin");

            FlowCamera(true, () =>
            {
                return GetAtkBST();
            });

            TroopStateRush.OverUpSpeed(true, SlgDef.WinMaxSpeed);
            TroopStateRush.OverUpSpeed(false, SlgDef.WinMaxSpeed);

            TroopStateRush.MoveToEnd(true);
            TroopStateRush.MoveToEnd(false);
        }
        else
        {
            // Right win: the left's living soldiers run to x = -100 on their own y and z and face
            // the other way, the right's living soldiers enter state 1006, and the battle is
            // marked over.
            FlowCamera(false, null);
            TraversalUnit<EntityTroop>(!LeftWin, EntityUnit.EmUnitType.Troop, leftTroop =>
            {
                List<EntitySoldier> children = leftTroop.GetAliveChild();
                for (int i = 0; i < children.Count; i++)
                {
                    Vector3 offset = new Vector3(-100, children[i].Pos.y, children[i].Pos.z);
                    children[i].ChangeState(1002, false, offset, null);
                    children[i].SetDir(true);
                }
            });


            TraversalUnit<EntityTroop>(LeftWin, EntityUnit.EmUnitType.Troop, rightTroop =>
            {
                List<EntitySoldier> children = rightTroop.GetAliveChild();
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].ChangeState(1006);
                }
            });
            Over = true;
        }
    }

    /// <summary>
    /// Flips the wall object's visibility without touching HaveWall or the wall entity.
    /// </summary>
    public void EnableWall()
    {
        if (_mGoWall != null)
        {
            _mGoWall.SetActive(!_mGoWall.activeSelf);
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Keeps _timeScale current for this battle's clock; OnExit removes the handler.
    /// </summary>
    public void RegTimeChange()
    {
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.AddEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }
    public void UnRegTimeChange()
    {
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameFramework.EventSystem.GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    /// <summary>
    /// Only changes to this battle's own time model refresh the cached scale.
    /// </summary>
    private void TimeScaleChange(TimeModel model)
    {
        if (model == ETimeModel)
        {
            _timeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
        }
    }

    //骂战
    private void Talk(SlgDef.TalkStep step, float duration)
    {
        // Defaults used when no talk hero is found: the bubble shows at the zero position with
        // unit base 1 and empty text, but still carries the player and alliance names.
        bool bleft = true;
        string allName = "";
        string playerName = "";
        string txt = "";
        int unitBase = 1;
        Vector3 worldPos = Vector3.zero;
        // Attack steps speak for the left side with the attacker's names; every other step speaks
        // for the right side with the defender's names.
        if (step == SlgDef.TalkStep.AtkTalk1 || step == SlgDef.TalkStep.AtkTalk2)
        {
            bleft = true;
            allName = _report.atkFightPlayerInfo.allianceName;
            playerName = _report.atkFightPlayerInfo.playerName;
            EntityHero atkTalkRole = GetTalkRole(bleft);
            if (atkTalkRole != null)
            {
                worldPos = atkTalkRole.ActionRoleConf.GetHudSliderWorldPos(atkTalkRole.GoFoot.transform);
                if (Singleton<ConfigManager>.Instance.DicUnitBaseTalk.ContainsKey(atkTalkRole.UnitBaseConf.id))
                {
                    if (step == SlgDef.TalkStep.AtkTalk1)
                    {
                        txt = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[atkTalkRole.UnitBaseConf.id].atkTalk1;
                    }
                    else if (step == SlgDef.TalkStep.AtkTalk2)
                    {
                        // The second attack step reads the atkTalk4 line of the talk config.
                        txt = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[atkTalkRole.UnitBaseConf.id].atkTalk4;
                    }
                }
                unitBase = atkTalkRole.UnitBaseConf.id;
            }
        }
        else
        {
            bleft = false;
            allName = _report.defFightPlayerInfo.allianceName;
            playerName = _report.defFightPlayerInfo.playerName;
            EntityHero defTalkRole = GetTalkRole(bleft);
            if (defTalkRole != null)
            {
                worldPos = defTalkRole.ActionRoleConf.GetHudSliderWorldPos(defTalkRole.GoFoot.transform);
                if (step == SlgDef.TalkStep.DefTalk1)
                {
                    if (Singleton<ConfigManager>.Instance.DicUnitBaseTalk.ContainsKey(defTalkRole.UnitBaseConf.id))
                    {
                        txt = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[defTalkRole.UnitBaseConf.id].defTalk1;
                    }
                }
                else if (step == SlgDef.TalkStep.DefTalk2)
                {
                    if (Singleton<ConfigManager>.Instance.DicUnitBaseTalk.ContainsKey(defTalkRole.UnitBaseConf.id))
                    {
                        txt = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[defTalkRole.UnitBaseConf.id].defTalk2;
                    }
                }
                else if (step == SlgDef.TalkStep.DefTalk3)
                {
                    if (Singleton<ConfigManager>.Instance.DicUnitBaseTalk.ContainsKey(defTalkRole.UnitBaseConf.id))
                    {
                        txt = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[defTalkRole.UnitBaseConf.id].defTalk3;
                    }
                }
                unitBase = defTalkRole.UnitBaseConf.id;
            }
        }
        // The text stays empty when the hero's unit has no talk config.
        BattleLua.ShowBigTalk(bleft, allName, playerName, txt, unitBase, duration, worldPos);
    }
    /// <summary>
    /// Starts a fresh queue of small talk bubbles for one side, ordered by hero index. Calling it
    /// resets the cursor and stop flag.
    /// </summary>
    private void StartQueueTalk(bool bleft)
    {
        _talkHeros = GetUnit<EntityHero>(bleft, EntityUnit.EmUnitType.Hero);
        _talkHeros.Sort(SortHeroByIndex);
        _talkIndex = 0;
        _talkStop = false;
        QueueTalk();
    }
    /// <summary>
    /// Shows one hero's line, then schedules itself 0.5 s later on the battle clock, so three
    /// heroes speak at 0, 0.5 and 1.0 s; it stops once every hero has spoken.
    /// </summary>
    private void QueueTalk()
    {
        if (_talkStop)
        {
            return;
        }
        if (_talkIndex < _talkHeros.Count)
        {
            EntityHero hero = _talkHeros[_talkIndex];
            string talkTexts = "";
            if (Singleton<ConfigManager>.Instance.DicUnitBaseTalk.ContainsKey(hero.UnitBaseConf.id))
            {
                talkTexts = Singleton<ConfigManager>.Instance.DicUnitBaseTalk[hero.UnitBaseConf.id].GetRandomQueueTalk(hero.Left);
            }
            else
            {
                Debugger.Log("没找到对话ID: " + hero.UnitBaseConf.id);
            }
            BattleLua.ShowSmallTalk(hero.Left, hero.UnitBaseConf.id, talkTexts, hero["starlv"].IntVal, hero["awakelv"].IntVal);
            _talkIndex++;

            // Each step schedules the next, so the queue never runs two bubbles in one frame.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
            {
                QueueTalk();
            }, 0.5f, "");
        }
        else
        {
            _talkStop = true;
        }
    }

    /// <summary>
    /// Orders heroes by ascending index attribute.
    /// </summary>
    private int SortHeroByIndex(EntityHero a, EntityHero b)
    {
        if (a["index"].IntVal < b["index"].IntVal)
        {
            return -1;
        }
        else if (a["index"].IntVal == b["index"].IntVal)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Picks the first king found in list order; without one, the hero with the lowest index.
    /// Returns null when the side has no heroes.
    /// </summary>
    private EntityHero GetTalkRole(bool bLeft)
    {
        var heroes = GetUnit<EntityHero>(bLeft, EntityUnit.EmUnitType.Hero);
        EntityHero role = null;
        int index = 999;
        for (int i = 0; i < heroes.Count; i++)
        {
            // A king ends the search at once, even if a lower-index hero comes later.
            bool isKing = heroes[i]["isking"].IntVal == 1;
            if (isKing)
            {
                role = heroes[i];
                break;
            }
            else
            {
                int cur = heroes[i]["index"].IntVal;
                if (index > cur)
                {
                    index = cur;
                    role = heroes[i];
                }
            }
        }
        return role;
    }

    /// <summary>
    /// Sums rendered model counts (soldierNum) for one army type, not real troop strength.
    /// </summary>
    public int GetSoldierModelNum(bool bLeft, int armyType)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;
        for (int i = 0; i < vos.Count; i++)
        {
            if (vos[i].soldierCVo.armyType == armyType)
            {
                num += vos[i].soldierNum;
            }
        }
        return num;
    }
    /// <summary>
    /// Total rendered models on one side.
    /// </summary>
    public int GetSoldierModelNum(bool bLeft)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;
        for (int i = 0; i < vos.Count; i++)
        {
            num += vos[i].soldierNum;
        }
        return num;
    }

    /// <summary>
    /// Reads the first troop of the type, because InitTroopVo2 gives every troop of a type the same
    /// pre-fight total; returns 0 when the side has no troop of that type.
    /// </summary>
    public int GetBeforeSoldierNum(bool bLeft, int armyType)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;
        for (int i = 0; i < vos.Count; i++)
        {
            if (vos[i].soldierCVo.armyType == armyType)
            {
                num = vos[i].soldierBeforeNum;
                break;
            }
        }
        return num;
    }
    /// <summary>
    /// Adds one pre-fight total per distinct army type, so troops sharing a type are not counted
    /// twice.
    /// </summary>
    public int GetBeforeSoldierNum(bool bLeft)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;

        List<int> mTypes = new List<int>();
        for (int i = 0; i < vos.Count; i++)
        {
            if (!mTypes.Contains(vos[i].soldierCVo.armyType))
            {
                mTypes.Add(vos[i].soldierCVo.armyType);
                num += vos[i].soldierBeforeNum;
            }
        }
        return num;
    }

    /// <summary>
    /// Post-fight total for one army type, read from its first troop like GetBeforeSoldierNum.
    /// </summary>
    public int GetAfterSoldierNum(bool bLeft, int armyType)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;

        for (int i = 0; i < vos.Count; i++)
        {
            if (vos[i].soldierCVo.armyType == armyType)
            {
                num = vos[i].soldierAfterNum;
                break;
            }
        }
        return num;
    }
    /// <summary>
    /// Post-fight total summed once per distinct army type.
    /// </summary>
    public int GetAfterSoldierNum(bool bLeft)
    {
        int num = 0;
        List<SlgTroopVo> vos = bLeft ? _mLeftTroop : _mRightTroop;

        List<int> mTypes = new List<int>();
        for (int i = 0; i < vos.Count; i++)
        {
            if (!mTypes.Contains(vos[i].soldierCVo.armyType))
            {
                mTypes.Add(vos[i].soldierCVo.armyType);
                num += vos[i].soldierAfterNum;
            }
        }
        return num;
    }


    /// <summary>
    /// Chooses the death multiplier by the side's pre-fight strength: above numSoldier2 uses
    /// deadSoldierTimes3, above numSoldier1 uses deadSoldierTimes2, otherwise deadSoldierTimes1.
    /// With 6000 troops and numSoldier2 at 5000, the third multiplier applies.
    /// </summary>
    private float GetDeadBeiShu(bool bLeft)
    {
        int num = bLeft ? GetBeforeSoldierNum(true) : GetBeforeSoldierNum(false);
        int bigLv2 = int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("numSoldier2"));
        int bigLv1 = int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("numSoldier1"));
        float beshu3 = float.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("deadSoldierTimes3"));
        float beshu2 = float.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("deadSoldierTimes2"));
        float beshu1 = float.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("deadSoldierTimes1"));
        if (num > bigLv2)
        {
            return beshu3;
        }
        else if (num > bigLv1)
        {
            return beshu2;
        }
        return beshu1;
    }
    /*(战前总量-战后剩余)/战前总量*模型个数*倍数*/
    public int GetDeadNum(bool bLeft, int armyType)
    {
        // Planned model deaths for one type: the real loss ratio times the model count times the
        // multiplier, rounded up. Example: 1000 before and 600 after give a ratio of 0.4; with 40
        // models and multiplier 1, the result is ceil(16) = 16.
        int before = GetBeforeSoldierNum(bLeft, armyType);
        int after = GetAfterSoldierNum(bLeft, armyType);
        int deadNum = (before - after);

        // Also adds the real loss to the side total that FreshUI scales, so it must only run after
        // InitDeadNum has reset that total.
        if (bLeft)
        {
            _leftDeadTotalNum += deadNum;
        }
        else
        {
            _rightDeadTotalNum += deadNum;
        }

        float dieRateReal = deadNum * 1f / before;
        int allModelNum = GetSoldierModelNum(bLeft, armyType);
        float scale = GetDeadBeiShu(bLeft);
        int realNum = Mathf.CeilToInt(dieRateReal * allModelNum * scale);
        Debugger.LogFormat("<color=#72FF00FF> =  方阵:{0} 士兵种类:{1} 战前:{2} 战后:{3} 死亡率:{4} 模型个数:{5} 倍数:{6} 结果:{7} 最终存活:{8} </color>",
                bLeft, armyType, before, after, dieRateReal, allModelNum, scale, realNum, allModelNum - realNum);
        return realNum;
    }

    /// <summary>
    /// Resets all counters, then plans each army type once per side, splitting its deaths into a
    /// wall-phase share and a remainder. Both side counters are then refreshed.
    /// </summary>
    private void InitDeadNum()
    {
        _leftDeadNum = 0;
        _rightDeadNum = 0;
        _leftTDeadNum = 0;
        _rightTDeadNum = 0;
        _leftDeadTotalNum = 0;
        _rightDeadTotalNum = 0;
        _leftFrontDeadNum.Clear();
        _leftRemainDeadNum.Clear();
        _rightFrontDeadNum.Clear();
        _rightRemainDeadNum.Clear();
        // In a siege, the attackRatio1 share of each type's deaths happens at the wall; in the
        // open field the ratio is 1, so all deaths start in Front and move to Remain when
        // AllCharge ends the wall phase.
        float frontRate = HaveWall ? float.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("attackRatio1")) : 1;
        // A type seen on several troops is planned only once, guarded by the Front key check.
        for (int i = 0; i < _mLeftTroop.Count; i++)
        {
            int armyType = _mLeftTroop[i].soldierCVo.armyType;
            if (!_leftFrontDeadNum.ContainsKey(armyType))
            {
                int numReal = GetDeadNum(true, armyType);
                _leftTDeadNum += numReal;
                // The front share is truncated: 16 planned deaths with ratio 0.3 give (int)4.8 = 4
                // at the wall and 12 left for later.
                int num = (int)(frontRate * numReal);
                _leftFrontDeadNum.Add(armyType, num);
                _leftRemainDeadNum.Add(armyType, numReal - num);
            }
        }

        for (int i = 0; i < _mRightTroop.Count; i++)
        {
            int armyType = _mRightTroop[i].soldierCVo.armyType;
            if (!_rightFrontDeadNum.ContainsKey(armyType))
            {
                int numReal = GetDeadNum(false, armyType);
                _rightTDeadNum += numReal;
                int num = (int)(frontRate * numReal);
                _rightFrontDeadNum.Add(armyType, num);
                _rightRemainDeadNum.Add(armyType, numReal - num);
            }
        }

        FreshUI(true);
        FreshUI(false);
    }

    /// <summary>
    /// Asks whether a model of this type may still die in the current phase; true only while that
    /// phase's quota for the type is above zero.
    /// </summary>
    public bool TryDead(bool bLeft, int armyType)
    {
        bool result = false;
        if (bLeft)
        {
            result = RemainEnough(InAtkWall ? _leftFrontDeadNum : _leftRemainDeadNum, armyType);
        }
        else
        {
            result = RemainEnough(InAtkWall ? _rightFrontDeadNum : _rightRemainDeadNum, armyType);
        }

        return result;
    }

    /// <summary>
    /// Spends one death from the current phase's quota and refreshes the side counter. The return
    /// value is the quota before the decrement, and 0 means no death was taken. Example: Front[2] =
    /// 4 returns 4 and leaves 3.
    /// </summary>
    public int DoDead(bool bLeft, int armyType)
    {
        int hash = 0;
        if (bLeft)
        {
            if (InAtkWall)
            {
                if (_leftFrontDeadNum.ContainsKey(armyType))
                {
                    if (_leftFrontDeadNum[armyType] > 0)
                    {
                        hash = _leftFrontDeadNum[armyType];
                        _leftFrontDeadNum[armyType]--;
                        _leftDeadNum++;
                        FreshUI(bLeft);
                    }
                    else
                    {
                        Debugger.Log("不可能1 " + armyType);
                    }
                }
            }
            else
            {
                if (_leftRemainDeadNum.ContainsKey(armyType))
                {
                    if (_leftRemainDeadNum[armyType] > 0)
                    {
                        hash = _leftRemainDeadNum[armyType];
                        _leftRemainDeadNum[armyType]--;
                        _leftDeadNum++;
                        FreshUI(bLeft);
                        // Once every remain quota on the side reaches zero, the counter is snapped
                        // to the report's exact post-fight total, replacing the scaled estimate.
                        bool finish = true;
                        foreach (var pair in _leftRemainDeadNum)
                        {
                            if (pair.Value > 0)
                            {
                                finish = false;
                                break;
                            }
                        }
                        if (finish)
                        {
                            FreshFinishUI(bLeft);
                        }
                    }
                    else
                    {
                        Debugger.Log("不可能2");
                    }
                }
            }
        }
        else
        {
            if (InAtkWall)
            {
                if (_rightFrontDeadNum.ContainsKey(armyType))
                {
                    if (_rightFrontDeadNum[armyType] > 0)
                    {
                        hash = _rightFrontDeadNum[armyType];
                        _rightFrontDeadNum[armyType]--;
                        _rightDeadNum++;
                        FreshUI(bLeft);
                    }
                    else
                    {
                        Debugger.Log("不可能3");
                    }
                }
            }
            else
            {
                if (_rightRemainDeadNum.ContainsKey(armyType))
                {
                    if (_rightRemainDeadNum[armyType] > 0)
                    {
                        hash = _rightRemainDeadNum[armyType];
                        _rightRemainDeadNum[armyType]--;
                        _rightDeadNum++;
                        FreshUI(bLeft);
                        bool finish = true;
                        foreach (var pair in _rightRemainDeadNum)
                        {
                            if (pair.Value > 0)
                            {
                                finish = false;
                                break;
                            }
                        }
                        if (finish)
                        {
                            FreshFinishUI(bLeft);
                        }
                    }
                    else
                    {
                        Debugger.Log("不可能4");
                    }
                }
            }
        }
        return hash;
    }

    /// <summary>
    /// Shows the real pre-fight strength minus a loss scaled by how many planned model deaths have
    /// played. Example: 1000 before, a real loss of 400, and 4 of 16 planned deaths give ceil(0.25
    /// * 400) = 100, so 900 is shown.
    /// </summary>
    private void FreshUI(bool bLeft)
    {
        float percentReal = 0;
        int numReal = 0;
        int before = GetBeforeSoldierNum(bLeft);
        if (bLeft)
        {
            // A side with no planned deaths shows no loss.
            percentReal = _leftTDeadNum > 0 ? (_leftDeadNum * 1f / _leftTDeadNum) : 0;
            numReal = Mathf.CeilToInt(percentReal * _leftDeadTotalNum);
            numReal = numReal > _leftDeadTotalNum ? _leftDeadTotalNum : numReal;
        }
        else
        {
            percentReal = _rightTDeadNum > 0 ? (_rightDeadNum * 1f / _rightTDeadNum) : 0;
            numReal = Mathf.CeilToInt(percentReal * _rightDeadTotalNum);
            numReal = numReal > _rightDeadTotalNum ? _rightDeadTotalNum : numReal;
        }
        BattleLua.FreshSGLPercent(bLeft, ShiQiPer(bLeft));
        // The shown value is clamped between 0 and the pre-fight strength.
        int show = Mathf.Clamp(before - numReal, 0, before);
        BattleLua.FreshSLGNum(bLeft, show);
    }

    /// <summary>
    /// Morale bar value from 1 down to 0. The winning side measures deaths against its whole model
    /// count, so its bar never empties; the losing side measures against its planned deaths, so the
    /// bar reaches 0 when they have all played. Example: 8 of 16 planned deaths leaves 0.5.
    /// </summary>
    private float ShiQiPer(bool bLeft)
    {
        float percent = 0;
        if (bLeft)
        {
            // The bLeft == LeftWin test picks the winner's or the loser's denominator.
            percent = (float)_leftDeadNum / (float)(bLeft == LeftWin ? GetSoldierModelNum(bLeft) : _leftTDeadNum);
        }
        else
        {
            percent = (float)_rightDeadNum / (float)(bLeft == LeftWin ? GetSoldierModelNum(bLeft) : _rightTDeadNum);
        }
        // With no deaths planned (0 / 0) the bar stays full.
        if (float.IsNaN(percent))
        {
            percent = 0;
        }
        return 1 - percent;
    }

    /// <summary>
    /// End-of-quota refresh: the morale bar as usual, and the count taken straight from the
    /// report's post-fight total.
    /// </summary>
    private void FreshFinishUI(bool bLeft)
    {
        BattleLua.FreshSGLPercent(bLeft, ShiQiPer(bLeft));
        BattleLua.FreshSLGNum(bLeft, GetAfterSoldierNum(bLeft));
    }

    /// <summary>
    /// True only when the type has a quota entry above zero; a missing type counts as exhausted.
    /// </summary>
    private bool RemainEnough(Dictionary<int, int> dic, int armyType)
    {
        if (dic.ContainsKey(armyType))
        {
            if (dic[armyType] > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Reads a config key holding several slow-motion entries separated by '|' and schedules each
    /// one; an empty or missing value does nothing.
    /// </summary>
    private void ColdTimeByBasic(string basicKey)
    {
        string basicValue = Singleton<ConfigManager>.Instance.BasicLoader.GetValue(basicKey);
        if (string.IsNullOrEmpty(basicValue))
        {
            return;
        }
        string[] strs = basicValue.Split('|');

        for (int i = 0; i < strs.Length; i++)
        {
            ColdTimeByString(strs[i]);
        }
    }
    //10000;0.05;3000
    private void ColdTimeByString(string strFormat)
    {
        // Each entry is delay;scale;duration, with the delay and duration in milliseconds:
        // 10000;0.05;3000 means after 10 s, run the battle clock at 0.05 for 3 s. Entries with
        // fewer than three fields are skipped.
        string[] strs = strFormat.Split(';');
        if (strs.Length >= 3)
        {
            float delay = float.Parse(strs[0]) / 1000f;
            float scale = float.Parse(strs[1]);
            float duration = float.Parse(strs[2]) / 1000f;

            // The delay runs on the Others clock, so earlier slow motion on the battle clock does
            // not stretch it.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others, () =>
            {
                //只有SLG的时间倍数修改
                MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.SlgBattle, scale, duration);
            }, delay, "");
        }
    }

    /// <summary>
    /// Unspent post-wall quota for one type; 0 when the type has no entry.
    /// </summary>
    public int RemainDeadNum(bool bLeft, int armyType)
    {
        int result = 0;
        if (bLeft)
        {
            if (_leftRemainDeadNum.ContainsKey(armyType))
            {
                result = _leftRemainDeadNum[armyType];
            }
        }
        else
        {
            if (_rightRemainDeadNum.ContainsKey(armyType))
            {
                result = _rightRemainDeadNum[armyType];
            }
        }
        return result;
    }


    //切换画面直接开打
    public void GaiYaStar()
    {
        // Skips the intro: creates the main UI, centres the camera on the fastest left group,
        // shows the Fight text after 1 s and launches the troops at 2.1 s.
        BattleLua.CreateSlgMain();
        BattleLua.InitSLG(_report);

        Vector3 center = GetFastTroopCenter(true);
        _mPCameraAgent.SetPos(center.x);
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            BattleLua.PlayFightTxt();
        }, 1f, "");
        MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () =>
        {
            TroopStartAction();
        }, 2.1f, "Fight文字动画");
    }

    /// <summary>
    /// These public static tuning values are shared by every instance and can be changed at
    /// runtime. In this class, DelayMoveCenter times both AllCharge timers, CameraSpeed sets the
    /// camera follow speed, and DefKnightDelay schedules DefKnightFight.
    /// </summary>
    public static float RepelDis = 3;
    public static float RepelT = 0.6f;

    /// <summary>
    /// 方阵突破方阵的时候移动速度加成
    /// </summary>
    public static float BreakMoveWeight = 6f;
    /// <summary>
    /// 方阵突破方阵第一个士兵移动速度权重值
    /// </summary>
    public static float BreakFirstMoveWeight = 0.08f;

    /// <summary>
    /// 变幻开场到骑兵冲锋的延迟
    /// </summary>
    public static float DefKnightDelay = 6.5f;

    /// <summary>
    /// 方阵相遇到镜头开始发生变化
    /// </summary>
    public static float DelayMoveCenter = 4f;

    /// <summary>
    /// 没有投石车时镜头跟随移动速度
    /// </summary>
    public static float CameraSpeed = 6f;

    /// <summary>
    /// 攻城状态下受击士兵死亡百分比
    /// </summary>
    public static int AtkWallDmgRate = 20;

    /// <summary>
    /// 士兵坐标的最大高度
    /// </summary>
    public static float MaxY = 10f;

    public static bool ShootSearchByDis = true;
}
