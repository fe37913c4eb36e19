/*
 * Gathers game-wide constants in one class: the design resolution, resource and scene hierarchy
 * paths, layer and tag names, and integer codes for runs, battle results, battle types and
 * reports. It also holds speed preference keys, story and guide text paths, and two enums. Nearly
 * every member is const, so its value is built into each caller. The four BattleSpeed keys are
 * static fields instead, and BattleCameraFov only exposes BattleFov through a property.
 */
using UnityEngine;

public class GameDefine
{
    //resolution
    public const int DesignResolutionWidth = 1334;
    public const int DesignResolutionHeight = 750;

	//资源在容器下的路径
	
	public const string CsvUrl = "config/game/csv/";
	
    // 地图名
    public const string MapHierarchyPath = "VirtualScene/WorldScene/";
    public const string CityHierarchyPath = "VirtualScene/CityScene/City/";

    /// <summary>
    /// Stored as layer names, not layer numbers; code that sets GameObject.layer or builds a mask
    /// needs a name-to-index lookup first.
    /// </summary>
    public const string LayerDefult = "Default";
    public const string LayerWorld = "world";
    public const string LayerUimodel = "UIModel";

    public const string LayerSoldier = "Troops";
    public const string LayerWalkline = "WalkLine";
    public const string LayerBelong = "Belong";
    public const string LayerD3Layer = "D3Layer";
    public const string LayerStory = "Story";
    public const string LayerTrigger = "Trigger";

    public const string TagTroop = "Troop";
    public const string TagFogState = "FogState";
    public const string TagMainCamera = "MainCamera";

    // World
    public const int RunAttackMonster = 1;
    public const int RunMass = 2;             //集结
    public const int RunAttackPlayer = 3;
    public const int RunGatherRes = 4;
    public const int RunTransferRes = 5;
    public const int RunPrisonBack = 6;
    public const int RunAttackDetect = 7;
    public const int RunBackCity = 8;
    public const int RunAttackOccupy = 9;          // 符文占领城池
    public const int RunAttackWonder = 10;
    public const int RunDefend = 11;             //防御
    public const int RunReinforce = 12;          //驻防
    public const int RunAttackRelic = 13;
    public const int RunAttackAllianceBoss = 14;
    public const int RunAttackWorldBoss = 15;
    public const int RunAttackStronghold = 16;     //攻打要塞
    public const int RunAttackWonderReinforcement = 17;     //攻打奇观集结
    public const int RunAttackCallBoss = 18;       //攻打召唤BOSS
    public const int RunWonderChangeMaster = 19;   // 奇迹战斗后易主
    public const int RunAttackActBoss = 20;        //攻打活动BOSS

    // Battle
    public const int BattleResultFail = 1;
    public const int BattleResultWin = 2;
    public const int BattleResultFinish = 3;

    public const int BattleFov = 30;

    /// <summary>
    /// Battle type codes 1 to 5; by name, the BattleSpeed keys below pair with types 1, 2, 3 and 5,
    /// and type 4 has no key.
    /// </summary>
    public const int BattleTypeArena = 1;          // 内城演武
    public const int BattleTypePushFigure = 2;     // 外城推图
    public const int BattleTypeMonster = 3;        // 怪物
    public const int BattleTypeArenaReport = 4;    // 演武回放
    public const int BattleTypeTestFight = 5;       // 测试战斗
    
    /// <summary>
    /// Report codes skip 3 and 5, so treating them as consecutive indices would leave holes.
    /// </summary>
    public const int FightPlayerReport = 1;    // 战斗
    public const int AtkMonsterReport = 2;     // 攻打野怪
    public const int FightRelicReport = 4;     // 占领部落圣殿
    public const int ScoutReport = 6;          // 普通侦查
    public const int BeScoutReport = 7;        // 被侦查报告
    public const int FarmReport = 8;           // 掠夺
    public const int TransportReport = 9;      // 运输报告
    public const int AtkAllianceMonsterReport = 10;      // 攻打联盟怪
    public const int AtkWorldMonsterReport = 11;      // 攻打世界怪
    public const int AtkStrongholdReport = 12;      // 攻打要塞
    public const int StrongholdGiveTributeReport = 13; //要塞收取税金
    public const int FightGroupReport = 14; // 集结
    public const int HunterCallReport = 15; // 狩猎神召唤boss
    public const int JJCReport = 16; // 竞技场
    
    

    /// <summary>
    /// Static rather than const, so these keys are read at run time and can be reassigned.
    /// </summary>
    public static string BattleSpeedArenaKey = "arenaSpeed";          // 内城演武
    public static string BattleSpeedPushFigureKey = "pushFigureSpeed";     // 外城推图
    public static string BattleSpeedMonsterKey = "monsterSpeed";        // 怪物
    public static string BattleSpeedTestFightKey = "testFightSpeed";

    /// <summary>
    /// 图形品质
    /// </summary>
    public enum GameFrameRateType
    {
        Low,
        Normal,
        High
    };


    public const string StoryBackgroundPath = "Story/Background/";
    public const string StoryHeroPath = "Story/Animation/";
    public const string StoryPrefabUrl = "Story/Prefab/StoryScene_Auto";
    public const string TmpHeroSpine = "Story/Animation/Hero_001";
    /// <summary>
    /// Each guide text has two forms: a path with a leading slash and a .txt extension, and a load
    /// path that has neither the folder prefix nor the extension.
    /// </summary>
    public const string SlgGuideJsonPath = "/ResourcesAssets/Text/slgGuideJson.txt";
    public const string SlgGuideJsonLoadPath = "Text/slgGuideJson";
    
    public const string HeroFightGuideJsonPath = "/ResourcesAssets/Text/heroFightGuideJson.txt";
    public const string HeroFightGuideJsonLoadPath = "Text/heroFightGuideJson";
    
    public const string HeroFightFirst = "Text/heroFightFirst";

    /// <summary>
    /// 战斗相机视角
    /// </summary>
    public static int BattleCameraFov
    {
        get { return BattleFov; }
    }

    /// <summary>
    /// Values start at 1, so default(UiAnimation) is 0 and names no member.
    /// </summary>
    public enum UiAnimation
    {
        HeroFightStar = 1,
        HeroFightBoss = 2,
    }

    public const int PixelsPerUnit = 100;
}
