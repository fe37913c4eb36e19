/*
 * Plays the frame animation of one march unit on the world map and provides static helpers that
 * classify a march and derive its visuals and motion. Init picks a frame id, either a fixed newbie
 * id or one derived from the WalkRobot by GetSkinFrameId. InitAni prepares the child node with a
 * collider and a TpSheetUvComp, and LoadAndPlay then plays that frame. GetLineType sorts a march
 * into own, allied, hostile or other, which GetSkinFrameId and GetLineColor turn into frames and
 * colours. WalkRobotHelper precomputes the endpoints and times that GetSpeed uses.
 */
using UnityEngine;
using System.Collections.Generic;
using Client2server;
using DG.Tweening;


/// <summary>
/// 行军控制
/// </summary>
public class MarchControl : MonoBehaviour
{

    private WalkRobot _walkRobot;
    TpSheetUvComp tpUvComp;
    /// <summary>
    /// Copied from the WalkRobot's WalkOnlyId in Init, or 0 when there is no march.
    /// </summary>
    public long OnlyWalkId;
    private int _playFrameType; //播放动作类型
    private int _newbieframeId;//播放新手动作

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="walkRobot"></param>
    /// <param name="playFrameType"></param>
    public void Init(WalkRobot walkRobot, int playFrameType)
    {
        _newbieframeId = 0;
        _walkRobot = walkRobot;
        _playFrameType = playFrameType;
        if (_walkRobot != null)
        {
            OnlyWalkId = _walkRobot.WalkOnlyId;
        }
        else
        {
            OnlyWalkId = 0;
        }
        InitAni();
    }

    /// <summary>
    /// 初始化新手引导动画
    /// </summary>
    public void Init(int frameId)
    {
        _playFrameType = 0;
        _newbieframeId = frameId;
        if (_walkRobot != null)
        {
            OnlyWalkId = _walkRobot.WalkOnlyId;
        }
        else
        {
            OnlyWalkId = 0;
        }
        InitAni();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void LoadAndPlay()
    {
        int frameId;
        // A nonzero newbie frame id takes priority over the frame derived from the march.
        if (_newbieframeId > 0)
        {
            frameId = _newbieframeId;
        }
        else
        {
            frameId = GetSkinFrameId(_walkRobot, _playFrameType);
        }

        if (!ConfigManager.Instance.DicActionFrame.ContainsKey(frameId))
        {
            Debug.LogFormat("{0} 没有在actionFrame表中找到", frameId);
        }
        else if (tpUvComp != null)
        {
            tpUvComp.Play(null, frameId, true);
        }
    }
  
    /// <summary>
    /// 初始化节点 设置碰撞盒等
    /// </summary>
    void InitAni()
    {
        int frameId;
        if (_newbieframeId > 0)
        {
            frameId = _newbieframeId;
        }
        else
        {
            frameId = GetSkinFrameId(_walkRobot, _playFrameType);
        }
        ActionFrameSt actionFrameSt;
        ConfigManager.Instance.DicActionFrame.TryGetValue(frameId, out actionFrameSt);
        if (actionFrameSt == null)
        {
            return;
        }

        // Returns without setting tpUvComp when there is no child, so LoadAndPlay then only checks
        // the config.
        if (gameObject.transform.childCount < 1)
        {
            return;
        }
        Transform obje = gameObject.transform.GetChild(0);
        if (obje == null)
        {
            Debug.Log("ani 节点为空");
        }
        else
        {
            // The child is renamed to the march id, or to an empty name when there is no march.
            obje.name = _walkRobot == null ? "" : _walkRobot.WalkOnlyId.ToString();
            BoxCollider boxCollider = obje.GetComponent<BoxCollider>();
            if (boxCollider == null)
            {
                boxCollider = obje.gameObject.AddComponent<BoxCollider>();
            }
            // The box collider is enabled only for frame type 0.
            boxCollider.enabled = _playFrameType == 0;
            tpUvComp = obje.gameObject.GetComponent<TpSheetUvComp>();
            // The renderer's material is registered only with a newly added TpSheetUvComp; a
            // reused one keeps what it already has.
            bool isSharedMaterial = false;
            if (tpUvComp == null)
            {
                tpUvComp = obje.gameObject.AddComponent<TpSheetUvComp>();
                isSharedMaterial = true;
            }
            Renderer rd = obje.gameObject.GetComponent<Renderer>();
            if (rd == null)
            {
                return;
            }
            // Init runs on both new and reused components.
            tpUvComp.Init(obje.gameObject, null, TimeModel.Others);
            if (rd.sharedMaterial != null && isSharedMaterial)
            {
                tpUvComp.AddMaterial(actionFrameSt.tpMaterialPath, rd.sharedMaterial);
            }

            GameObjectUtil.Instance.ChangeSortOrder(obje.gameObject, "12", 1);
        }
    }
    
    /// <summary>
    /// Returns 0 when there is no march, and the hero's frame for frame type 1 with a king hero.
    /// Otherwise go selects a RunSkin list, falling back to key 3, and lineType selects the entry.
    /// For example, GoRunType 2 from the player's own alliance becomes go 3, and any other march
    /// with MassId &gt; 0 becomes go 2.
    /// </summary>
    public static int GetSkinFrameId(WalkRobot walkRobot, int frameType)
    {
        /*((1..3 大地图行军动画（1己方，2同盟，3敌方)
            4..6 目的地
            7..9 集结
            10..12 返程
            13..15 资源行军
            16..18 资源返回)*/

        if (walkRobot == null)
        {
            return 0;
        }

        if (frameType == 1 && walkRobot.KingHeroProtoId > 0)
        {
            return Singleton<WorldResMgr>.Instance.GetHeroFrameId(walkRobot.KingHeroProtoId, frameType);
        }

        var frameId = 0;
        var lineType = GetLineType(walkRobot);
        var go = walkRobot.GoRunType;

        //集结类型
        if (walkRobot.GoRunType == 2)
        {
            if (walkRobot.AllianceId == Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id)
                go = 3;
        }
        else if (walkRobot.MassId > 0)
        {
            go = 2;
        }

        List<int> resIds;
        if (MapDefine.RunSkin.ContainsKey(go))
        {
            resIds = MapDefine.RunSkin[go];
        }
        else
        {
            resIds = MapDefine.RunSkin[3];
        }

        if (resIds != null)
        {
            List<int> goRunType;
            // For GoRunType 4 and 5 the list holds two blocks of four: entries 0–3 for the outward
            // trip and 4–7 when IsGetResHome is nonzero. For example, IsGetResHome 1 with lineType
            // 2 picks resIds[6].
            if (walkRobot.GoRunType == 4 || walkRobot.GoRunType == 5)
            {
                //占领收割士兵 or 掠夺士兵去程返程分开处理
                if (walkRobot.IsGetResHome == 0)
                {
                    //去程
                    goRunType = resIds.GetRange(0, 4);
                }
                else
                {
                    goRunType = resIds.GetRange(4, 4);
                }
            }
            else
            {
                goRunType = resIds;
            }

            // GetLineType only returns 0 to 3, so each list, or block of four, needs at least four
            // entries.
            frameId = goRunType[lineType];
        }
        else
        {
            //货车脚底特殊处理英雄底座
            frameId = Singleton<WorldResMgr>.Instance.GetHeroFrameId(walkRobot.KingHeroProtoId, 0);
        }
        return frameId;
    }

    /// <summary>
    /// 根据场景类型给对应的颜色 和 表对应
    /// </summary>
    /// <param name="walkRobot"></param>
    /// <returns></returns>
    public static int GetLineType(WalkRobot walkRobot)
    {
        /*0. 蓝
            1. 自己
            2. 通盟
            3. 敌对（0＝aggro，1＝combat，2＝hostile，3＝dislike)
            4. 临时资源帮助（资源点）*/

        var lineType = 0;
        // The player's own march is 1 regardless of the checks below.
        if (walkRobot.PlayerId == Singleton<CacheMgr>.Instance.Role.PlayerId)
        {
            lineType = 1;
        }
        else
        {
            lineType = 0;
            if (Singleton<CacheMgr>.Instance.Role.MAllianceInfo != null &&
                Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id > 0)
            {
                if (walkRobot.AllianceId == Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id)
                {
                    lineType = 2;
                }

                if (walkRobot.AllianceId != walkRobot.TargetAllianceId)
                {
                    if (Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id == walkRobot.TargetAllianceId)
                    {
                        lineType = 3;
                    }
                }
            }

            // Only a march not yet marked allied or hostile is checked against the player's main
            // city and, through the Lua function GetPosHasMyGroup, against its target tile.
            if (lineType == 0)
            {
                Vector2 pos = Singleton<CacheMgr>.Instance.Role.MainCityPos;
                // Map coordinates are compared exactly with the main city position.
                if ((walkRobot.GotoX == pos.x && walkRobot.GotoY == pos.y) ||
                    (walkRobot.StartX == pos.x && walkRobot.StartY == pos.y && walkRobot.RunType == 8))
                {
                    lineType = 3;
                }
                else
                {
                    bool result =
                        (bool) Singleton<LuaMgr>.Instance.ObjectCallFunc("GetPosHasMyGroup", walkRobot.GotoX, walkRobot.GotoY);
                    if (result)
                    {
                        lineType = 3;
                    }
                }

            }

            if (walkRobot.AllianceId != walkRobot.TargetAllianceId)
            {
                if (Singleton<CacheMgr>.Instance.Role.MAllianceInfo != null &&
                    Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id > 0)
                {
                    if (walkRobot.AllianceId == Singleton<CacheMgr>.Instance.Role.MAllianceInfo.Id)
                    {
                        lineType = 2;
                    }
                }
            }
        }

        return lineType;
    }

    /// <summary>
    /// 获取行军线颜色 根部
    /// </summary>
    /// <param name="walkRobot"></param>
    /// <returns></returns>
    public static Color GetLineColor(WalkRobot walkRobot)
    {
        Color lineColor = MapDefine.LineColorOther;

        //如果是攻方自己；
        var lineType = GetLineType(walkRobot);
        if (lineType == 1)
        {
            lineColor = MapDefine.LineColorMine;
        }
        else if (lineType == 2)
        {
            lineColor = MapDefine.LineColorAlliance;
        }
        else if (lineType == 3)
        {
            lineColor = MapDefine.LineColorEnemy;
        }

        return lineColor;
    }

    /// <summary>
    /// 获取s速度
    /// </summary>
    /// <param name="walkHelper"></param>
    /// <returns></returns>
    public static float GetSpeed(WalkRobotHelper walkHelper)
    {
        float def = 3.34f;
        // The TimeUtil clock is read as milliseconds, which matches the division by 1000 in
        // WalkRobotHelper.
        double cur = TimeUtil.Instance.GetTime() / 1000.0;

        double lessSecond = walkHelper.EndSec - cur;
        //剩余路程以速度计算 
        double lessLen = walkHelper.WalkData.CurrentSpeed * lessSecond;
        //计算当前坐标
        float endPercent = 1 - (float) (lessLen / walkHelper.MapLen);
        // Vector2.Lerp clamps endPercent to 0..1, so a remaining distance longer than MapLen pins
        // the point to the start.
        Vector2 curPos = Vector2.Lerp(walkHelper.WorldStartPos, walkHelper.WorldEndPos, endPercent);
        float lessDis = Vector2.Distance(curPos, walkHelper.WorldEndPos);
        float speed = (float) (lessDis / lessSecond);
        float res = speed * def;
        if (res > 12)
        {
            res = 12;
        }

        return res;
    }
    
    /// <summary>
    /// 世界地图坐标 转 unity坐标
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector2 GetWorldPos(float x, float y)
    {
        //地图坐标 转 世界坐标
        Vector2 mapPos = new Vector2(x, y);
        Vector2 worldPos = MapUtil.Instance.ChangeMapPos2WorldPoint(mapPos);
        //点Y偏移 生成建筑偏移
        float yOffetY = 0.5f;
        int wonderId = WonderHelper.Instance.GetNpcTileId(mapPos);
        if (wonderId > 0)
        {
            yOffetY = 0;
        }

        worldPos = worldPos + new Vector2(0, yOffetY);
        return worldPos;
    }
}

/// <summary>
/// Snapshot of one march, computed once in the constructor: its endpoints in map and world space,
/// their distances, its start and end times in seconds, and its line type.
/// </summary>
public class WalkRobotHelper
{
    /// <summary>
    /// 世界坐标
    /// </summary>
    public Vector2 WorldStartPos;
    public Vector2 WorldEndPos;
    public float WorldLen;

    /// <summary>
    /// 世界地图坐标
    /// </summary>
    public Vector2 MapStartPos;
    public Vector2 MapEndPos;
    public float MapLen;
    
    /// <summary>
    /// 行军时间秒
    /// </summary>
    public double StartSec;
    public double EndSec;
    public int LineType;

    public WalkRobot WalkData;

    public WalkRobotHelper(WalkRobot walk)
    {
        // A null march leaves every field at its default, including WalkData, which GetSpeed
        // reads.
        if (walk == null)
            return;
        WalkData = walk;
        MapStartPos = new Vector2(walk.StartX, walk.StartY);
        MapEndPos = new Vector2(walk.GotoX, walk.GotoY);
        MapLen = Vector2.Distance(MapStartPos, MapEndPos);

        WorldStartPos = MarchControl.GetWorldPos(walk.StartX, walk.StartY);
        WorldEndPos = MarchControl.GetWorldPos(walk.GotoX, walk.GotoY);
        WorldLen = Vector2.Distance(WorldStartPos, WorldEndPos);

        // StartTime and OverTime are divided by 1000, from milliseconds to seconds, so EndSec is
        // on the same scale as GetSpeed's clock.
        StartSec = walk.StartTime / 1000.0;
        EndSec = walk.OverTime / 1000.0;

        LineType = MarchControl.GetLineType(walk);
    }
}
