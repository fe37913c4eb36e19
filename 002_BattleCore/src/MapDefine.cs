/*
 * Holds the world map's shared settings as static fields and constants. They cover debug switches,
 * tile geometry, view and map sizes, camera zoom limits, resource paths, layer names, tile type
 * codes, animation and marker codes, offsets, relation colours and army skin id lists. Fields
 * declared static but not const can be reassigned at run time; const values are fixed at build.
 * TileHeight is half of TileWidth, 1 against 2. The HUDs colour names with LineColorMine,
 * LineColorAlliance and LineColorEnemy, and RunSkin maps keys 1 to 20 to the skin lists, with keys
 * 1, 14, 15, 18 and 20 mapping to ArmySkinHero, which is null.
 */
using System.Collections.Generic;
using UnityEngine;

// 长度单位 m
public class MapDefine
{
    #region 调试 \ 开关
    // 调试开关
    public static bool IsDebug = true;

    // 主城CELL
    public const int CELL_MAIN_CITY = 100;

    /// <summary>
    /// As a const this cannot change at run time, so any code testing it always sees true.
    /// </summary>
    public const bool IsLowDevice = true;

    // 防守状态--主动防守状态
    public const int ForceStateDefend = 2;

    // 防守状态-资源采集状态
    public const int ForceStateCollection = 8;

    // 开启天气
    public static bool OpenWather = true;

    // 开启小云
    public static bool OpenSmallCloud = false;
    #endregion 调试 \ 开关

    #region 数值定义
    // 地图tile宽度
    public const float TileWidth = 2f;

    // 地图tile高度
    public const float TileHeight = 1f; // 地格长度 * 0.5

    // 地图tile缩放值
    public const float TileScale = 1f;

    // 地图基准点偏移
    public static Vector2 TileOffset = new Vector2(0f, 0f);

    // 地域偏移值
    public static Vector2 MapOffsetLv = new Vector2(0.36f, 0.12f);

    // 特效偏移
    public static Vector2 MapOffsetEffect = new Vector2(0f, 0.5f);

    // 怪物缩放值
    public const float MonsterScale = 0.85f;

    // 地图视口宽度 8
    public const int ViewWidth = 8;

    // 地图视口高度  9
    public const int ViewHeight = 9;

    // 每块大小
    public const int ReqDataGrid = 4;

    // 地图最大X bigmapmax
    public const int MapMaxX = 512;
    // 地图最大Y
    public const int MapMaxY = 512;
    // 皇城地图大小
    public const int EmperorMapMaxX = 50;
    /// <summary>
    /// The emperor map is 50 by 50, against 512 by 512 for the main map. The flip codes below are
    /// MapFlipAdd plus 1, 2 and 3.
    /// </summary>
    public const int EmperorMapMaxY = 50;
    // 地图翻转基值
    public const byte MapFlipAdd = 200;

    // 地图翻转 x方向
    public const int MapFlipX = 201;

    // 地图翻转 y方向
    public const int MapFlipY = 202;

    // 地图翻转 xy方向
    public const int MapFlipXY = 203;

    #region GAMTOBJECT TAG
    // 归属tag
    public const string TagBelong = "Belong";

    // 地块tag
    public const string TagTileBuild = "TileBuild";
    #endregion

    // 摄像机倾斜度
    public const int CameraDegreeTilt = 0;

    // 相机远近界限
    public static float CameraFarZ = -9;
    /// <summary>
    /// Together with CameraFarZ, this bounds the camera's z range from -9 to 7.4.
    /// </summary>
    public static float CameraNearZ = 7.4f;
    /// <summary>
    /// The zoom sizes are ordered near min 30 &lt; near normal 35 &lt; far normal 45 &lt; far max
    /// 50.
    /// </summary>
    public static float CameraSizeFarMax = 50;
    public static float CameraSizeFarNormal = 45;
    /// <summary>
    /// The normal sizes sit inside the min/max pair for each end.
    /// </summary>
    public static float CameraSizeNearMin = 30;
    public static float CameraSizeNearNormal = 35;

    // 材质路径
    public const string WaterMatPath = "Material/WorldWater/mapWater";

    /// <summary>
    /// Material paths are given without a file extension.
    /// </summary>
    public const string IceMatPath = "Material/WorldWater/mapice";

    public const string RoadMatPath = "Material/Road/road_surface";

    // 装饰物资源ID
    public const string BigMapRes = "Prefab/WorldMap/tree";

    // 装饰树资源偏移
    public static Vector2 BigMapResOffset = new Vector2(0f, 0.5f);
    // 不显示选择框
    public static Vector2 NO_SELECT_POS = new Vector2(-1, -1);
    #endregion

    #region 小地图定义
    // 小地图宽度
    public const int MapSmallWidth = 200;

    // 小地图高度
    public const int MapSmallHeight = 200;

    // 全景图名
    public const string MapCompose = "bigMapCompose_1";

    #region 图层定义
    /// <summary>
    /// Layer names are plain strings, so they have to match exactly wherever the layers are looked
    /// up by name.
    /// </summary>
    public const string MapLayerMark = "mark";

    public const string MapLayerFlip = "flipLayer";

    public const string MapLayerBg = "bgLayer";

    // 显示效果层
    public const string MapLayerShow = "showLayer";

    public const string MapLayerRes = "resLayer";

    #endregion

    #region data 格子类型定义
    // 空
    public const int MapTypeBlank = 0;
    // 自然资源
    public const int MapTypeRes = 1;
    // 野怪
    public const int MapTypeMonster = 2;
    // 圣物
    public const int MapTypeRelic = 3;
    // 主城
    public const int MapTypeCity = 4;
    // 奇观
    public const int MapTypeWonder = 5;

    // 联盟BOSS
    public const int MapTypeAllianceBoss = 7;
    // 世界BOSS
    public const int MapTypeWorldBoss = 8;
    //锁妖塔造物（要塞）
    public const int MapTypeStrongHold = 9;

    //召唤怪物
    public const int MapTypeCallMonster = 11;
	//尸体
	public const int MapTypeDeadBody = 12;
    //天灾BOSS
    public const int MapTypeBossMonster = 13;
    //天灾BOSS雪人
	public const int Boss_Monster_Snow = 14;
	//服务器发过来的类型的最大值
    public const int MaxServerType = 14; //服务器保持类型的值这个值就不变了

    // 大奇观资源
    public const int MapTypeBigWonder = 50;
    // 小奇观资源
    public const int MapTypeSmallWonder = 51;
    // 边际效应值
    public const int MapTypeBorderWonder = 52;
    //黑土地上的黑土
    public const int MapTypeBlack = 53;
    //黑土地上的黑色
    public const int MapTypeBlackBig = 54;
	
	// BOSS资源
	public const int MapTypeBoss = 60;
	// BOSS影响范围
	public const int MapTypeBossArea = 61;
    // BOSS影响范围边际
    public const int MapTypeBossBorder = 62;

    // 草地
    public const int MapTypeGrass = 100;

    // 岩浆
    public const int MapTypeLava = 200;

    // 雪地
    public const int MapTypeSonw = 300;

    // 树林
    public const int MapTypeTree = 400;

    // 海
    public const int MapTypeWater = 500;

    // 障碍
    public const int MapTypeBlock = 501;
    // 解迷资源
    public const int MapTypeMapOpen = 900;
    #endregion data 格子类型定义
    #endregion 小地图定义

    #region 骨骼资源定义
    /// <summary>
    /// Monster animation indices: idle 0, attack 1, die 2.
    /// </summary>
    public const int MonsterIdel = 0;

    public const int MonsterAtk = 1;

    public const int MonsterDie = 2;

    /// <summary>
    /// Hero indices reuse 0 and 1, so an index only has meaning together with whether the unit is a
    /// hero or a monster.
    /// </summary>
    public const int HeroWalk = 0;

    public const int HeroAtk = 1;

    /// <summary>
    /// March relation codes run from 0 to 3: none, mine, alliance, attacking me.
    /// </summary>
    public const int ForceRunNone = 0;

    public const int ForceRunMine = 1;

    public const int ForceRunAlliance = 2;

    public const int ForceRunAttackMe = 3;

    // 特效Z坐标
    public const float MapEffectZ = -0.013f;

    // 怪物攻击音效播放时间
    public const int MonsterAtkPlayTime = 5;

    // 怪物死亡音效播放时间
    public const int MonsterDiePlayTime = 2;

    // 标记-未知
    public const int MarkNone = 0;
    // 标记-水
    public const int MarkWater = 1;
    // 标记-沙地
    public const int MarkSand = 2;
    // 标记-雪地
    public const int MarkSnow = 3;
    // 标记-障碍
    public const int MarkBlock = 4;
    // 标记-码头
    public const int MarkDock = 5;
    // 标记-禁行区
    public const int MarkDlock = 6;

	/// <summary>
	/// Battery marks use 305 and 306, well apart from the terrain marks 0 to 6.
	/// </summary>
	public const int MarkBatteryLow=305;
	public const int MarkBatteryHigh =306;

    /// <summary>
    /// Monsters are lifted 0.4 on y; the attack-range offsets below shift 0.4 left or right on x.
    /// </summary>
    public static Vector2 MonsterOffset = new Vector2(0f, 0.4f);

    // 在攻击范围左偏移
    public static Vector3 MonsterAtkLeftOffset = new Vector3(-0.4f,0,0);

    // 在攻击范围右偏移
    public static Vector3 MonsterAtlRightOffset = new Vector3(0.4f,0,0);

    // 在召唤boss时的偏移
    public static Vector3 MonsterBossOffset = new Vector3(0, 0, 0);
    #endregion 骨骼资源定义

    #region 功能label
    // 城池图标-联盟
    public static int CityFlagAlliace = 101;

    // 城池图标-敌对
    public static int CityFlagEnemy = 102;
    #endregion

    #region unityversion颜色值
    // 线条颜色-自己
    public static Color LineColorMine = new Color(0.5137255f, 0.85882354f, 0.9843137f, 1.0f);

    // 线条颜色-联盟
    public static Color LineColorAlliance = new Color(0.5294118f, 0.94509804f, 0.6156863f, 1.0f);

    // 线条颜色-敌对
    public static Color LineColorEnemy = new Color(0.972549f, 0.36862746f, 0.36862746f, 1.0f);
    // 线条颜色-其他
    public static Color LineColorOther = new Color(0.60784316f, 0.60784316f, 0.60784316f, 1.0f);
    #endregion

    #region 皮肤ID定义
    // 侦查
    public static List<int> ArmySkinDetect =
        new List<int>() { 1000010, 1000011, 1000012, 1000009 };

    // 攻击
    public static List<int> ArmySkinAttack =
        new List<int>() { 1000014, 1000015, 1000016, 1000013 };

    // 监狱
    public static List<int> PrisonBack =
        new List<int>() { 1000005, 1000005, 1000005, 1000005 };

    // 采集
    public static List<int> ArmySkinGather =
        new List<int>() { 1000020, 1000017, 1000018, 1000019, 1000024, 1000021, 1000022, 1000023 };

    // 集结
    public static List<int> ArmySkinMass =
        new List<int>() { 1000028, 1000025, 1000026, 1000027 };

    // 返回
    public static List<int> ArmySkinHero = null;

    // 用到哪些配置在添加
    public static Dictionary<int, List<int>> RunSkin = new Dictionary<int, List<int>>
    {
        {1, ArmySkinHero },
        {2, ArmySkinMass },
        {3, ArmySkinAttack },
        {4, ArmySkinGather },
        {5, ArmySkinGather },
        {6, PrisonBack },
        {7, ArmySkinDetect },
        {8, ArmySkinAttack },
        {9, ArmySkinAttack },
        {10, ArmySkinAttack },
        {MapTypeCallMonster, ArmySkinAttack },
		{MapTypeDeadBody,ArmySkinAttack },
		{MapTypeBossMonster,ArmySkinMass },
		{14,ArmySkinHero},
		{15,ArmySkinHero},
		{16,ArmySkinAttack},
		{17,ArmySkinAttack},
		{18,ArmySkinHero},
		{19,ArmySkinAttack},
		{20,ArmySkinHero},
    };
    #endregion

    /// <summary>
    /// This and the offsets below are static but not const, so they can be reassigned at run time.
    /// </summary>
    public static Vector3 EndPosOffset = new Vector3(0, -2, 0);

    // 居中偏移
    public static Vector2 CenterPosOffset = new Vector2(-2.5f, -2.5f);

    // 主城tileX偏移
    public static int LogicPosOffsetX = -5;

    // 主城tileY偏移
    public static int LogicPosOffsetY = -5;

    // 透明格子图片
    public const string TileBlankImg = "dibiao";
}
