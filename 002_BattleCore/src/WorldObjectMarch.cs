/*
 * Represents a marching unit, drawn from the prefab that the action-frame config gives for the
 * march's skin. Server WalkRobot data is wrapped in a WalkRobotHelper that supplies world start
 * and end points, map length and timing; SetData and UpdateData rebuild it and redraw the route
 * line. Once the prefab is drawn, ShowMarch sets up MarchControl, facing, animation speed and the
 * current position, which UpdateArmyPos recomputes from the server end time. A nonzero
 * _playFrameType marks an attack display that is never moved along the route.
 */
using Client2server;
using DG.Tweening;
using UnityEngine;

//行军

public class WorldObjectMarch : WorldObjectBase, PoolItem<WalkRobot>
{
    public static WorldDataObjPool<WorldObjectMarch, WalkRobot> Pool =
        new WorldDataObjPool<WorldObjectMarch, WalkRobot>("WorldObjectMarch", 20);


    public WalkRobot ServerData;
    /// <summary>
    /// Rebuilt whenever the server data changes; SetPlayAtkData keeps the previous helper.
    /// </summary>
    private WalkRobotHelper _walkHelper;

    private MarchControl _marchCtl;

    private Vector3 _nowPos;

    /// <summary>
    /// MarchLineMgr handle, 0 after removal.
    /// </summary>
    private uint _marchLineHandle = 0;

    /// <summary>
    /// 0 while marching, 1 after SetPlayAtkData.
    /// </summary>
    public int _playFrameType = 0;

    private Vector2 _marchScale = Vector2.one;

    public WorldObjectMarch()
    {
    }

    public void AfterIntoObjectPool()
    {
        ServerData = null;
        _marchLineHandle = 0;
    }

    public void SetData(WalkRobot serverData)
    {
        _playFrameType = 0;
        ServerData = serverData;
        _walkHelper = new WalkRobotHelper(serverData);
        IsInVision = true;
        PrefabBundlePath = GetPrefabPath();

        if (serverData != null)
        {
            Location = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(ServerData.StartX, ServerData.StartY));
            ShowMarchLine();
        }
    }

    /// <summary>
    /// Returns null when the frame id is missing from DicActionFrame or its path is empty or "0".
    /// With a null path, InstanceGObj draws no prefab.
    /// </summary>
    string GetPrefabPath()
    {
        var trackCarId = MarchControl.GetSkinFrameId(ServerData, _playFrameType);
        if (!Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(trackCarId))
        {
            Debug.LogFormat("{0} 没有在actionFrame表中找到", trackCarId);
            return null;
        }

        var model = Singleton<ConfigManager>.Instance.DicActionFrame[trackCarId];
        if (!string.IsNullOrEmpty(model.tpPrefabPath) && model.tpPrefabPath != "0")
        {
            return model.tpPrefabPath;
        }

        return null;
    }


    public void UpdateData(WalkRobot serverData)
    {
        ServerData = serverData;
        _walkHelper = new WalkRobotHelper(serverData);
        PrefabBundlePath = GetPrefabPath();
        ShowMarchLine();
        UpdateHeroSpeed();
    }


    public void SetPlayAtkData(WalkRobot serverData)
    {
        IsInVision = true;
        _playFrameType = 1;
        ServerData = serverData;
        PrefabBundlePath = GetPrefabPath();
        
        Location = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2((int)ServerData.StartX, (int)ServerData.StartY));
    }


    protected override void AfterInstanceGObj()
    {
        ShowMarch();
    }

    private void ShowMarch()
    {
        var go = ObjTrans.gameObject;
        _marchCtl = go.GetComponent<MarchControl>();
        if (_marchCtl == null)
        {
            _marchCtl = go.AddComponent<MarchControl>();
        }

        _marchCtl.Init(ServerData,_playFrameType);
        _marchCtl.LoadAndPlay();

        //设置朝向
        Location = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(ServerData.StartX, ServerData.StartY));

        if (_playFrameType!=0)
        {
            // An attack display is offset by (0.5, 0.4) and mirrored.
            this.ObjTrans.position = Location + new Vector3(0.5f, 0.4f);
            _marchScale.x = -1;
            this.ObjTrans.transform.localScale = _marchScale;
        }
        else
        {
            // Mirrors horizontally when the route heads left in world space.
            _marchScale.x = (_walkHelper.WorldStartPos.x > _walkHelper.WorldEndPos.x) ? -1 : 1;
            this.ObjTrans.transform.localScale = _marchScale;
        }
        

        UpdateHeroSpeed();

        UpdateArmyPos(-1);
    }

    public void UpdateHeroSpeed()
    {
        if (ObjTrans == null)
            return;
        
        var baseComp = ObjTrans.GetComponent<TpSheetUvComp>();

        if (baseComp == null)
            return;

        // Example: InitialWalkTime 60 over a span of 20 gives speed 3; 120 over 4 gives 30, which
        // is capped at 15.
        float lenTime = (float)(_walkHelper.EndSec - _walkHelper.StartSec);
        float speed = _walkHelper.WalkData.InitialWalkTime / lenTime;

        if (speed > 15)
        {
            speed = 15;
        }

        baseComp.Speed = speed;
    }

    /// <summary>
    /// The old line is removed first, so each march keeps at most one line.
    /// </summary>
    public void ShowMarchLine()
    {
        MarchLineMgr.Instance.RemoveLine(_marchLineHandle);
        _marchLineHandle = 0;

        var lineInfo = new MarchLineMgr.LineInfo();

        lineInfo.StartPos = _walkHelper.WorldStartPos;
        lineInfo.EndPos = _walkHelper.WorldEndPos;

        lineInfo.Color = (MarchControl.GetLineColor(ServerData));
        lineInfo.Speed = MarchControl.GetSpeed(_walkHelper);

        // int.Parse throws if the "goLimitAlive" value is not an integer. IsPart holds only for
        // LineType 0 routes longer than that value.
        bool isLimit = _walkHelper.MapLen > int.Parse(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("goLimitAlive"));

        lineInfo.IsPart = _walkHelper.LineType == 0 && isLimit;

        _marchLineHandle = MarchLineMgr.Instance.AddLine(ref lineInfo);
    }

    public void UpdateArmyPos(double nowTime = -1)
    {
        if (ObjTrans == null || ServerData == null || _playFrameType != 0)
        {
            return;
        }

        if (nowTime == -1)
        {
            nowTime = TimeUtil.Instance.GetTime() / 1000.0;
        }

        // Example: OverTime 100000 ms, now 90 s, CurrentSpeed 2, MapLen 40. The interval is 10.2,
        // the distance 20.4 and the progress 1 - 0.51 = 0.49; Vector3.Lerp clamps progress to
        // 0..1.
        double interval = ((ServerData.OverTime / 1000.0 + 0.2f) - nowTime);
        double tempCurDistance = ServerData.CurrentSpeed * interval;
        float nowFloat = 1 - (float)(tempCurDistance / _walkHelper.MapLen);
        // NaN arises when both the distance left and MapLen are zero; the position is then left
        // unchanged.
        if (float.IsNaN(nowFloat))
        {
            return;
        }

        _nowPos = Vector3.Lerp(_walkHelper.WorldStartPos, _walkHelper.WorldEndPos, nowFloat);
        _nowPos.z = -0.1f;
        this.ObjTrans.transform.position = _nowPos;
    }

    /// <summary>
    /// The route line is removed before the object is pooled.
    /// </summary>
    protected override void BeforeRecover()
    {
        MarchLineMgr.Instance.RemoveLine(_marchLineHandle);
        _marchLineHandle = 0;
        _walkHelper = null;
        Pool.RecoverItem(this);
    }
}
