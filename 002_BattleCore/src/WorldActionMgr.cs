/*
 * Moves the world map camera root from one point to another, at once or with DOTween tweens, then
 * redraws the map and reports the new center to Lua. SwitchPosition turns a map coordinate into a
 * world point and calls SwitchPos. A short hop is one tween; a long one tweens to where the route
 * leaves the start view, jumps to the destination, then tweens in from where the route enters the
 * end view. Every path ends in MoveEnd, which clears _isMoving and runs the stored callback.
 * Setting WalkLineOnlyId can build a helper that SyncPos uses to keep the camera on a troop.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Client2server;
using System;

/// <summary>
/// 世界地图摄像机行为管理器，包括移动等
/// </summary>
public class WorldActionMgr : Singleton<WorldActionMgr>
{
    private Vector3 _moveStartPos = Vector3.zero;
    private Vector3 _moveEndPos = Vector3.zero;
    private Tween _moveCloudTweenPos;
    private GameObject _moveCloud;
    private bool _needSelectPoint = true;
    private bool _isMoving;
    private WalkRobotHelper _walkHelper;
    private float _camerMoveTime = 0.3f;
    private long _walkOnlyId = 0;
    private int _screenW;
    private int _screenH;
    public bool TagPosInScreen = false;
    private Action _cbAction = null;

    /// <summary>
    /// When a UI camera exists, screen size is stored in UI world units: the ortho size is divided
    /// by the camera's y scale, and half the screen height over that gives pixels per unit.
    /// Example: height 1080, ortho 5 and scale 1 give 108 pixels per unit, so a 1920 width yields
    /// 17 and the height 10. Without the camera, the raw pixel sizes are kept.
    /// </summary>
    public WorldActionMgr()
    {
        _moveStartPos = Vector3.zero;
        _moveEndPos = Vector3.zero;
        _isMoving = false;

        if (GameMain.CurUICamera != null && GameMain.CurUICamera.gameObject != null)
        {
            float ortoSize = GameMain.CurUICamera.orthographicSize / (GameMain.CurUICamera.gameObject.transform.lossyScale.y);
            float UiWorldH = Screen.height * 0.5f / ortoSize;
            _screenW = (int)((float)Screen.width / UiWorldH);
            _screenH = (int)((float)Screen.height / UiWorldH);
        }
        else
        {
            _screenW = Screen.width;
            _screenH = Screen.height;
        }
    }

    public void SwitchPos(Vector3 startPos,Vector3 endPos,bool needTween,bool needSelect,bool frMapNow = false,long walkOnlyId = 0,Action cb = null)
    { 
        // A call made while a move is running is dropped, callback included.
        if (_isMoving) return;
        _moveStartPos = startPos;
        // _moveEndPos carries MapDefine.EndPosOffset, and every finished move leaves the root on
        // it.
        _moveEndPos = endPos + MapDefine.EndPosOffset;
        _needSelectPoint = needSelect;
        WalkLineOnlyId = walkOnlyId;
        _cbAction = cb;

        // frMapNow, or needTween false, skips all tweens and finishes at once through MoveEnd.
        if (needTween && !frMapNow)
        {
            _isMoving = true;
            bool isOneScreen = IsOneScreen(_moveStartPos, _moveEndPos);

            if (isOneScreen)
            {
                WorldCameraMgr.Instance.GetCameraRoot().position = _moveStartPos;
                WorldCameraMgr.Instance.GetCameraRoot().transform.position = _moveStartPos;
                Tweener t = WorldCameraMgr.Instance.GetCameraRoot().transform.DOMove(_moveEndPos, _camerMoveTime);
                t.SetEase(Ease.Linear);
                t.OnComplete(MoveEnd);
            }
            else
            {
                MoveStep1();
            }
        }
        else
        {
            MoveEnd();
        }
    }

    /// <summary>
    /// The Vector2 arguments are projected with z 0. The move counts as one screen unless the
    /// screen gap is over 47% of the height or 60% of the width; on 1920x1080 that is 507.6 and
    /// 1152 pixels.
    /// </summary>
    private bool IsOneScreen(Vector2 startPos, Vector2 endPos)
    {
        bool result;
        Vector2 vs = Camera.main.WorldToScreenPoint(startPos);
        Vector2 ve = Camera.main.WorldToScreenPoint(endPos);
        float space_x = Mathf.Abs(vs.x - ve.x);
        float space_y = Mathf.Abs(vs.y - ve.y);

        if (space_y > (Screen.height * 0.47f))
        {
            result = false;
        }
        else if (space_x > (Screen.width * 0.6f))
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }

    private void MoveStep1()
    {
        Vector2 linkPoint = GetLinkPoint(true);
        // A zero link point means no usable edge crossing, so the move ends at once. Truncation
        // also sends any point with both coordinates strictly between -1 and 1 here.
        if ((int)linkPoint.x == 0 && (int)linkPoint.y == 0)
        {
            MoveEnd();
        }
        else
        {
            WorldCameraMgr.Instance.GetCameraRoot().transform.position = _moveStartPos;
            Tweener t = WorldCameraMgr.Instance.GetCameraRoot().transform.DOMove(new Vector3(linkPoint.x, linkPoint.y, _moveStartPos.z), _camerMoveTime);
            t.SetEase(Ease.Linear);
            t.OnComplete(MoveStep3);
        }
    }

    private void MoveStep3()
    {
        // Jumps straight to the destination and redraws the map there before the final leg.
        WorldCameraMgr.Instance.SwitchLocation(_moveEndPos, true);
        WorldMgr.Instance.DrawViewMap(false);
        MoveStep4();
    }

    private void MoveStep4()
    {
        Vector2 linkPoint = GetLinkPoint(false);
        if ((int)linkPoint.x == 0 && (int)linkPoint.y == 0)
        {
            MoveEnd();
        }
        else
        {
            // The camera restarts at the link point near the end, with the end z, so the last
            // tween only covers the part of the route inside the end view.
            WorldCameraMgr.Instance.GetCameraRoot().transform.position = new Vector3(linkPoint.x, linkPoint.y, _moveEndPos.z);
            Tweener t = WorldCameraMgr.Instance.GetCameraRoot().transform.DOMove(_moveEndPos, _camerMoveTime);
            t.SetEase(Ease.Linear);
            t.OnComplete(MoveEnd);
        }
    }

    private void MoveEnd()
    {
            // The root is set to the end again, so the instant path and every tween path settle on
            // the same point and map redraw.
            WorldCameraMgr.Instance.GetCameraRoot().position = _moveEndPos;
            WorldCameraMgr.Instance.SwitchLocation(_moveEndPos, true);
            WorldMgr.Instance.DrawViewMap(false);
        
        if (_needSelectPoint)
        {
            // MapCenterPos is read from the cache, which SwitchPosition sets before moving, so the
            // effect goes on that tile plus CenterPosOffset.
            Vector2 centerPos = CacheMgr.Instance.BigMap.MapCenterPos + MapDefine.CenterPosOffset;
            WorldMgr.Instance.AddClickLandEffect(centerPos);
        }
        // The flag is cleared before the callback, so the callback may start another move.
        _isMoving = false;
        WorldActionMgr.Instance.UpdateWorldPos();
        if (_cbAction != null)
            _cbAction();
    }

    /// <summary>
    /// 计算路线与屏幕边界的交点位置
    /// </summary>
    /// <param name="isStart">true标示起点 false标示终点</param>
    /// <returns>交点位置</returns>
    private Vector2 GetLinkPoint(bool isStart)
    {
        Vector2 result = Vector2.zero;
        Vector2 start = _moveStartPos;
        Vector2 end = _moveEndPos;
        float x1 = 0, y1 = 0, x2 = 0, y2 = 0;

        // The box is built around the start or the end, with half-extents _screenW/200 and
        // _screenH/200 in integer division; for example, 1920 and 1080 give 9 and 5. The start-end
        // segment is then clipped against it.
        if (isStart)
        {
            x1 = (start.x - _screenW / 200);
            y1 = (start.y + _screenH / 200);
            x2 = (start.x + _screenW / 200);
            y2 = (start.y - _screenH / 200);
        }
        else
        {
            x1 = (end.x - _screenW / 200);
            y1 = (end.y + _screenH / 200);
            x2 = (end.x + _screenW / 200);
            y2 = (end.y - _screenH / 200);
        }
        // Only a result of exactly two points is used. The point that is not the start or end is
        // taken as the crossing; any other count returns zero.
        List<Vector2> array = MathUtil.Instance.isInView(start.x, start.y, end.x, end.y, x1, y1, x2, y2, true);
        Vector2 linkPoint;
        if (array.Count != 2)
        {
            linkPoint = result;
        }
        else if ((array[0].x == start.x && array[0].y == start.y) || (array[0].x == end.x && array[0].y == end.y))
        {
            linkPoint = array[1];
        }
        else
        {
            linkPoint = array[0];
        }
        return linkPoint;
    }

    /// <summary>
    /// Takes the angle of the from-to direction in degrees, mapped by quadrant into -180..180. It
    /// snaps that angle to the nearest 45 degree sector index from -4 to 4 and returns the sector's
    /// line across the screen as x1, y1, x2, y2. Example: from (0,0) to (2,2) gives 45 degrees,
    /// index 1 and {0, 0, _screenW, _screenH}.
    /// </summary>
    private int[] GetPosObj(Vector2 from, Vector2 to)
    {
        double tan;
        // An equal x gives an infinite ratio and 90 degrees. Identical points give NaN, so no
        // sector matches and the index stays 0.
        double angle = Math.Atan(Math.Abs((to.y - from.y) / (to.x - from.x))) * 180 / Math.PI;
        if (to.x >= from.x && to.y >= from.y)
        {
            tan = angle;
        }
        else if (to.x >= from.x && to.y <= from.y)
        {
            tan = -angle;
        }
        else if (to.x <= from.x && to.y >= from.y)
        {
            tan = 180 - angle;
        }
        else
        {
            tan = angle - 180;
        }

        int arrow = 0;
        for (int i = -4; i <= 4; i++)
        {
            double j = tan - i * 45;
            if (j >= -22.5f && j <= 22.5f)
            {
                arrow = i;
                break;
            }
        }

        Dictionary<int, int[]> zlines = new Dictionary<int, int[]>();
        zlines[-4] = new int[] { _screenW, _screenH / 2, 0, _screenH / 2 };
        zlines[-3] = new int[] { 0, 0, _screenW, _screenH };
        zlines[-2] = new int[] { _screenW / 2, 0, _screenW / 2, _screenH };
        zlines[-1] = new int[] { 0, _screenH, _screenW, 0 };
        zlines[0] = new int[] { 0, _screenH / 2, _screenW, _screenH / 2 };
        zlines[1] = new int[] { 0, 0, _screenW, _screenH };
        zlines[2] = new int[] { _screenW / 2, 0, _screenW / 2, _screenH };
        zlines[3] = new int[] { _screenW, 0, 0, _screenH };
        zlines[4] = new int[] { _screenW, _screenH / 2, 0, _screenH / 2 };
        return zlines[arrow];
    }

    public void OnUpdate()
    {
        if (_walkHelper != null)
        {
            SyncPos();
        }
    }

    public void UpdateWorldPos()
    {
        Vector2 xy = CacheMgr.Instance.BigMap.MapCenterPos;
        LuaMgr.Instance.VoidCallFunc<int, int>("OnUpdateLocation", (int)xy.x, (int)xy.y);
    }

    public void SwitchPosition(Vector2 pos, bool needTween, bool needSelect, bool frMapNow = false, int lineId = 0, Action cb = null)
    {
        // Positions outside the map, or any stage other than World, leave both camera and cache
        // untouched.
        bool inRange = MapUtil.InMapRange(pos.x, pos.y);

        if (!inRange )
        {
            return;
        }
        
        if (GameStageMachine.Instance.GetCurStageType == GameStageType.World)
            {
            UnityEngine.Vector3 od = WorldCameraMgr.Instance.GetCameraRoot().position;
            // The cache center is updated before the move, so MoveEnd and UpdateWorldPos read the
            // new position.
            CacheMgr.Instance.BigMap.MapCenterPos = pos;
            CacheMgr.Instance.BigMap.MapCenterPix = MapUtil.Instance.ChangeMapPos2WorldPoint(CacheMgr.Instance.BigMap.MapCenterPos);

            Vector3 startPos = new Vector3(od.x, od.y, od.z);
            Vector3 endPos = new Vector3(CacheMgr.Instance.BigMap.MapCenterPix.x, CacheMgr.Instance.BigMap.MapCenterPix.y, od.z);
            WorldActionMgr.Instance.SwitchPos(startPos, endPos, needTween, needSelect, frMapNow, lineId, cb);
        }
    }

    public void SetWalkLookAt(Transform tra)
    {
        if (tra == null || string.IsNullOrEmpty(tra.gameObject.name))
        {
            return;
        }
        else
        {
            // The object's name is taken as the troop id; long.Parse throws on a name that is not
            // a number.
            long id = long.Parse(tra.gameObject.name);
            WalkLineOnlyId = id;
            if (id > 0)
            {
                WalkRobot line = CacheMgr.Instance.WorldTroop.GetWalkData(id);
                if (line != null)
                {
                    ShowForcePanel(line, MapDefine.NO_SELECT_POS, 0);
                } 
            }
        }
    }

    public void ShowForcePanel(WalkRobot line, Vector2 uiPos, float dir, bool onlyUpdate = false)
    {
        LuaMgr.Instance.VoidCallFunc<WalkRobot, Vector2, float>("ShowForceLine", line, uiPos, dir);
    }

    public void ShowRunForcePanel(Transform tra)
    {
    }

    /// <summary>
    /// 点击军队设置位置
    /// </summary>
    /// <param name="onlyId"></param>
    public void SetWalkLookAt(long onlyId)
    {
        WalkLineOnlyId = onlyId;
        WalkRobot line = CacheMgr.Instance.WorldTroop.GetWalkData(onlyId);
        if (line != null)
        {
            ShowForcePanel(line, MapDefine.NO_SELECT_POS, 0);
        }
    }

    /// <summary>
    /// 同步摄像机位置
    /// </summary>
    public void SyncPos()
    {
        if (_walkHelper == null)
        {
            return;
        }
        // GetTime is divided by 1000 to get seconds. The fraction of march time elapsed drives
        // Vector3.Lerp, which clamps it to 0..1. Example: start 100, end 110 and now 104 give 0.4
        // of the way.
        double now = TimeUtil.Instance.GetTime()/1000d;
        double unit = now - _walkHelper.StartSec;
        float scale = (float)(unit / (_walkHelper.EndSec - _walkHelper.StartSec));
        Vector3 pos = Vector3.Lerp(_walkHelper.WorldStartPos, _walkHelper.WorldEndPos, scale);
        // Depth is forced to CameraFarZ, and the same end offset as in SwitchPos is added.
        pos.z = MapDefine.CameraFarZ;
        pos = pos + MapDefine.EndPosOffset;
        WorldCameraMgr.Instance.GetCameraRoot().position = pos;
        WorldCameraMgr.Instance.SwitchLocation(pos,true);
    }

    public long WalkLineOnlyId
    {
        get
        {
            return _walkOnlyId;
        }
        // A found troop gets a fresh helper and has its panel shown. Otherwise the helper is
        // cleared and the stored id is reset to 0, so the getter then returns 0.
        set
        {
            _walkOnlyId = value;
            WalkRobot line = CacheMgr.Instance.WorldTroop.GetWalkData(_walkOnlyId);
            if (line != null)
            {
                _walkHelper = new WalkRobotHelper(line);
                ShowForcePanel(line, MapDefine.NO_SELECT_POS, 0);
            }
            else
            {
                _walkHelper = null;
                _walkOnlyId = 0;
            }
        }
    }
}
