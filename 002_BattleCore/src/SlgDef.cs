/*
 * Holds the shared numbers and helpers of a two-sided battle scene as static members of SlgDef:
 * army type ids, effect and sound-config keys, formation lookups, camera and stop tuning, random
 * rolls and path geometry. The position lookups read point lists from a FormationSt or SoldierSt
 * passed in, and most of them turn an out-of-range index into Vector3.zero. Most tuning getters
 * read the live SlgArgs.instance and use the private constants only while it is null.
 * BulletConfigVo is a plain data holder for a projectile.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SlgDef
{
    public enum ModelType : int
    {
        Spine = 1,
        D3Obj = 2,
        Frame = 3
    }
    /// <summary>
    /// The values don't follow declaration order: sorted by value, the steps run DefTalk1,
    /// AtkTalk1, DefTalk2, DefTalk3, AtkTalk2.
    /// </summary>
    public enum TalkStep : int
    {
        DefTalk1 = 1,
        AtkTalk1 = 2,
        DefTalk2 = 3,
        AtkTalk2 = 5,
        DefTalk3 = 4,
    }
    /// <summary>
    /// 士兵层 碰撞建议关闭
    /// </summary>
    public const string SoldierLayer = "Soldier";
    /// <summary>
    /// Dead units get a lower sorting order than living ones (-1 against 0), so they draw
    /// underneath them.
    /// </summary>
    public const int c_sortingOrder_Dead = -1;
    public const int c_sortingOrder_Normal = 0;
    public const int ArmyType_Bat = 1;
    public const int ArmyType_Sh = 2;
    public const int ArmyType_Kn = 3;
    public const int ArmyType_Tank = 4;
    public const int ArmyType_NuChe = 5;
    public const int ArmyType_RockStoneMan = 7;
    /// <summary>
    /// Wall sits far above the troop type ids and has no case in GetTroopPos. Its value 100 is also
    /// the roll range in RandomBool.
    /// </summary>
    public const int ArmyType_Wall = 100;
    public const int HaveWallFormationId = 1;
    public const int NoWallFormationId = 2;
    public const string PoolSlg = "slg";
    public const int BufEffId = 101;
    public const int HitEffectId = 114;
    public const int SpeedLine = 103;
    public const int WallFailEffId = 108;
    public const float m_fDefDis = 20f;
    public const float m_fShootRange = 9999f;
    public const string c_CorpsBattleSEConfigMove = "corpsBattleSEConfigMove";
    public const string c_CorpsBattleSEConfigAddBuff = "corpsBattleSEConfigAddBuff";
    public const string c_CorpsBattleSEConfigFightUI = "corpsBattleSEConfigFightUI";
    public const string c_CorpsBattleSEConfigWallFellDown = "corpsBattleSEConfigWallFellDown";
    public const string c_CorpsBattleSEConfigCheer = "corpsBattleSEConfigCheer";
    public const string c_CorpsBattleSEConfigDrawing = "corpsBattleSEConfigDrawing";
    public const string c_CorpsBattleSEConfigCount = "corpsBattleSEConfigCount";
    public const string c_CorpsBattleSEConfigWin = "corpsBattleSEConfigWin";
    public const string c_CorpsBattleSEConfigLose = "corpsBattleSEConfigLose";
    public const string c_CorpsBattleSEConfigSiegeByMelee = "corpsBattleSEConfigSiegeByMelee";
    public const string c_HeroBattleStartSE = "heroBattleStartSE";
    private const float c_fWinMaxSpeed = 3f;
    private const float c_fStopLeft = -40f;
    private const float c_fStopRight = 40f;
    private const float c_fDeadDelay = 1f;
    private const float c_fNormalFov = 60f;
    private const float c_fCloseFov = 30f;
    private const float c_fKnightStarFovT = 1f;
    private const float c_fKnightEndFovT = 3f;
    private const float c_fKnightStarFovDelay = 1f;
    private const float c_fCameraWaitTroop = -8f;
    private const float c_fKnightCamOffset = 0f;
    private const float c_fWallRightTroopHeroPos = 97.5f;
    private const float c_fRightTroopHeroPos = 55f;


    public static int ArmyTroopNum
    {
        // Read from the basic config on every access, with no caching. int.Parse throws
        // FormatException if the "SameTroopNum" value is not an integer.
        get { return int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("SameTroopNum")); }
    }
    public static float s_fRotationX = 32f;
    public static Vector3 s_v3StopLeftCenter = new Vector3(-50f, 0, 3);
    public static Vector3 s_v3StopRightCenter = new Vector3(50f, 0, 3);
    private static float c_fInitXDis = 40f;
    private static float c_fInitWallxDis = 26f;
    private static float c_fInitwallHeroX = 20f;
    private static Vector3 s_v3InitCameraAngle = new Vector3(32f, 0, 0);
    private static Vector3 s_v3InitCameraPos = new Vector3(0,12.6f,-17.9f);

    #region 布阵对应坐标
    /// <summary>
    /// 获得英雄坐标
    /// </summary>
    /// <param name="isLeft">英雄在左侧还是右侧</param>
    /// <param name="index">英雄索引（左侧0-5，右侧0-3）</param>
    /// <param name="formation">布阵信息</param>
    /// <returns></returns>
    public static Vector3 GetHeroPos(bool isLeft, int index, FormationSt formation)
    {
        Vector3 v3 = Vector3.zero;
        // Left heroes come from heroLeft only while index is within its count. Any other call,
        // including a left index past that count, indexes heroRight directly, so index must then
        // be valid for heroRight.
        if (isLeft && formation.heroLeft.Count > index)
        {
            v3 = (Vector3)formation.heroLeft[index];
        }
        else
        {
            v3 = (Vector3)formation.heroRight[index];
        }
        return v3;
    }
    public static Vector3 GetHeroWallPos(bool isLeft, int index, FormationSt formation)
    {
        Vector3 v3 = Vector3.zero;
        // Only right-side heroes have wall positions. A left-side call, or an index past
        // heroInWallRight's count, returns Vector3.zero.
        if (!isLeft && formation.heroInWallRight.Count > index)
        {
            v3 = (Vector3)formation.heroInWallRight[index]; 
        }
        return v3;
    }
    /// <summary>
    /// 获得部队坐标
    /// </summary>
    /// <param name="left">部队是否在左侧</param>
    /// <param name="armyType">兵种类型</param>
    /// <param name="sameArmyTypeIndex">同类兵种的索引</param>
    /// <param name="formation">阵型配置</param>
    /// <returns></returns>
    public static Vector3 GetTroopPos(bool left, int armyType, int sameArmyTypeIndex, FormationSt formation)
    {
        Vector3 v3 = Vector3.zero;
        List<Vector3_Float> vl = null;
        // Bat reads infantry, Sh archers, Kn cavalry and Tank slings. NuChe and RockStoneMan exist
        // only on the right, so a left call for them leaves vl null and returns Vector3.zero.
        // ArmyType_Wall or any unknown type does the same.
        switch (armyType)
        {
            case ArmyType_Bat:
                vl = left ? formation.infantryLeft : formation.infantryRight;
                break;
            case ArmyType_Kn:
                vl = left ? formation.cavalryLeft : formation.cavalryRight;
                break;
            case ArmyType_Sh:
                vl = left ? formation.archerLeft : formation.archerRight;
                break;
            case ArmyType_Tank:
                vl = left ? formation.slingLeft : formation.slingRight;
                break;
            case ArmyType_NuChe:
                vl = left ? null : formation.trapNuCheRight;
                break;
            case ArmyType_RockStoneMan:
                vl = left ? null : formation.trapRockManRight;
                break;
        }
        if (vl != null)
        {
            if (vl.Count > sameArmyTypeIndex)
            {
                v3 = (Vector3)vl[sameArmyTypeIndex];
            }
        }

        return v3;
    }
    /// <summary>
    /// 获得兵的相对位置
    /// </summary>
    /// <param name="left">部队是否在左侧</param>
    /// <param name="soldierIndex">兵的索引</param>
    /// <param name="soliderConf">兵种配置</param>
    /// <returns></returns>
    public static Vector3 GetSoldierPosInTroop(bool left, int soldierIndex, SoldierSt soliderConf)
    {
        Vector3 v3 = Vector3.zero;
        if (soliderConf.soldierPos.Count > soldierIndex)
        {
            // Soldier offsets are stored for the left side, and the right side mirrors x. For
            // soldierPos (2, 0, 1) a left troop gets (2, 0, 1) and a right troop (-2, 0, 1). An
            // index past the list gives Vector3.zero.
            v3 = v3 + new Vector3((left ? 1 : -1) * soliderConf.soldierPos[soldierIndex].x, soliderConf.soldierPos[soldierIndex].y, soliderConf.soldierPos[soldierIndex].z);
        }
        return v3;
    }

    #endregion

    /// <summary>
    /// 获取模型渲染角度
    /// </summary>
    /// <param name="mt"></param>
    /// <returns></returns>
    public static Vector3 GetRenderAngle(ModelType mt)
    {
        // 3D models get no tilt. Spine and Frame models are pitched about X to the live camera
        // angle's x, or to s_fRotationX (32) when SlgArgs is absent.
        if (mt == ModelType.D3Obj)
            return Vector3.zero;
        else if (SlgArgs.instance == null)
            return new Vector3(s_fRotationX, 0f, 0f);
        else
            return new Vector3(SlgArgs.instance.CameraAnlge.x, 0f, 0f);
    }
    /// <summary>
    /// 获取方向
    /// </summary>
    /// <param name="bLeft"></param>
    /// <returns></returns>
    public static Vector3 GetDirByBLeft(bool bLeft)
    {
        return bLeft ? Vector3.left : Vector3.right;
    }
    /// <summary>
    /// 得到一个在xoz平面内的矢量
    /// </summary>
    /// <param name="tV3"></param>
    /// <param name="mV3"></param>
    /// <returns></returns>
    public static Vector3 GetHorV3(Vector3 tV3, Vector3 mV3)
    {
        // Keeps x from tV3 and y and z from mV3, so GetHorV3((5,9,9),(0,1,3)) gives (5,1,3).
        return new Vector3(tV3.x, mV3.y, mV3.z);
    }
    public static Vector3 GetHorV3(float x, Vector3 yz)
    {
        return new Vector3(x, yz.y, yz.z);
    }
    /// <summary>
    /// 获取随机值
    /// </summary>
    /// <param name="PCT"></param>
    /// <returns></returns>
    public static bool RandomBool(int PCT)
    {
        // Range(0, 100) returns 0..99, so the check is true for PCT of 100 values. PCT 0 never
        // succeeds, and PCT 100 or more always succeeds.
        return UnityEngine.Random.Range(0, ArmyType_Wall) < PCT;
    }
    /// <summary>
    /// 获取伤害随机值
    /// </summary>
    /// <param name="star"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public static int RandomInt(int star, int end)
    {
        // Unity's integer Range excludes end, so RandomInt(1, 5) yields 1 to 4. The float overload
        // below includes both ends.
        return UnityEngine.Random.Range(star, end);
    }
    public static float RandomFloat(float star, float end)
    {
        return UnityEngine.Random.Range(star, end);
    }
    /// <summary>
    /// 通过路径得到预制体名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetPrefabNameByPath(string path)
    {
        // Takes everything after the last '/'. For "a/b/Hero" LastIndexOf is 3, so start 4 and
        // length 8 - 3 - 1 = 4 give "Hero". With no '/', LastIndexOf is -1 and the whole path is
        // returned.
        return path.Substring(path.LastIndexOf('/') + 1, path.Length - path.LastIndexOf('/') - 1);
    }
    /// <summary>
    /// 获得一个立方体中心的坐标集
    /// </summary>
    /// <param name="result"></param>
    /// <param name="c"></param>
    /// <param name="fWide"></param>
    /// <param name="fLong"></param>
    /// <param name="pointNum"></param>
    public static void GetCubPoint(List<Vector3> result, Vector3 c, float fWide, float fLong, int pointNum)
    {
        // A list created here stays local to this method, so the caller sees the points only when
        // it passes its own non-null list.
        if (result == null)
        {
            result = new List<Vector3>();
        }
        result.Clear();
        // Column and row counts keep the ratio fWide : fLong with a product near pointNum, so
        // fWide and fLong must be nonzero. With fWide = fLong = 4 and pointNum = 9, both counts
        // are ceil(sqrt(9)) = 3.
        var fWideNum = (int)Mathf.Ceil(Mathf.Sqrt((fWide * pointNum) / fLong));
        var fLongNum = (int)Mathf.Ceil(Mathf.Sqrt((fLong * pointNum) / fWide));
        // The loops run from -n/2 through n/2 with integer division. An odd count gives exactly n
        // steps (3 gives -1, 0, 1, offsets -4/3, 0, 4/3 around c). An even count gives n + 1 steps
        // (4 gives -2 to 2, so 25 points for pointNum 16).
        for (int i = -fWideNum / 2; i < fWideNum / 2 + 1; ++i)
        {
            for (int j = -fLongNum / 2; j < fLongNum / 2 + 1; ++j)
            {
                result.Add(c + new Vector3(i * fWide / fWideNum, 0, j * fLong / fLongNum));
            }
        }
    }

    #region SlgArgs
    public static float WallRightTroopHeroPos
    {
        get { return c_fWallRightTroopHeroPos; }
    }
    public static float RightTroopHeroPos
    {
        get { return c_fRightTroopHeroPos; }
    }
    public static float NormalFov
    {
        get { return SlgArgs.instance == null ? c_fNormalFov : SlgArgs.instance.NormalFov; }
    }
    public static float CloseFov
    {
        get { return SlgArgs.instance == null ? c_fCloseFov : SlgArgs.instance.CloseFov; }
    }
    /// <summary>
    /// Ignores SlgArgs and returns the 60 default FOV, even when NormalFov is tuned.
    /// </summary>
    public static float EndFov
    {
        get { return c_fNormalFov; }
    }
    public static float KnightStarFovT
    {
        get { return SlgArgs.instance == null ? c_fKnightStarFovT : SlgArgs.instance.KnightStarFovT; }
    }
    public static float KnightEndFovT
    {
        get { return SlgArgs.instance == null ? c_fKnightEndFovT : SlgArgs.instance.KnightEndFovT; }
    }
    public static float KnightStarFovDelay
    {
        get { return SlgArgs.instance == null ? c_fKnightStarFovDelay : SlgArgs.instance.KnightStarFovDelay; }
    }

    public static float DelayDead
    {
        get { return SlgArgs.instance == null ? c_fDeadDelay : SlgArgs.instance.deadDelay; }
    }

    public static float CameraWaitTroopOffset
    {
        get { return SlgArgs.instance == null ? c_fCameraWaitTroop : SlgArgs.instance.CameraWaitTroop; }
    }
    public static float CameraHaveWallWaitTroop
    {
        // Unlike most getters here that read SlgArgs, this one has no fallback, so
        // SlgArgs.instance must exist.
        get { return SlgArgs.instance.CameraWaitTroopHaveWall; }
    }
    public static float KnightCamOffset
    {
        get { return SlgArgs.instance == null ? c_fKnightCamOffset : SlgArgs.instance.CameraKnightOffset; }
    }
    public static float KnightStarCamOffset
    {
        get { return -3; }
    }
    public static Vector3 CameraInitPos
    {
        get { return SlgArgs.instance == null ? s_v3InitCameraPos : SlgArgs.instance.CameraPosYZ; }
    }
    public static Vector3 CameraInitAngle
    {
        get { return SlgArgs.instance == null ? s_v3InitCameraAngle : SlgArgs.instance.CameraAnlge; }
    }
    public static float LeftStop
    {
        get { return SlgArgs.instance == null ? c_fStopLeft : SlgArgs.instance.LeftStop; }
    }
    public static float RightStop
    {
        get { return SlgArgs.instance == null ? c_fStopRight : SlgArgs.instance.RightStop; }
    }
    public static float RightStopHaveWall
    {
        // Fixed at 140 whatever SlgArgs holds. GetWinPos and GetHeroWinPos use it as the right
        // stop when a wall is present.
        get { return 140f; }
    }
    public static float WinMaxSpeed
    {
        get { return SlgArgs.instance == null ? c_fWinMaxSpeed : SlgArgs.instance.WinMaxSpeed; }
    }
    public static float HeroStopWallFront
    {
        // Like CameraHaveWallWaitTroop, this needs SlgArgs.instance to exist, since there is no
        // default.
        get { return SlgArgs.instance.HeroStopWallFront; }
    }
    public static Vector3 GetWinPos(bool isLeft, bool haveWall)
    {
        // isLeft sends the unit to the right stop: RightStopHaveWall (140) with a wall, otherwise
        // RightStop (default 40). Otherwise it goes to LeftStop - 21, which is -61 with the
        // default -40.
        return new Vector3(isLeft ? (haveWall ? (RightStopHaveWall) : RightStop) : LeftStop - 21f, 0, 0);
    }
    public static Vector3 GetHeroWinPos(bool isLeft,int index,bool haveWall)
    {
        // Heroes stop 15 beyond the same stop line: x 55 on the left by default, 155 with a wall,
        // and -55 on the right.
        Vector3 result = new Vector3(isLeft ? ((haveWall ? (RightStopHaveWall) : RightStop) + 15f) : LeftStop - 15f, 0, 0);
        result.z = 8.5f;
        float step = 4;
        // index is treated as 1-based. After the decrement, even values shift toward +x and odd
        // values toward -x by 4 per pair, so indexes 1 to 5 land at offsets 0, -4, +4, -8, +8.
        // Index 0 becomes -1, whose C# remainder is -1, and CeilToInt(-0.5) is 0, so it also lands
        // at offset 0.
        index--;
        float half = index % 2 == 0 ? 1 : -1;
        float k = Mathf.CeilToInt(index / 2f) * step * half;
        result.x = result.x + k;
        return result;
    }
    #endregion  
    public static List<Vector3> GetParabolaPath(Vector3 s,Vector3 e,float h,float maxh =0)
    {
        List<Vector3> result = new List<Vector3>();
        var distance = Vector3.Distance(s, e);
        // lineV is horizontal and perpendicular to the travel direction. Rotating the direction 90
        // degrees about it gives up90, a unit normal to the path in its vertical plane, which
        // points straight up for any level path.
        var lineV = Vector3.Cross((e-s).normalized,Vector3.up);
        Quaternion quaternion = Quaternion.AngleAxis(90, lineV);
        var up90 = quaternion * (e - s).normalized;
        // h is a height-to-distance ratio, capped by maxh unless maxh is 0. From (0,0,0) to
        // (10,0,0) with h = 0.5 the peak height is 5, or 3 with maxh = 3.
        float realH = h * distance;
        if (maxh != 0)
        {
            realH = Mathf.Min(realH, maxh);
        }
        var centerP = (e - s) / 2 + s;
        centerP += up90 * realH;

        // The quarter points rise to 0.7 of the peak. Uncapped, that example returns five points:
        // s, (2.5,3.5,0), (5,5,0), (7.5,3.5,0) and e.
        var centerC = (e - s) / 4 + s;
        centerC += up90 * realH * 0.7f;

        var centerD = (e - s) / 4 * 3 + s;
        centerD += up90 * realH * 0.7f;
        List<Vector3> points = new List<Vector3>() {s,  centerC, centerP,centerD, e };
        return points;
    }
}

/// <summary>
/// Plain per-bullet settings: travel speed, effect ids for the model and for arrival, and the
/// launcher's position and angle.
/// </summary>
public class BulletConfigVo
{
    public float speed;
    public int arrivalEffectId;
    public int modelEffectId;
    public Vector3 pos;       //弹筒的位置
    public Vector3 angle;   //弹筒的角度
}
