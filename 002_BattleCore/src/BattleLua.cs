/*
 * Bridges the C# battle code to the Lua UI layer for two modes, corps (Slg) battles and hero
 * battles. Most methods build an underscore-joined string whose first field is a numeric command
 * code and send it through LuaEventMgr on SlgUIEvent or HeroUIEvent. Others call Lua functions by
 * name through LuaMgr: OnShowUI, OnRemoveUI and PlayTransitionCallBack. Larger payloads (loading
 * screen, hero setup, results) are serialized with JsonUtility from the nested Serializable
 * classes, so their public field names become the JSON keys the Lua side receives. The Slg result
 * and loading screens derive per-side totals from an SlgFightReport, where leftOrRight 0 is the
 * left, attacking side. The class keeps no state of its own and reads the LuaMgr, LuaEventMgr,
 * SlgLogic and HeroLogic singletons.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;
using System;
using game.main;

public class BattleLua
{

    //调用ui关闭
    public static void CloseUI(string uiName)
    {
        // The UI name is passed unchanged as the argument of the Lua function OnRemoveUI.
        LuaMgr.Instance.VoidCallFunc("OnRemoveUI", uiName);
    }

    //=================================== Slg ===================================
    public static void CreateSlgMain()
    {
        LuaMgr.Instance.VoidCallFunc("OnShowUI", "SlgMain");
    }

    /// <summary>
    /// Fills a Lua table with names, losses, result and hero id. It then closes SlgMain and
    /// SlgHeroBuf before opening SlgResult with that table, and plays a result sound before the UI
    /// calls and a count sound after them.
    /// </summary>
    public static void CreateSlgResult(SlgFightReport slgInfo, int viewSide)
    {
        LuaTable table = LuaMgr.Instance.CreateLuaTable();
        table.Set("leftName", slgInfo.atkFightPlayerInfo.playerName);
        table.Set("leftAlicName", slgInfo.atkFightPlayerInfo.allianceName);
        table.Set("rightName", slgInfo.defFightPlayerInfo.playerName);
        table.Set("rightAlicName", slgInfo.defFightPlayerInfo.allianceName);
        // Both head ids are fixed constants and are not read from the report.
        table.Set("leftPlayerHeadId", 2);
        table.Set("rightPlayerHeadId", 1);


        int leftLossNum = 0;
        int rightLossNum = 0;

        // Loss per side is the sum of (before minus after) over that side's soldier entries. For
        // example, left entries 500→300 and 200→200 give leftLossNum 200. Any leftOrRight other
        // than 0 counts toward the right.
        for (int i = 0; i < slgInfo.soliderForceInfo.Count; i++)//bingliBeforeFight bingliAfterFight
        {
            if (slgInfo.soliderForceInfo[i].leftOrRight == 0)
            {
                leftLossNum += slgInfo.soliderForceInfo[i].bingliBeforeFight - slgInfo.soliderForceInfo[i].bingliAfterFight;
            }
            else
            {
                rightLossNum += slgInfo.soliderForceInfo[i].bingliBeforeFight - slgInfo.soliderForceInfo[i].bingliAfterFight;
            }
        }

        table.Set("rightLossNum", rightLossNum);
        table.Set("leftLossNum", leftLossNum);

        // Only viewSide 1 puts the viewer on the right; every other value is treated as the left.
        bool bRightSideViewer = viewSide == 1;

        table.Set("isCage", IsCage(slgInfo));

        // Converts fightResult into the viewer's outcome. fightResult 1 gives 1 for a left viewer
        // and 2 for a right viewer, and fightResult 2 gives the reverse. Any other fightResult
        // leaves the default 1. Example: fightResult 1 with viewSide 1 gives result 2.
        int result = 1;
        if (slgInfo.fightResult == 1)
        {
            result = bRightSideViewer == true ? 2 : 1;
        }
        else if (slgInfo.fightResult == 2)
        {
            result = bRightSideViewer == true ? 1 : 2;
        }
        table.Set("result", result);

        // Result 1 picks the win sound; any other value picks the lose sound.
        string str = (result == 1) ? "corpsBattleSEConfigWin" : "corpsBattleSEConfigLose";
        BattleDef.PlayBasicStringSound(str, TimeModel.SlgBattle);

        table.Set("lordProtoId", ResultHeroProtoId(slgInfo, viewSide));


        LuaMgr.Instance.VoidCallFunc("OnRemoveUI", "SlgMain");
        LuaMgr.Instance.VoidCallFunc("OnRemoveUI", "SlgHeroBuf");
        LuaMgr.Instance.VoidCallFunc("OnShowUI", "SlgResult", table);
     
        BattleDef.PlayBasicStringSound("corpsBattleSEConfigCount", TimeModel.SlgBattle);

    }

    /// <summary>
    /// Picks the hero shown on the result screen from the side opposite the viewSide mapping:
    /// viewSide 1 looks at side 0, anything else looks at side 1. It tries that side's king hero
    /// first, then the first hero of that side in report order. Failing both, it uses the
    /// attacker's lord for side 0 or the defender's lord for side 1.
    /// </summary>
    static int ResultHeroProtoId(SlgFightReport slgInfo, int viewSide)
    {
        int targetSide = (viewSide == 1 ? 0 : 1);

        int kingProto = BattleKingProtoId(slgInfo, targetSide);
        if (kingProto != 0)
            return kingProto;

        // All heroes of the side are collected, but only the first is used.
        var vanList = new List<ReportHeroForce>();
        for (int i = 0; i < slgInfo.heroForceInfo.Count; i++)
        {
            if (targetSide == slgInfo.heroForceInfo[i].leftOrRight)
            {
                vanList.Add(slgInfo.heroForceInfo[i]);
            }
        }

        if (vanList.Count > 0)
            return vanList[0].protoId;

        return targetSide == 0 ? slgInfo.atkFightPlayerInfo.lordProtoId : slgInfo.defFightPlayerInfo.lordProtoId;
    }

    /// <summary>
    /// Returns the protoId of the first hero on the given side whose king flag is true. It returns
    /// 0 when there is none, so a king whose protoId is 0 looks the same as having no king.
    /// </summary>
    static int BattleKingProtoId(SlgFightReport slgInfo, int side)
    {
        for (int i = 0; i < slgInfo.heroForceInfo.Count; i++)
        {
            if (side == slgInfo.heroForceInfo[i].leftOrRight)
            {
                if (slgInfo.heroForceInfo[i].king == true)
                {
                    return slgInfo.heroForceInfo[i].protoId;
                }
            }
        }
        return 0;
    }

    //是否笼子
    static bool IsCage(SlgFightReport slgInfo)
    {
        // fightResult 1 selects side 0; any other value selects side 1. The result is true only
        // when that side has a king and its soldiers' bingliAfterFight values sum to 0 or less.
        // Example: a king with two entries both at 0 after the fight gives true; one entry left at
        // 30 gives false.
        var fightResult = slgInfo.fightResult;
        int lossSide = fightResult == 1 ? 0 : 1;

        if (BattleKingProtoId(slgInfo, lossSide) != 0)
        {
            int sum = 0;
            for (int i = 0; i < slgInfo.soliderForceInfo.Count; ++i)
            {
                if (slgInfo.soliderForceInfo[i].leftOrRight == lossSide)
                {
                    sum += slgInfo.soliderForceInfo[i].bingliAfterFight;
                }
            }
            if (sum > 0)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds an SlgLoadInfo from the report and serializes it to JSON. The same string goes to
    /// OnShowUI for SlgLoading and is also dispatched on SlgUIEvent.
    /// </summary>
    public static void CreateSlgLoading(SlgFightReport slgInfo)
    {
        SlgLoadInfo loadInfo = new SlgLoadInfo();

        loadInfo.Atk = new SlgLoadPlayer();
        loadInfo.Def = new SlgLoadPlayer();


        loadInfo.Atk.PlayerId = slgInfo.atkFightPlayerInfo.playerId;
        loadInfo.Atk.Name = slgInfo.atkFightPlayerInfo.playerName;
        loadInfo.Atk.NickName = "";
        loadInfo.Atk.AllianceName = slgInfo.atkFightPlayerInfo.allianceName;
        // Both sides get head id 1, an empty NickName and an empty hero list that the loop below
        // fills.
        loadInfo.Atk.PlayerHeradId = 1;
        loadInfo.Atk.Heros = new List<SlgLoadHero>();


        loadInfo.Def.PlayerId = slgInfo.defFightPlayerInfo.playerId;
        loadInfo.Def.Name = slgInfo.defFightPlayerInfo.playerName;
        loadInfo.Def.NickName = "";
        loadInfo.Def.AllianceName = slgInfo.defFightPlayerInfo.allianceName;
        loadInfo.Def.PlayerHeradId = 1;
        loadInfo.Def.Heros = new List<SlgLoadHero>();

        loadInfo.Atk.SoldierNum = 0;
        loadInfo.Def.SoldierNum = 0;
        // SoldierNum is the sum of bingliBeforeFight per side. Entries with leftOrRight 0 go to
        // Atk and all others to Def.
        for (int i = 0; i < slgInfo.soliderForceInfo.Count; i++)//bingliBeforeFight bingliAfterFight
        {
            if (slgInfo.soliderForceInfo[i].leftOrRight == 0)
            {
                loadInfo.Atk.SoldierNum += slgInfo.soliderForceInfo[i].bingliBeforeFight;
            }
            else
            {
                loadInfo.Def.SoldierNum += slgInfo.soliderForceInfo[i].bingliBeforeFight;
            }
        }

        for (int i = 0; i < slgInfo.heroForceInfo.Count; i++)
        {
            // Heroes with leftOrRight 0 go to Atk and any other value to Def, in report order.
            // Star, Lv and Awake are fixed at 1.
            List<SlgLoadHero> luaHero = slgInfo.heroForceInfo[i].leftOrRight == 0 ? loadInfo.Atk.Heros : loadInfo.Def.Heros;

            luaHero.Add(new SlgLoadHero
            {
                Pid = slgInfo.heroForceInfo[i].protoId,
                Star = 1,
                Lv = 1,
                Awake = 1
            });
        }
     

        // JsonUtility writes the public fields of the Serializable classes, so renaming a field
        // changes the key the Lua side sees.
        string jsonStr = JsonUtility.ToJson(loadInfo);
        LuaMgr.Instance.VoidCallFunc("OnShowUI", "SlgLoading", jsonStr);

        // This SlgUIEvent message is raw JSON with no numeric command prefix, unlike the string
        // commands below.
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, jsonStr);
    }

    /// <summary>
    /// Returns an SlgLoadInfo filled entirely with fixed values, five heroes per side.
    /// </summary>
    private static SlgLoadInfo DefVo()
    {
        var loadInfo = new SlgLoadInfo
        {
            Atk = new SlgLoadPlayer
            {
                SoldierNum = 100,
                Name = "攻击方1",
                AllianceName = "联盟A",
                PlayerHeradId = 1,
                PlayerId = 1,
                Heros = new List<SlgLoadHero>
                {
                    new SlgLoadHero{Pid = 1001, Star = 1, Lv = 1, Awake = 1},
                    new SlgLoadHero{Pid = 1002, Star = 2, Lv = 2, Awake = 2},
                    new SlgLoadHero{Pid = 1003, Star = 3, Lv = 3, Awake = 3},
                    new SlgLoadHero{Pid = 1004, Star = 4, Lv = 4, Awake = 4},
                    new SlgLoadHero{Pid = 1005, Star = 5, Lv = 5, Awake = 5}
                }
            },
           Def = new SlgLoadPlayer
            {
                SoldierNum = 100,
                Name = "防御方假数据",
                AllianceName = "",
                PlayerHeradId = 2,
                PlayerId = 1,
                Heros = new List<SlgLoadHero>
                {
                    new SlgLoadHero{Pid = 1001, Star = 1, Lv = 1, Awake = 1},
                    new SlgLoadHero{Pid = 1002, Star = 2, Lv = 2, Awake = 2},
                    new SlgLoadHero{Pid = 1003, Star = 3, Lv = 3, Awake = 3},
                    new SlgLoadHero{Pid = 1004, Star = 4, Lv = 4, Awake = 4},
                    new SlgLoadHero{Pid = 1005, Star = 5, Lv = 5, Awake = 5}
                }
            }
        };
        return loadInfo;
    }

    /// <summary>
    /// Root of the loading-screen JSON, holding the attacker under Atk and the defender under Def.
    /// </summary>
    [Serializable]
    public class SlgLoadInfo
    {

        public SlgLoadPlayer Atk;
        public SlgLoadPlayer Def;
    }

    [Serializable]
    public class SlgLoadPlayer
    {
        /// <summary>
        /// The string fields default to empty rather than null.
        /// </summary>
        public int SoldierNum = 0;
        public int PlayerHeradId;
        public long PlayerId;

        public string NickName = "";
        public string Name = "";
        public string AllianceName = "";
        public List<SlgLoadHero> Heros;
    }
    [Serializable]
    public class SlgLoadHero
    {
        public int Pid;
        public int Star;
        public int Lv;
        public int Awake;
    }


    //控制主界面的显示与隐藏
    public static void EnableSlgMain(bool enabled)
    {
        // Command 0 toggles the main Slg view; EnableSlgMain(true) sends "0_1".
        string str = string.Format("0_{0}", enabled ? 1 : 0);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //说话 - 无头像版本
    public static void ShowBigTalk(bool bLeft, string alicName, string name, string cont, int playerHeadId, float duration, Vector3 pos)
    {
        // Command 1 carries nine fields in this order. For example, left side, head 5, duration
        // 1.5 and pos (1,2,3) give "1_1_<alic>_<name>_<cont>_5_1.5_1_2_3". Floats are formatted by
        // string.Format using the current culture.
        string str = string.Format("1_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}", bLeft ? 1 : 0, alicName, name, cont,
            playerHeadId, duration, pos.x, pos.y, pos.z);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //说话
    public static void ShowSmallTalk(bool bLeft, int heroPid, string cont, int star, int awake)
    {
        // Command 2 carries the side flag, hero id, text, star and awake in that order.
        string str = string.Format("2_{0}_{1}_{2}_{3}_{4}", bLeft ? 1 : 0, heroPid, cont, star, awake);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //初始化左右 从配置表拿到的人名  联盟名  配置表
    public static void InitSLG(SlgFightReport reportInfo)
    {
        // Sums bingliBeforeFight per side as each side's maximum. Unlike the loss loop in
        // CreateSlgResult, entries whose leftOrRight is neither 0 nor 1 are skipped here.
        int leftMaxNum = 0;
        int rightMaxNum = 0;

        for (int i = 0; i < reportInfo.soliderForceInfo.Count; i++)
        {
            if (reportInfo.soliderForceInfo[i].leftOrRight == 0)
            {
                leftMaxNum = leftMaxNum + reportInfo.soliderForceInfo[i].bingliBeforeFight;
            }
            if (reportInfo.soliderForceInfo[i].leftOrRight == 1)
            {
                rightMaxNum = rightMaxNum + reportInfo.soliderForceInfo[i].bingliBeforeFight;
            }
        }

        // The attacker initializes the left bar and the defender the right, both with an empty
        // nickname.
        InitSLG(true, reportInfo.atkFightPlayerInfo.allianceName, reportInfo.atkFightPlayerInfo.playerName, leftMaxNum, "");
        InitSLG(false, reportInfo.defFightPlayerInfo.allianceName, reportInfo.defFightPlayerInfo.playerName, rightMaxNum, "");
    }

    public static void InitSLG(bool bLeft, string alicName, string name, int maxNum, string nickName)
    {
        // Command 3. For example, InitSLG(true, "A", "B", 700, "") sends "3_1_A_B_700_" with a
        // trailing empty field.
        string str = string.Format("3_{0}_{1}_{2}_{3}_{4}", bLeft ? 1 : 0, alicName, name, maxNum, nickName);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //刷新战斗数值
    public static void FreshSLGNum(bool bLeft, int num)
    {
        // Command 4 sends a raw number for one side.
        string str = string.Format("4_{0}_{1}", bLeft ? 1 : 0, num);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //刷新战斗数值百分比
    public static void FreshSGLPercent(bool bLeft, float percent)
    {
        // Command 5 sends a float for one side, formatted with the current culture.
        string str = string.Format("5_{0}_{1}", bLeft ? 1 : 0, percent);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //开关时间线
    public static void TimeScaleLine(bool enabled)
    {
        // Command 6 carries only a 1/0 flag.
        string str = string.Format("6_{0}", enabled ? 1 : 0);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }
    //开始剧情连环画,隐藏战斗界面
    public static void ShowAllChargeUI()
    {
        // The drawing sound plays before command 7 is dispatched.
        BattleDef.PlayBasicStringSound("corpsBattleSEConfigDrawing", TimeModel.Others);
        string str = string.Format("7");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //设置黑遮罩
    public static void BlackFresh()
    {
        // Command 8 has no arguments.
        string str = string.Format("8");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //开始剧情动画
    public static void PlayHead(bool isLeft)
    {
        // Order matters here: the main view is hidden with "0_0", SlgLogic creates the buff UI,
        // and only then is command 9 with the side flag sent.
        EnableSlgMain(false);
        MonoBehaviourSingleton<SlgLogic>.Instance.CreateBufUI();
        string str = string.Format("9_{0}", isLeft ? 1 : 0);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //显示战斗文字层
    public static void PlayFightTxt()
    {
        // Same sequence as PlayHead, ending with command 10 and no side flag.
        EnableSlgMain(false);
        MonoBehaviourSingleton<SlgLogic>.Instance.CreateBufUI();
        string str = string.Format("10");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //隐藏过渡动画
    public static void HideBufAll()
    {
        // Command 11 has no arguments.
        string str = string.Format("11");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    ///创建buf过渡界面
    //unitIds是本反的unitID 
    public static void CreateBufUI(List<string> unitIds)
    {
        // Appends each unit id after an underscore. ["a","b"] gives "12_a_b", and an empty list
        // sends just "12".
        string str = "12";
        for (int i = 0; i < unitIds.Count; i++)
        {
            str += "_" + unitIds[i];
        }
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.SlgUIEvent, str);
    }

    //有冒血的都调用这里
    public static void SlgHudTxt(int val, Vector3 pos)
    {
    }

    ///=====================黑土地 王国战==============================================
    //创建战斗界面
    public static void CreateHeroUI()
    {
        // Opens the hero battle UI by name through OnShowUI.
        LuaMgr.Instance.VoidCallFunc("OnShowUI", "SlgHeroFight");
    }

    //创建初始化界面职业,血量等
    //能力得要字典,字典里边有UnitBaseConst表的所有
    public static void InitHeroUI(Dictionary<long, EntityActor> entityActors, BattleVo vo)
    {
        // Copies each actor's attributes, read by string key, into a HeroUI. The 64-bit values are
        // cast to int, so values outside the int range wrap. Actors are taken in dictionary
        // enumeration order and then sorted below.
        int battleType = vo.battleType;
        float playSpeed = vo.playSpeed;

        HeroUIInfo data = new HeroUIInfo();
        data.battleType = battleType;
        data.playSpeed = playSpeed;
        data.heros = new List<HeroUI>();

        foreach (var kvp in entityActors)
        {
            EntityActor entity = kvp.Value;
            var info = new HeroUI();
            info.heroId = entity["0"].Int64Val;
            info.atk = (int)entity["24"].Int64Val;
            info.maxHp = (int)entity["10"].Int64Val;
            info.hp = (int)entity["50"].Int64Val;
            info.maxMp = (int)entity["25"].Int64Val;
            info.mp = (int)entity["51"].Int64Val;
            info.star = (int)entity["35"].Int64Val;
            info.lv = (int)entity["26"].Int64Val;
            // The unitBaseConfig entry must hold a UnitBaseSt; otherwise the as-cast yields null
            // and reading id throws.
            info.unitBaseId = (entity["unitBaseConfig"].ObjectVal as UnitBaseSt).id;

            // Only in battleType 3, and only when atk equals 1 and vo.monsterId is non-zero, is
            // monsterId set; in every other case it stays 0.
            if (vo.battleType == 3)
            {
                if (info.atk == 1 && vo.monsterId != 0)
                    info.monsterId = vo.monsterId;
            }

            data.heros.Add(info);
        }

        // Sorts by unitBaseId in descending order, so ids 5, 9, 7 become 9, 7, 5. List.Sort is not
        // stable, so heroes with equal ids may appear in any order.
        data.heros.Sort((HeroUI a, HeroUI b) =>
        {
            if (a.unitBaseId < b.unitBaseId)
            {
                return 1;
            }
            else if (a.unitBaseId == b.unitBaseId)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        string jsonStr = JsonUtility.ToJson(data);
        // Command 1 on HeroUIEvent is the JSON prefixed with "1_".
        jsonStr = "1_" + jsonStr;

        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, jsonStr);
    }

    //有hp有mp的都调用他
    public static void HeroHudTxt(long heroId, string type, long value)
    {
        // Command 2 carries the hero id, a free-form type string and the value.
        string str = string.Format("2_{0}_{1}_{2}", heroId, type, value);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void HeroHpMpChange(long heroId, bool bHp, long value)
    {
        // HP changes use code 6 and MP changes use code 3; HeroHpMpChange(42, true, 100) sends
        // "6_42_100".
        string strHpot = (bHp ? "6" : "3");
        string str = string.Format("{0}_{1}_{2}", strHpot, heroId, value);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void HeroTimeChange(float timeScale)
    {
        // Command 4 pairs the given time scale with HeroLogic's LessTime, read at call time, so
        // the HeroLogic singleton must exist.
        string str = string.Format("4_{0}_{1}", timeScale, MonoBehaviourSingleton<HeroLogic>.Instance.LessTime);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //当回合开始时调用他
    public static void HeroRoundChange(int now, int max)
    {
        // Command 5 sends the current and maximum round.
        string str = string.Format("5_{0}_{1}", now, max);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //有技能动画时调用  - heroId是本反 
    public static void HeroSkill(int heroId, string lang)
    {
        // Command 7 carries the hero id and a text argument.
        string str = string.Format("7_{0}_{1}", heroId, lang);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //有技能动画时调用  - heroId是本反 
    public static void HeroSuperSkill(int heroId)
    {
        // Command 8 carries only the hero id.
        string str = string.Format("8_{0}", heroId);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //开始白色过度动画,隐藏战斗界面
    public static void HeroFadeOutBlack()
    {
        // Command 14 has no arguments.
        string str = string.Format("14");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //开始动画,不管是波次还是回合,第一个波次或者每个回合开始前会调用他
    public static void HeroStartUI(Action action)
    {
        // Unlike the event commands, this calls the Lua function PlayTransitionCallBack directly
        // with 1 and the callback. When the callback runs depends on the Lua side.
        LuaMgr.Instance.VoidCallFunc("PlayTransitionCallBack", 1, action);
    }

    public static void HeroBossUI()
    {
        // Command 11 on HeroUIEvent has no arguments, and is separate from command 11 on
        // SlgUIEvent.
        string str = string.Format("11");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //闪屏
    public static void HeroBlackFlash()
    {
        // Command 12 has no arguments.
        string str = string.Format("12");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //添加或去除buf图标
    public static void HeroBuf(bool add, int heroId, int bufObjId, int skillEffId, float enterTime, float duration)
    {
        // Command 13 carries an add/remove flag, the hero, buff object, skill effect id and two
        // floats formatted with the current culture.
        string str = string.Format("13_{0}_{1}_{2}_{3}_{4}_{5}", add ? 1 : 0, heroId, bufObjId, skillEffId, enterTime, duration);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void ShowResult(ResultData resultVo)
    {
        // Command 9 is the serialized ResultData prefixed with "9_".
        string jsonStr = JsonUtility.ToJson(resultVo);
        jsonStr = "9_" + jsonStr;
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, jsonStr);
    }

    ///=============================================================
    //置灰界面技能头像
    public static void HeroGrayIcon(int heroId, bool state)
    {
        // Command 15 carries the hero id and a 1/0 state.
        string str = string.Format("15_{0}_{1}", heroId, state ? 1 : 0);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    //感叹号消失
    public static void HeroHeadCD(int heroId, float duration)
    {
        // Command 16 carries the hero id and a duration.
        string str = string.Format("16_{0}_{1}", heroId, duration);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void EnableAllHeroUI(bool enable)
    {
        // Command 17 carries a single 1/0 flag.
        string str = string.Format("17_{0}", enable ? 1 : 0);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void StandHero(List<int> deadUnitBase, List<int> aliveUnitBase)
    {
        // Format is "18_" + dead ids joined by "|" + "_" + alive ids joined by "|". Dead [3,4] and
        // alive [7] give "18_3|4_7", and two empty lists give "18__". The string is logged before
        // it is dispatched.
        string str = "18_";
        //死者
        for (int i = 0; i < deadUnitBase.Count; i++)
        {
            str = str + deadUnitBase[i].ToString();
            if (i != deadUnitBase.Count - 1)
            {
                str = str + "|";
            }
        }
        //本反
        str = str + "_";
        for (int i = 0; i < aliveUnitBase.Count; i++)
        {
            str = str + aliveUnitBase[i].ToString();
            if (i != aliveUnitBase.Count - 1)
            {
                str = str + "|";
            }
        }

        Debugger.Log(str);

        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void ShowHeroLoss(ResultData uiData)
    {
        // Command 19 reuses ResultData as its payload, prefixed with "19_".
        string jsonStr = JsonUtility.ToJson(uiData);
        jsonStr = "19_" + jsonStr;
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, jsonStr);
    }

    public static void CloseAllHeroPanel()
    {
        // Command 20 has no arguments.
        string str = string.Format("20");
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    public static void MaxHpChanged(long heroId, long value)
    {
        // Command 21 carries the hero id and the new maximum HP.
        string strHpot = "21";
        string str = string.Format("{0}_{1}_{2}", strHpot, heroId, value);
        LuaEventMgr.Instance.DispatchLuaEvent(LuaEventType.HeroUIEvent, str);
    }

    /// <summary>
    /// Root of the command 1 hero JSON, listing heroes sorted by unitBaseId.
    /// </summary>
    [Serializable]
    public class HeroUIInfo
    {
        public List<HeroUI> heros;
        public int battleType;
        public float playSpeed;
    }

    /// <summary>
    /// One hero entry in the init JSON; monsterId stays 0 unless the battleType 3 rule sets it.
    /// </summary>
    [Serializable]
    public class HeroUI
    {
        public long heroId;
        public int atk;
        public int maxHp;
        public int hp;
        public int maxMp;
        public int mp;
        public int star;
        public int lv;
        public int unitBaseId;
        public int monsterId;
    }
}

/// <summary>
/// Payload for hero result commands 9 and 19. Unset fields keep these defaults, so result is 2 and
/// maxStar is 3 unless the caller changes them.
/// </summary>
[Serializable]
public class ResultData
{
    public int result = 2; //1= 胜利  2= 失败
    public List<int> star;
    public int maxStar = 3;
    public List<ResultHero> heros;
    public string props;
    public LordReward lord;
    public int floodId;
    public int battleType;
    public int nowRank = 0;
    public int lastRank = 0;
}

/// <summary>
/// Per-hero result entry whose star, awake and lv default to 1, with no experience gain or
/// overflow.
/// </summary>
[Serializable]
public class ResultHero
{
    public int protoId;
    public int star = 1;
    public int awake = 1;
    public int lv = 1;
    public int nowExp = 0;
    public int addExp = 0;
    public bool overFlow = false;
}

/// <summary>
/// Lord reward block; addExp is a long while afterExp is an int.
/// </summary>
[Serializable]
public class LordReward
{
    public long addExp;
    public int lv;
    public int protoId;
    public int afterExp;
}
