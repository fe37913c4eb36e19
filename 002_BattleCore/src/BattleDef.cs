/*
 * Holds battle constants and static helpers for pool names, sorting layers and orders,
 * server-to-client position and speed conversion, timed sound playback, HUD text style strings and
 * tallying effect paths. MapOrigin and the lazily cached config values are the shared state: the
 * position conversions and GetOrderByCpos all subtract or add MapOrigin, so it must be set before
 * they run. The lazy properties read ConfigManager.Instance.BasicLoader on first use, so
 * configuration must be loaded before them. Sound helpers narrow down step by step: basic key,
 * then string, then per-entry PlaySound, then a ModelTimerMgr timer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 关于战斗里面的一些常量 
/// </summary>
public class BattleDef
{
    /// <summary>
    /// Pool name returned by GetPoolNameByModel for both the Hero and HeroGhost time models.
    /// </summary>
    public const string c_strHeroPool = "hero";

    //相机属性
    public const int c_iDesignScreenWide = 1334;
    public const int c_iDesignScreenHeight = 750;
    [System.Obsolete("这个概念在新战斗里面已经没有了")]
    public const float c_fDesignCameraSize = 4.2f;

    //战斗场景ID
    public const int c_iSlgSceneId = 1002;
    /// <summary>
    /// Holds the same value as c_iSlgSceneId, so the two cannot be told apart by comparing scene
    /// ids.
    /// </summary>
    public const int c_iSlgSceneIdGaiYa = 1002;
    public const int c_iHeroSceneId = 2001;

    //竖向2.5D相机拔度
    public const float c_fShadowAngleXSlg = 90f;
    public const float c_fShadowAngleXHero = 52f;


    /// <summary>
    /// 技能视频存放目录
    /// </summary>
    public const string c_strVideoPath = "Video/Battle/";


    /// <summary>
    /// 受击变红渐变
    /// </summary>
    public const string RenderTweenRedHit = "hurt";

    /// <summary>
    /// 死亡alpha渐变
    /// </summary>
    public const string RenderTweenAlphaDead = "dead";

    /// <summary>
    /// spine渲染器Name
    /// </summary>
    public const string SpineEffectName = "effect";

    public const string HeroDefaultLayer = "Default";
    #region Order层级
    /// <summary>
    /// Sorting layer names are digit strings; GetOrderLayer returns OrderBackGround, OrderNormal or
    /// their Top variants depending on the type and the inSuper flag.
    /// </summary>
    public const string OrderSceneBeiJing = "1";
    public const string OrderBackGround = "2";
    public const string OrderNormal = "3";
    public const string OrderSceneQianJing = "4";
    public const string OrderTopBackGround = "5";
    public const string OrderTopNormal = "6";
    public const int OrderGap = 5;//相隔系数
    #endregion
    #region 硬编码
    public const float heroSceneY = 4.5f;
    /// <summary>
    /// Used in GetOrderByCpos as the weight of the y offset against x, so one unit of y outweighs
    /// up to sixteen units of x in the order value.
    /// </summary>
    public const float heroSceneX = 16f;
    public const int orderMax = 32767;
    #endregion

    /// <summary>
    /// 根据时间模式取对象池名
    /// </summary>
    public static string GetPoolNameByModel(TimeModel model)
    {
        // Any time model other than SlgBattle, Hero or HeroGhost falls through to an empty pool
        // name.
        if (model == TimeModel.SlgBattle)
        {
            return "slg";
        }
        if (model == TimeModel.Hero || model == TimeModel.HeroGhost)
        {
            return c_strHeroPool;
        }
        return "";
    }

    /// <summary>
    /// 根据屏幕宽度计算英雄战斗相机大小
    /// </summary>
    public static float GetHeroBatCameraSize(int wide)
    {
        // The float cast makes this a float division. For example, a width of 667 gives
        // 1334/667*4.2 = 8.4, and a width of 1334 gives 4.2. A width of 0 yields infinity rather
        // than an exception.
        return (float)c_iDesignScreenWide / wide * c_fDesignCameraSize;
    }

    private static int buffFxId = 0;
    public static int BuffFxId
    {
        get
        {
            // Zero is the "not loaded" sentinel, so a configured value of 0 is re-read on every
            // get. If the value is not an integer, int.Parse throws on each access.
            if (buffFxId == 0)
            {
                buffFxId = int.Parse(ConfigManager.Instance.BasicLoader.GetValue("BufFxId"));
            }
            return buffFxId;
        }
    }
    private static int deBuffFxId = 0;
    public static int DeBuffFxId
    {
        get
        {
            // Uses the same zero-sentinel lazy caching as BuffFxId, with the "DeBuffFxId" key.
            if (deBuffFxId == 0)
            {
                deBuffFxId = int.Parse(ConfigManager.Instance.BasicLoader.GetValue("DeBuffFxId"));
            }
            return deBuffFxId;
        }
    }
    /// <summary>
    /// GetHudFontStyle compares unit attack types and skill hurt types against this value to pick
    /// colour 4 for physical damage and 3 otherwise.
    /// </summary>
    public const int UnitAttackType_Phy = 1;//物理
    public const int UnitAttackType_Magic = 2;
    /// <summary>
    /// 2025-1.18增
    /// </summary>
    public const int SkillHurtType_Phy = 1;//物理
    public const int SkillHurtType_Magic = 2;//魔法
    public enum BufType
    {
        /// <summary>
        /// 削弱
        /// </summary>
        Debuff = 1,
        /// <summary>
        /// 增益
        /// </summary>
        Buff = 2
    }
    #region 弹道
    public enum BulletPath
    {
        /// <summary>
        /// 直线
        /// </summary>
        Line = 1,
        /// <summary>
        /// 抛物线
        /// </summary>
        Parabola = 2
    }
    #endregion
    /// <summary>
    /// Behaviour codes occupy 101–117, argument keys 200–217 and the fight result 300, so each
    /// group keeps its own numeric range.
    /// </summary>
    public const int BehMove = 101;
    public const int BehMoveEnd = 102;
    public const int BehStartAttack = 103;
    public const int BehShootAttack = 104;
    public const int BehAttack = 105;
    public const int BehSingSkill = 106;
    public const int BehLaunchSkill = 107;
    public const int BehLaunchSkillEffect = 108;
    public const int BehSkillEffect = 109;
    public const int BehAttachBuff = 110;
    public const int BehDetachBuff = 111;
    public const int BehProperty = 112;
    public const int BehDie = 113;
    public const int BehFightFinish = 114;
    public const int BehRevive = 115;
    public const int BehCreateEntity = 116;
    public const int BehDoBigSkillFail = 117;

    public const int BehArgCostHp = 200;
    public const int BehArgAddHp = 201;
    public const int CostMoraleDef = 202;
    public const int BehArgAddMorale = 203;
    public const int BehArgIsDodge = 204;
    public const int BehArgIsCirt = 205;
    public const int BehArgSkillId = 206;
    public const int BehArgSkillEffId = 207;
    public const int BehArgMoveToX = 208;
    public const int BehArgMoveToY = 209;
    public const int BehArgMoveSpeed = 210;
    public const int BehArgMoveFromX = 211;
    public const int BehArgMoveFromY = 212;
    public const int BehArgAtkIndex = 213;
    public const int BehArgBuffId = 214;
    public const int BehArgMainEntity = 215;
    public const int BehArgTargetEntity = 216;
    public const int BehArgEntityId = 217;

    public const int BehArgFightResult = 300;


   



    /// <summary>
    /// 技能子弹特效位置
    /// </summary>
    public enum SkillBulletEffPos
    {
        /// <summary>
        /// 技能视频attacker，主目标bullet
        /// </summary>
        MainTarget = 0,
        /// <summary>
        /// 技能视频attacker，每个目标bullet
        /// </summary>
        EveryTarget = 1
    }

    #region 技能大类
    /// <summary>
    /// 瞬间伤害
    /// </summary>
    public const int SKILL_BIGTYPE_SHUNJIANSHANGHAI = 1;
    /// <summary>
    /// 持续伤害
    /// </summary>
    public const int SKILL_BIGTYPE_CHIXUSHANGHAI = 2;
    /// <summary>
    /// 瞬间治疗
    /// </summary>
    public const int SKILL_BIGTYPE_SHUNJIANZHILIAO = 3;
    /// <summary>
    /// 持续治疗
    /// </summary>
    public const int SKILL_BIGTYPE_CHIXUZHILIAO = 4;
    /// <summary>
    /// 属性变幻
    /// </summary>
    public const int SKILL_BIGTYPE_SHUXINGBIANHUAN = 5;
    /// <summary>
    /// 眩晕
    /// </summary>
    public const int SKILL_BIGTYPE_XUANYUN = 6;
    /// <summary>
    /// 沉默
    /// </summary>
    public const int SKILL_BIGTYPE_CHENMO = 7;
    /// <summary>
    /// 挑飞
    /// </summary>
    public const int SKILL_BIGTYPE_TIAOFEI = 8;
    /// <summary>
    /// 打趴
    /// </summary>
    public const int SKILL_BIGTYPE_DAPA = 9;
    /// <summary>
    /// 击退
    /// </summary>
    public const int SKILL_BIGTYPE_JITUI = 10;
    /// <summary>
    /// 魅惑
    /// </summary>
    public const int SKILL_BIGTYPE_MEIHUO = 11;
    /// <summary>
    /// 阻止回复
    /// </summary>
    public const int SKILL_BIGTYPE_ZUZHIHUIFU = 12;
    /// <summary>
    /// 霸体
    /// </summary>
    public const int SKILL_BIGTYPE_BATI = 13;
    /// <summary>
    /// 无敌
    /// </summary>
    public const int SKILL_BIGTYPE_WUDI = 14;
    /// <summary>
    /// 无攻
    /// </summary>
    public const int SKILL_BIGTYPE_WUGONGJIASHANG = 15;
    /// <summary>
    /// 法攻
    /// </summary>
    public const int SKILL_BIGTYPE_FAGONGJIASHANG = 16;
    /// <summary>
    /// 物防
    /// </summary>
    public const int SKILL_BIGTYPE_WUFANGJIANSHANG = 17;
    /// <summary>
    /// 法防
    /// </summary>
    public const int SKILL_BIGTYPE_FAFANGJIANSHANG = 18;
    /// <summary>
    /// 易速移伤
    /// </summary>
    public const int SKILL_BIGTYPE_YICHUYOUYI = 19;
    /// <summary>
    /// 移出移伤
    /// </summary>
    public const int SKILL_BIGTYPE_YICHUYOUHAI = 20;
    /// <summary>
    /// 攻库
    /// </summary>
    public const int SKILL_BIGTYPE_GONGKU = 21;
    /// <summary>
    /// 血攻增减
    /// </summary>
    public const int SKILL_BIGTYPE_XUELIANGJIAJIANXUE = 22;
    /// <summary>
    /// 血量上限增减
    /// </summary>
    public const int SKILL_BIGTYPE_XUELIANGSHANGXIANJIAJIANXUE = 23;
    /// <summary>
    /// 跳跃
    /// </summary>
    public const int SKILL_BIGTYPE_TIAOYUE = 24;
    /// <summary>
    /// 闪现
    /// </summary>
    public const int SKILL_BIGTYPE_SHANXIAN = 25;
    /// <summary>
    /// 突进
    /// </summary>
    public const int SKILL_BIGTYPE_TUJIN = 26;
    /// <summary>
    /// 钩人
    /// </summary>
    public const int SKILL_BIGTYPE_GOUREN = 27;
    /// <summary>
    /// 定人
    /// </summary>
    public const int SKILL_BIGTYPE_DINGREN = 28;
    /// <summary>
    /// 定位
    /// </summary>
    public const int SKILL_BIGTYPE_DINGWEI = 29;
    /// <summary>
    /// 召唤
    /// </summary>
    public const int SKILL_BIGTYPE_ZHAOHUAN = 30;
    /// <summary>
    /// 手忙
    /// </summary>
    public const int SKILL_BIGTYPE_SHOUWANG = 31;
    /// <summary>
    /// 反弹
    /// </summary>
    public const int SKILL_BIGTYPE_FANTAN = 32;
    /// <summary>
    /// 对敌持续伤害
    /// </summary>
    public const int SKILL_BIGTYPE_DUIDICHIXUSHANGHAI = 33;
    #endregion

    #region 恶心的配置
    public enum SkillType
    {
        Skill_Super = 1,
        Skill_Do = 2,
        Skill_BeDo = 3,
        Skill_Touch = 4
    }
    /// <summary>
    /// 战斗配置数据里面UnitTyp单位类型定义
    /// </summary>
    public const int UNIT_HERO = 1;
    public const int UNIT_SKILL = 2;
    public const int UNIT_SOLDIER = 3;
    #endregion

    #region 战斗单位
    /// <summary>
    /// 战斗单位  Red=0,注意：第一批端出来的actionRole里面的side 没有写0,1,2 而是1,2,3,现在只考虑兼容ox进入数据 （in 2024.3.14）
    /// </summary>
    public const int FIGHT_SIDE_RED = 0;

    /// <summary>
    /// 战斗单位  Blue=1
    /// </summary>
    public const int FIGHT_SIDE_BLUE = 1;
    #endregion

    #region 模型类型
    public const int Model_Type_Spine = 1;
    public const int Model_Type_3D = 2;
    public const int Model_Frame = 3;
    public const int Model_TpSheet = 4;
    #endregion

    public const int RightWin = 1;

    public const int LeftWin = 2;

    #region 战斗文字Tween
    public const int HudTweenType_Lang = 1;//浪
    public const int HudTweenType_Fuse = 2;//撞，迸射
    public const int HudTweenType_Print = 3;//打印
    public const int HudTweenType_Parabola = 4;//抛物线，震动（放在后面做)
    public const int HudTweenType_Big2Small = 5;//无尽入动-大到小
    public const int HudTweenType_ToUp = 6;//向上飘
    /// <summary>
    /// Value 1 is not defined. An int 1 cast to this enum matches no branch in GetHudFontStyle and
    /// gets the default style "1|1|1|0|0".
    /// </summary>
    public enum HudTxtType
    {
        SubHp = 0,//扣血
        AddHp = 2,//加血
        AddMp = 3,//加怒气
        Miss = 4,//闪避
        Skill = 5,//有配置技能伤害
        CritSub = 6,//暴击
        CritSkill = 7//有配置技能暴击
    }


    /// <summary>
    /// GetHudFontStyle writes these colours as literals: 4 (yellow) for physical damage, 3 (purple)
    /// otherwise, 1 for healing and 2 for morale.
    /// </summary>
    public const int HudColor_Green = 1;//绿
    public const int HudColor_Blue = 2;//蓝
    public const int HudColor_Purple = 3;//紫
    public const int HudColor_Yellow = 4;//黄
    public const int HudColor_Red = 5;//红

    public const int HudSize_Init = 1;//正常字体大小
    public const int HudSize_Big = 2;//大字体加一级
    #endregion

    /// <summary>
    /// 动作序列中不清除战斗单位序列中存储的act_指令
    /// </summary>
    public const int c_iNotClearActionFx = 0;
    /// <summary>
    /// 清除战斗单位序列中存储的act_指令 如出生，怒气满无视ui直接发技能 特效等
    /// </summary>
    public const int c_iClearActionFx = 1;
    /// <summary>
    /// 战斗用的场景地图原点在结算成相对坐标时候的一个偏移坐标，重战斗初始化的时候设置进来。
    /// Config 形象出生坐标为战斗的原始数据，转化到相对坐标时候必须再减去这个偏移量
    /// </summary>
    private static Vector3 mapOrigin = Vector3.zero;
    /// <summary>
    /// Shared offset that every position conversion and GetOrderByCpos adds or subtracts; it stays
    /// Vector3.zero until assigned.
    /// </summary>
    public static Vector3 MapOrigin
    {
        get { return mapOrigin; }
        set { mapOrigin = value; }
    }


    /// <summary>
    /// 根据大图坐标计算的order  直线方程
    /// </summary>
    public static float orderRaito
    {
        get
        {
            // Multiplier applied in GetOrderByCpos after x and y are combined into one value.
            return 151.69908f;
        }
    }

    /// <summary>
    /// Cached scale between server and client distances; 0 means it has not been read yet.
    /// </summary>
    static float s2cDicUnit = 0;

    /// <summary>
    /// 服务器坐标转客户端坐标
    /// </summary>
    public static float sS2CDisUnit
    {
        get
        {
            // Read once from the "mapLength" entry; float.Parse throws if the text is not numeric.
            // A stored 0 would be re-read each time, and the conversions below would divide by it.
            if (s2cDicUnit == 0)
            {
                s2cDicUnit = float.Parse(ConfigManager.Instance.BasicLoader.GetValue("mapLength"));
            }
            return s2cDicUnit;
        }
    }

    /// <summary>
    /// 根据战斗属性转出生坐标
    /// </summary>
    /// <param name="entity"></param>
    public static Vector3 GetAttrPos(BattleEntity entity)
    {
        // Attributes keyed "52" and "53" supply x and y. The Vector2 widens implicitly to a
        // Vector3 with z = 0.
        float x = entity["52"].FloatVal;
        float y = entity["53"].FloatVal;
        Vector2 v = new Vector2(x, y);
        return v;
    }

    /// <summary>
    /// 根据战斗属性转出目的坐标
    /// </summary>
    /// <param name="entity"></param>
    public static Vector3 GetAttrTargetPos(BattleEntity entity)
    {
        // Same pattern as GetAttrPos, reading the attributes keyed "54" and "55".
        float x = entity["54"].FloatVal;
        float y = entity["55"].FloatVal;
        Vector2 v = new Vector2(x, y);
        return v;
    }

    /// <summary>
    /// 服务器数据转客户端
    /// </summary>
    public static Vector3 ConvertSpos2Cpos(Vector3 sPos)
    {
        // Flips y, drops z, scales and then offsets. For example, with a unit of 100 and MapOrigin
        // (1,2,0), server (250,300) becomes (2.5,-3,0)+(1,2,0) = (3.5,-1,0).
        sPos = new Vector3(sPos.x, -sPos.y, 0) / sS2CDisUnit;
        Vector3 cPos = sPos + BattleDef.MapOrigin;

        return cPos;
    }

    /// <summary>
    /// 客户端数据转服务器
    /// </summary>
    public static Vector3 ConvertCpos2Spos(Vector3 cPos)
    {
        // Inverse of ConvertSpos2Cpos: (3.5,-1,0) becomes (2.5,-3,0), scales to (250,-300), then
        // becomes (250,300,0). The int casts truncate toward zero, so fractional server values do
        // not round-trip.
        cPos -= BattleDef.MapOrigin;
        cPos = cPos * sS2CDisUnit;
        cPos = new Vector3((int)cPos.x, (int)(-cPos.y), 0);
        return cPos;
    }

    public static Vector3 ConvertSdir2Cdir(Vector3 sDir)
    {
        // Only y is negated; directions need no scaling or origin offset.
        sDir.y = -sDir.y;
        return sDir;
    }
    /// <summary>
    /// 服务器行军速度转客户端
    /// </summary>
    public static float ConvertSspeed2Cspeed_RoleMove(float sSpeed)
    {
        // The zero guard avoids dividing by zero in the reciprocal below.
        if (sSpeed == 0)
            return 0;
        // The result is a reciprocal, so a larger server value means a slower client speed. For
        // example, sSpeed 20 with a unit of 100 gives 1/2/100 = 0.005.
        float speed = 1f / (sSpeed * 0.1f) / BattleDef.sS2CDisUnit;
        return speed;
    }

    /// <summary>
    /// 服务器速度转客户端的行军速度
    /// </summary>
    public static float ConvertSspeed2Cspeed(float sSpeed)
    {
        // Read and parsed on every call, unlike sS2CDisUnit. For example, sSpeed 300,
        // heroSpeedPara 3 and a unit of 100 give 1.
        float conV = float.Parse(ConfigManager.Instance.BasicLoader.GetValue("heroSpeedPara"));
        sSpeed = sSpeed / conV;
        float cSpeed = sSpeed / BattleDef.sS2CDisUnit;

        return cSpeed;
    }

    /// <summary>
    /// 设置残影order相当于Class
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="cPos"></param>
    /// <param name="inSuper"></param>
    public static void SetSpObjOrder(SpEffectObject obj, Vector3 cPos, bool inSuper = false)
    {
        int order = 0;
        string layer = OrderNormal;
        // The effect's config upDown value is cast straight to OrderType, so it decides both the
        // background-or-position choice and the layer.
        GetOrderByCpos3(ref order, ref layer, cPos, (SpOrderConf.OrderType)obj.Config.upDown, inSuper);
        obj.SpSortOrder = order;
        obj.SpSortLayer = layer;
    }

    public static void SetSpObjOrder(SpEffectObject obj, bool inSuper = false)
    {
        // Uses the object's current world position as the client position.
        SetSpObjOrder(obj, obj.Go.transform.position, inSuper);
    }

    /// <summary>
    /// 根据SpOrderConf order layer值 和现有客户端坐标系计算order值
    /// </summary>
    public static void GetOrderByCpos3(ref int order, ref string layer, Vector3 cPos, SpOrderConf.OrderType type,
                                       bool inSuper = false)
    {
        // Background items all share order 0, so among themselves they are separated only by their
        // layer, not by position.
        if (type == SpOrderConf.OrderType.BackGround)
        {
            order = 0;
        }
        else
        {
            order = GetOrderByCpos(cPos);
        }
        layer = GetOrderLayer(type, inSuper);
    }

    public static string GetOrderLayer(SpOrderConf.OrderType type, bool inSuper)
    {
        if (type == SpOrderConf.OrderType.BackGround)
        {
            return inSuper ? OrderTopBackGround : OrderBackGround;
        }
        else return inSuper ? OrderTopNormal : OrderNormal;

    }

    /// <summary>
    /// 根据客户端坐标系计算order值
    /// </summary>
    /// <param name="cPos"></param>
    /// <returns></returns>
    private static int GetOrderByCpos(Vector3 cPos)
    {
        // Offset from MapOrigin, with y flipped to grow downward. For example, with a zero origin,
        // (2,-3) becomes y=3, then 3*16+2 = 50, then 50*151.69908, truncated to 7584. Objects
        // lower on screen get larger orders.
        cPos -= MapOrigin;
        cPos.y = -cPos.y;
        float temp = cPos.y * heroSceneX + cPos.x;
        temp = temp * orderRaito;
        int order = (int)(temp);
        return order;
    }


    /// <summary>
    /// 效果Actionrole各声音 飞行绑定声音，爆炸绑定声音，释放绑定声音，受击绑定声音。radio绑定声音
    /// 汇总效果
    /// </summary>
    /// <param name="role"></param>
    public static Dictionary<string, int> GetActionRoleEffs(ActionRoleSt role)
    {
        // idDic counts how often each effect id appears across the fly, bomb and cast lists. When
        // the role is a Spine model, it also counts the x value of each spine action entry.
        Dictionary<int, int> idDic = new Dictionary<int, int>();
        Dictionary<string, int> eff = new Dictionary<string, int>();
        for (int i = 0; i < role.atkFlyEff.Count; i++)
        {
            AddDic(idDic, role.atkFlyEff[i], 1);
        }
        for (int i = 0; i < role.atkBombEff.Count; i++)
        {
            AddDic(idDic, role.atkBombEff[i], 1);
        }
        for (int i = 0; i < role.atkEff.Count; i++)
        {
            AddDic(idDic, role.atkEff[i], 1);
        }
        // Action ids missing from DicActionSpine are skipped without error.
        if (role.actionType == Model_Type_Spine)
        {
            //spineAction上特效numEntity,music,startEff等  
            List<int> ids = role.GetActionIds();
            for (int i = 0; i < ids.Count; i++)
            {
                if (ConfigManager.Instance.DicActionSpine.ContainsKey(ids[i]))
                {
                    ActionSpineSt spSt = ConfigManager.Instance.DicActionSpine[ids[i]];
                    for (int j = 0; j < spSt.actionSp.Count; j++)
                    {
                        AddDic(idDic, spSt.actionSp[j].x, 1);
                    }
                }
            }

        }
        //处理前的一堆东西处理完毕... 

        //开始从各个数据字典表查数据
        foreach (KeyValuePair<int, int> pair in idDic)//因为音效id不可以重复配置
        {
            #region 2024.5.11 新需求，特效改为从HurtEff 类 motionEff拿
            // Ids that are not in DicHeroEff are dropped. If two ids map to the same path,
            // their counts are added together.
            if (ConfigManager.Instance.DicHeroEff.ContainsKey(pair.Key))
            {
                HeroEffSt unit = ConfigManager.Instance.DicHeroEff[pair.Key];
                if (eff.ContainsKey(unit.path))
                {
                    eff[unit.path] += pair.Value;
                }
                else
                {
                    eff.Add(unit.path, pair.Value);
                }
            }
            #endregion
        }
        return eff;
    }

    /// <summary>
    /// Inserts the key with val the first time it is seen; after that it adds val to the running
    /// total.
    /// </summary>
    private static void AddDic(Dictionary<int, int> dic, int key, int val)
    {
        if (!dic.ContainsKey(key))
        {
            dic.Add(key, val);
        }
        else
        {
            dic[key] += val;
        }
    }

    /// <summary>
    /// 播放技能指令的Sound是带timerIds的。 
    /// </summary>
    /// <param name="soundId"></param>
    /// <param name="delay"></param>
    /// <param name="pct"></param>
    /// <param name="model"></param>
    /// <param name="timerIds"></param>
    public static void PlaySound(int soundId, int delay, int pct, TimeModel model, List<int> timerIds = null)
    {
        // Nothing is scheduled or added to timerIds unless SlgDef.RandomBool(pct) returns true.
        if (SlgDef.RandomBool(pct))
        {
            // The delay is scaled by 0.001 before being passed as the timer time, so a delay of
            // 500 becomes 0.5.
            float t = 0.001f * delay;
            int timerId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(model, () =>
            {
                MonoBehaviourSingleton<SoundMgr>.Instance.PlaySound(soundId);
            }, t, "");

            // Lets the caller keep the ids of scheduled timers; passing null skips collection.
            if (timerIds != null)
            {
                timerIds.Add(timerId);
            }
        }
    }
    /// <summary>
    /// 设置播放音效
    /// </summary>
    public static void PlaySoundByListV3(List<Vector3_Int> sounds, TimeModel model, List<int> timerIds = null)
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            // Each Vector3_Int packs the sound id in x, the delay in y and the percent chance in
            // z, which is truncated to int.
            PlaySound(sounds[i].x, sounds[i].y, (int)sounds[i].z, model, timerIds );
        }
    }

    /// <summary>
    /// 播放战斗音效
    /// </summary>
    /// <param name="str"></param>
    /// <param name="model"></param>
    /// <param name="timerIds"></param>
    public static void PlaySoundByString(string str, TimeModel model, List<int> timerIds = null)
    {
        // Expected format is "id;delay;pct" entries joined by '|'. For example, "5;200;100|7;0;50"
        // makes two PlaySound calls. An empty string splits into one empty entry, which is
        // skipped.
        string[] sounds = str.Split('|');
        for (int i = 0; i < sounds.Length; i++)
        {
            string[] sic = sounds[i].Split(';');
            // Entries without exactly three parts are ignored silently. A part that is not an
            // integer makes int.Parse throw and stops the remaining entries.
            if (sic.Length == 3)
            {
                // 音效信息读取正确
                int soundtag = int.Parse(sic[0]);
                int delethime = int.Parse(sic[1]);
                int pro = int.Parse(sic[2]);
                PlaySound(soundtag, delethime, pro,model, timerIds);
            }
        }
    }
    /// <summary>
    ///  播放战斗音效，在basic表临时拿
    /// </summary>
    /// <param name="basicKey"></param>
    /// <param name="model"></param>
    /// <param name="timerIds"></param>
    public static void PlayBasicStringSound(string basicKey, TimeModel model, List<int> timerIds = null)
    {
        // Returns early on an empty key or an empty configured value, so PlaySoundByString never
        // receives null from here.
        if (string.IsNullOrEmpty(basicKey)) { return; }
        string str = ConfigManager.Instance.BasicLoader.GetValue(basicKey);
        if (string.IsNullOrEmpty(str)) { return; }
        PlaySoundByString(str, model, timerIds);
    }

    /// <summary>
    /// Builds "ActType|ColorType|SizeType|IsCrit|IsVation" from defaults of 1,1,1,0,0. For example,
    /// Miss gives "1|1|1|0|1", and CritSkill with first entry z=2, w=2 and physical hurt gives
    /// "2|4|2|1|0".
    /// </summary>
    public static string GetHudFontStyle(BattleDef.HudTxtType style, int unitBaseId, int skillEffId)
    {
        /*
         已经配置的参数名，
          Style                1  普通浪
            ColorType            1  绿
            ActType              1  撞
            IsCrit               0  不暴击
            IsVation             0  不闪避
           */
        string Style = "";
        int ActType = 1;
        int ColorType = 1;
        int SizeType = 1;
        int IsVation = 0;
        int IsCrit = 0;

        // If unitBaseId is not in DicUnitBase, the colour stays at the default 1 while the crit
        // flag is still set.
        if (style == BattleDef.HudTxtType.SubHp || style == BattleDef.HudTxtType.CritSub)
        {
            if (ConfigManager.Instance.DicUnitBase.ContainsKey(unitBaseId))
            {
                UnitBaseSt unit = ConfigManager.Instance.DicUnitBase[unitBaseId];
                ColorType = unit.attackType == BattleDef.UnitAttackType_Phy ? 4 : 3;
            }
            if (style == BattleDef.HudTxtType.CritSub)
            {
                IsCrit = 1;
            }

        }
        if (style == BattleDef.HudTxtType.AddHp)
        {
            ColorType = 1;
        }
        if (style == BattleDef.HudTxtType.AddMp)
        {
            ColorType = 2;
        }
        if (style == BattleDef.HudTxtType.Skill || style == BattleDef.HudTxtType.CritSkill)
        {
            if (ConfigManager.Instance.DicHeroSkillEffect.ContainsKey(skillEffId))
            {
                HeroSkillEffectSt hero = ConfigManager.Instance.DicHeroSkillEffect[skillEffId];
                // Only the first EventDmgTime entry is used: z gives the act type and w the size.
                // An empty list logs and keeps the defaults.
                if (hero.EventDmgTime.Count > 0)
                {
                    ActType = (int)hero.EventDmgTime[0].z;
                    SizeType = (int)hero.EventDmgTime[0].w;
                }
                else
                {
                    Debugger.LogFormat("技能{0}  heroSkill.fontType字段配错了！！！！", skillEffId);
                }

                // The colour is set whenever the skill effect is found, even when the EventDmgTime
                // list was empty.
                ColorType = hero.hurtType == BattleDef.UnitAttackType_Phy ? 4: 3;
            }

            if (style == BattleDef.HudTxtType.CritSkill)
            {
                IsCrit = 1;
            }
        }
        if (style == BattleDef.HudTxtType.Miss)
        {
            IsVation = 1;
        }
        Style = $"{ActType}|{ColorType}|{SizeType}|{IsCrit}|{IsVation}";

        return Style;
    }
    /// <summary>
    /// Makes a shallow copy through reflection. Only public fields are copied, and reference-type
    /// fields end up shared by both objects. T needs a parameterless constructor, and a null
    /// original throws at GetType.
    /// </summary>
    public static T CopyVo<T>(T original)
    {
        //获取字段数组
        Type type = original.GetType();
        T destination = Activator.CreateInstance<T>();
        FieldInfo[] fields = type.GetFields();
        foreach (FieldInfo field in fields)
        {
            field.SetValue(destination, field.GetValue(original));
        }
        return destination;
    }
}
