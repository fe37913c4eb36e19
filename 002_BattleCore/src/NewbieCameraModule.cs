/*
 * Drives the camera of the newbie map scene. Init finds the camera rig and measures the offset
 * from the rig to the map point it looks at. It also takes the map's world-space bounds. OnUpdate
 * then keeps the NewbieMap module's center cell in step with the rig and lets leftover drag
 * momentum glide the view. Scripted newbie steps call StartAutoMove, DoTweenFar and StartBattle
 * with comma-separated string parameters, and each reports back through NewbieAuto.StepFinish when
 * its tween or timer ends. StartBattle builds march lines from scene markers, keeps them in
 * MapMarchs and moves them on a repeating timer.
 */
using game.main;
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class NewbieCameraModule : BaseModule
{
    private Transform _cameraRootTrans = null;
    public Camera MapCamera = null;
    /// <summary>
    /// World vector from the looked-at map point to the camera root; adding it to a map point gives
    /// the rig position that centers that point.
    /// </summary>
    private Vector3 _camOffset;
    private GameObject _centerAnchor;

    private Vector2 _downScreenPos;
    private bool _press = false;
    private bool _downHitUi = false;
    private Vector3 _lastScreenPos= Vector3.zero;
    /// <summary>
    /// Pointer travel in screen pixels below which a release counts as a click rather than a drag.
    /// </summary>
    private float _ignoreClick = 20;
    private float _elasticChangeSpeed = 0.3f;

    //以屏幕坐标为基准的屏幕2World坐标系数
    private Vector2 _screen2WorldParam;

    //以屏幕坐标为基准的边界
    private Vector3 _borderTop;
    private Vector3 _borderRight;
    private Vector3 _borderBottom;
    private Vector3 _borderLeft;

    /// <summary>
    /// Scaled drag velocity, built up in Drag and spent after release to glide the map.
    /// </summary>
    private Vector3 _momentum = Vector3.zero;
    private float _momentumAmount = 35;
    private DOTweenPath _camTweener = null;
    private DOTweenVisualManager _camTweenerManager = null;


    /// <summary>
    /// Marches keyed by NewbieRunData.WalkOnlyId; adding an existing id updates that entry instead
    /// of adding a new one.
    /// </summary>
    public Dictionary<long, WorldObjectMarchNewbie> MapMarchs;//新手行军 


    public override void OnInit()
    {
        
    }

    public void Init()
    {
        MapMarchs = new Dictionary<long, WorldObjectMarchNewbie>();
        MapCamera = GameObject.Find("CameraRoot/CameraMain").GetComponent<Camera>();
        _cameraRootTrans = GameObject.Find("CameraRoot").transform;
        // World span of 1.8 screen pixels on each axis; Drag multiplies pixel deltas by it, so a
        // 10-pixel drag moves the center by the world span of 18 pixels.
        _screen2WorldParam = Screen2WorldPoint(new Vector2(1.8f, 1.8f)) - Screen2WorldPoint(new Vector2(0, 0));
        _camTweener = _cameraRootTrans.GetComponent<DOTweenPath>();
        _camTweener.onComplete.AddListener(OnCameraFinish);
        _camTweenerManager = _cameraRootTrans.GetComponent<DOTweenVisualManager>();

        Vector3 heightPos = GameObject.Find("CameraRoot/Cube").transform.localPosition;
        // Only the cube's local depth is kept, so the point lies on the root's own z axis at the
        // cube's distance.
        heightPos.x = heightPos.y = 0;
        heightPos = _cameraRootTrans.TransformPoint(heightPos);

        _centerAnchor = new GameObject("center");
        _centerAnchor.transform.parent = _cameraRootTrans;
        _centerAnchor.transform.position = heightPos;

        _camOffset = _cameraRootTrans.position - heightPos;

        // Only the y of the top and bottom corners and the x of the left and right corners are
        // read later, which gives an axis-aligned box around the map.
        _borderTop = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(0, 0));
        _borderBottom = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(Singleton<LoaderHelper>.Instance.m_MapMaxX - 1, Singleton<LoaderHelper>.Instance.m_MapMaxY - 1));
        _borderLeft = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(0, Singleton<LoaderHelper>.Instance.m_MapMaxY - 1));
        _borderRight = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(Singleton<LoaderHelper>.Instance.m_MapMaxX - 1, 0));
    }

    public override void OnUpdate()
    {
        if (Singleton<GameStageMachine>.Instance.GetCurStageType != GameStageType.Newbie||!Singleton<GameStageMachine>.Instance.GetCurStage().IsLoadSceneDone) return;

        // AutoMove runs first so that the inertia step reads a MapCenterPix already synced to any
        // tweened rig move.
        AutoMove();

        CheckMoveInertia();
    }

    /// <summary>
    /// 检查移动的惯性
    /// </summary>
    private void CheckMoveInertia()
    {
        if (!_press)
        {
            if (_momentum.magnitude > 1f)
            {
                // SpringDampen updates _momentum through ref; the returned vector divided by 20 is
                // subtracted like a drag offset, so a returned (40, 20) shifts the center by (-2,
                // -1).
                var momentum = MapUtil.SpringDampen(ref _momentum, 9f, Time.unscaledDeltaTime) ;

                Vector2 mapCenter = Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPix-new Vector2(momentum.x/20,momentum.y/20);
                SwitchLocation(mapCenter);
            }
            else
            {
                // Below magnitude 1 the glide stops and the remainder is dropped.
                _momentum = Vector3.zero;
            }
        }
        else
        {
            // While held, momentum is damped harder (15 against 9), so mostly recent drag motion
            // is left at release.
            MapUtil.SpringDampen(ref _momentum, 15f, Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// 按下执行
    /// </summary>
    /// <param name="pressed"></param>
    private void Press(bool pressed)
    {
        _press = pressed;

        if (pressed)
        {
            _downScreenPos = Input.mousePosition;
            _momentum = Vector3.zero;
        }
        else
        {
            // Example: a release 12 pixels from the press point is under 20 and counts as a click;
            // 25 pixels does not.
            if (Vector2.Distance(_downScreenPos, Input.mousePosition) < _ignoreClick)
            {
                Click();
            }
        }
    }

    /// <summary>
    /// 自动移动
    /// </summary>
    private void AutoMove()
    {
        if(_cameraRootTrans==null)return;
        //记录地图屏幕中心位置
        //更新屏幕中心点
        Vector3 midPos = _cameraRootTrans.position - _camOffset;
        // Syncs map state when the rig was moved by something other than SwitchLocation; outside
        // the bounds nothing changes.
        if (midPos.y <= _borderTop.y && midPos.y >= _borderBottom.y && midPos.x >= _borderLeft.x && midPos.x <= _borderRight.x)
        {
            var curCenterPix = Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPix;
            // Moves under 2 world units are skipped; the Vector2 conversion drops z before
            // measuring.
            if (Vector2.Distance(midPos, curCenterPix) > 2f)
            {
                Vector2 centerPos =Singleton<MapUtil>.Instance.ChangeWorldPoint2MapPos(midPos);;
                // The map is redrawn only when the center enters a different cell, not every
                // frame.
                if (!Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPos.Equals(centerPos))
                {
                    Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPos = centerPos;
                    Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPix = midPos;
                    Singleton<ModuleMgr>.Instance.NewbieMap.DrawBigMap(false);
                }
                
            }
        }
    }

    private void Drag()
    {
        var v3 = Input.mousePosition;
        var delta = v3 - _lastScreenPos;
        // Lerping at 0.67 toward momentum + delta * 0.35 adds 0.2345 * delta, so a 10-pixel move
        // adds 2.345.
        _momentum = Vector3.Lerp(_momentum, _momentum + delta * (0.01f * _momentumAmount), 0.67f);
        
        Vector2 moveParam = new Vector2((v3.x - _lastScreenPos.x) * _screen2WorldParam.x, (v3.y - _lastScreenPos.y) * _screen2WorldParam.y);
                // Subtracting the offset makes the map follow the pointer.
                Vector2 to = Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPix - moveParam;

        SwitchLocation(to);
    }

    private void Click()
    {
        Vector2 pos = Screen2WorldPoint(Input.mousePosition);
        var center = Singleton<MapUtil>.Instance.ChangeWorldPoint2MapPos(pos);
    }

    public void SwitchLocation(Vector3 pos)
    {
        //边界控制
        if (pos.y > _borderTop.y || pos.y < _borderBottom.y || pos.x < _borderLeft.x || pos.x > _borderRight.x)
        {
            return;
        }

        Vector2 centerPos = Singleton<MapUtil>.Instance.ChangeWorldPoint2MapPos(pos);
        // MapCenterPix changes on every accepted call; the cell and the redraw change only when
        // the cell differs.
        Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPix = pos;
        if (Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPos != centerPos)
        {
            Singleton<ModuleMgr>.Instance.NewbieMap.MapCenterPos = centerPos;
            Singleton<ModuleMgr>.Instance.NewbieMap.DrawBigMap(false);
        }
        // The depth is zeroed so the rig's z comes from _camOffset alone.
        pos.z = 0;
        _cameraRootTrans.position = pos + _camOffset;
    }

    /// <summary>
    /// 将屏幕点映射到world
    /// </summary>
    public Vector3 Screen2WorldPoint(Vector2 pos)
    {
        Vector3 mapPos = MapCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y));
        return mapPos;
    }

    /// <summary>
    /// 获取摄像机根节点
    /// </summary>
    /// <returns></returns>
    public Transform GetCameraRoot()
    {
        return _cameraRootTrans;
    }
    
    public static void ShowLog(string str)
    {
        Debug.Log("[新手小剧情]---------"+str);
    }

    /// <summary>
    /// 开始自动移动
    /// </summary>
    /// <param name="param"></param>
    public void StartAutoMove(string param)
    {
        ShowLog("开始自动移动摄像机");
        // When the path tween on the root ends, the onComplete listener added in Init calls
        // OnCameraFinish, which finishes the step.
        _camTweenerManager.enabled = true;
    }

    /// <summary>
    /// 移动到指定高度
    /// </summary>
    /// <param name="param"></param>
    public void DoTweenFar(string param)
    {
        // Expects "seconds,size"; for example "1.5,12" tweens orthographicSize from its current
        // value to 12 over 1.5 seconds.
        if(string.IsNullOrEmpty(param))return;
        string[] args = param.Split(',');
        if(args.Length<2)return;
        float midOrtho = MapCamera.orthographicSize;
        // Invariant culture keeps the dot as the decimal separator on any device locale; text that
        // is not a number throws.
        float needSec = float.Parse(args[0], CultureInfo.InvariantCulture);
        float farValue = float.Parse(args[1], CultureInfo.InvariantCulture);
        ShowLog("调整摄像机高度");
        // SetUpdate(true) runs the tween on unscaled time, so it still plays with Time.timeScale
        // at 0.
        DOTween.To(()=>midOrtho,x=>MapCamera.orthographicSize=x,farValue,needSec).SetEase(Ease.Linear).SetUpdate(true).OnComplete(OnFarFinish);
    }

    private void OnCameraFinish()
    {
        ShowLog("摄像机移动结束");
        Singleton<ModuleMgr>.Instance.NewbieAuto.StepFinish();
    }
    
    /// <summary>
    /// 调整摄像机高度-结束
    /// </summary>
    public void OnFarFinish()
    {
        ShowLog("调整摄像机高度-结束");
        Singleton<ModuleMgr>.Instance.NewbieAuto.StepFinish();
    }
    
    /// <summary>
    /// 开始战斗
    /// </summary>
    /// <param name="param"></param>
    public void StartBattle(string param)
    {
        // An empty parameter returns before the map is shown, but fewer than three values return
        // after it.
        if(string.IsNullOrEmpty(param))return;
        Singleton<ModuleMgr>.Instance.NewbieMap.SwitchNewbieMapActive(true);
        string[] args = param.Split(',');
        if(args.Length<3)return;
        InitPos(args[0],args[1]);
        // Removing first stops repeated calls from registering OnUpdateWalk twice; -1 repeats
        // until OnUpdateWalk removes itself.
        Timers.inst.Remove(OnUpdateWalk);
        Timers.inst.Add(0.02f, -1, OnUpdateWalk);
        
        // Three values are checked above, so the parameter needs the
        // format "type,seconds,delay". The step finishes after the delay, and the map is hidden at
        // seconds+delay+1.
        Timers.inst.Add(float.Parse(args[2], CultureInfo.InvariantCulture), 1, a =>
        {
            // The step is not finished if the stage has left newbie mode by the time the delay
            // ends.
            if (GameLuaCaller.GetStageType() != GameStageType.Newbie) return;
            Singleton<ModuleMgr>.Instance.NewbieAuto.StepFinish();
        });
        // With "1,5,2" the step finishes at 2 seconds and the map is hidden at 8 seconds.
        Timers.inst.Add(float.Parse(args[1], CultureInfo.InvariantCulture)+float.Parse(args[2], CultureInfo.InvariantCulture)+1, 1, a =>
        {
            Singleton<ModuleMgr>.Instance.NewbieMap.SwitchNewbieMapActive(false);
        });
        
    }
    
    public void AddWorldMarch(NewbieRunData newbieRun)
    {
        if (MapMarchs.ContainsKey(newbieRun.WalkOnlyId))
        {
            WorldObjectMarchNewbie marchNewbie = MapMarchs[newbieRun.WalkOnlyId];
            // An existing entry takes the new data only if it already holds run data; otherwise
            // only a warning is logged.
            if(marchNewbie.NewbieRun!=null)
                marchNewbie.SetData(newbieRun);
            else
            {
                Debug.LogWarningFormat("添加行军线，重复编号:{0}",newbieRun.WalkOnlyId);
            }
        }
        else
        {
            WorldObjectMarchNewbie march = WorldObjectMarchNewbie.Pool.GetItem(newbieRun);
            march.InstanceGObj();
            MapMarchs.Add(newbieRun.WalkOnlyId, march);
            
        }
    }

    private List<NewbieRunData> _walkList;
    private void OnUpdateWalk(object x)
    {
        // Ticks do nothing until InitPos has built the list.
        if (_walkList == null) return;
        if(GameLuaCaller.GetStageType() != GameStageType.Newbie)
        {
            // Leaving the newbie stage unregisters this timer, ending the endless repeat set in
            // StartBattle.
            Timers.inst.Remove(OnUpdateWalk);
            return;
        }
        // GetTime is in milliseconds (CreateWalkLineData adds seconds * 1000 to it), so this gives
        // seconds for UpdateArmyPos.
        double curSec = Singleton<TimeUtil>.Instance.GetTime()/1000.0;
        foreach (var keyValuePair in MapMarchs)
        {
            keyValuePair.Value.UpdateArmyPos(curSec);
        }
    }

    private NewbieRunData CreateWalkLineData(Vector2 startPos, Vector2 endPos, int frameId, int needSec, int id)
    {
        // Both times are in milliseconds from two separate GetTime calls; needSec 5 gives EndSec
        // about 5000 after StartSec.
        NewbieRunData data = new NewbieRunData()
        {
            StartPos = startPos,
            EndPos = endPos,
            FrameId = frameId,
            RunColor = MapDefine.LineColorEnemy,
            EndSec = Singleton<TimeUtil>.Instance.GetTime()+needSec*1000,
            StartSec = Singleton<TimeUtil>.Instance.GetTime(),
            WalkOnlyId = id
        };
        return data;
    }

    

    private void InitPos(string type, string sec)
    {
        var start = GameObject.Find("map/NewbieMap/RunStart");
        var end = GameObject.Find("map/NewbieMap/RunEnd");
        var finish = GameObject.Find("map/NewbieMap/RunFinish");

        // The list is reset before the null check, so a missing RunStart leaves it empty but
        // non-null.
        _walkList = new List<NewbieRunData>();
        if (start == null) return;

        // Each RunStart child i gets one march with id i, by default running from that child to
        // RunFinish.
        for (int i = 0; i < start.transform.childCount; i++)
        {
            var trans = start.transform.GetChild(i);
            var targetPos = trans.position;
            var targetEndPos = finish.transform.position;
            if (end.transform.childCount > i)
            {
                var child = end.transform.GetChild(i);
                if (child != null)
                {
                    // With a matching RunEnd child, type "1" runs from RunStart child i to RunEnd
                    // child i; any other type runs from RunEnd child i to RunFinish.
                    if (type == "1")
                    {
                        targetEndPos = child.transform.position;
                    }
                    else
                    {
                        targetPos = child.transform.position;
                    }
                }
            }

            NewbieRunData data = CreateWalkLineData(targetPos,
                targetEndPos, MapDefine.ArmySkinAttack[0],
                int.Parse(sec),i);
            _walkList.Add(data);
            // Ids restart at 0 on each call, so a second StartBattle updates the existing marches
            // through AddWorldMarch instead of adding new ones.
            AddWorldMarch(data);
        }


    }

}
