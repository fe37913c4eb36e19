using System;
using System.Collections.Generic;
using Client2server;
using FairyGUI;
using UnityEngine;
using XLua;
using BitBenderGames;

public class WorldCameraMgr : Singleton<WorldCameraMgr>
{
    /// <summary>
    /// 镜头视角状态
    /// </summary>
    public enum CameraViewState
    {
        /// <summary>
        /// 看到大地形
        /// </summary>
        Far = 1,
        /// <summary>
        /// 看到格子图
        /// </summary>
        Near,
        /// <summary>
        /// 接近城市
        /// </summary>
        City,
    }

    /// <summary>
    /// 是否正在主动拖动地图
    /// </summary>
    public static bool IsClickMap = false;

    /// <summary>
    /// 点击位置的Tile位置
    /// </summary>
    public static Vector2 ClickTilePos { get; set; }

    /// <summary>
    /// 是否强制临时锁定镜头
    /// </summary>
    private bool _press = false;


    /// <summary>
    /// 鼠标按下时是否击中UI
    /// </summary>
    private bool _downHitUi = false;

    /// <summary>
    /// 上一帧鼠标位置记录(){0,0,0}
    /// </summary>
    private Vector3 _lastScreenPos = Vector3.zero;

    /// <summary>
    /// 忽略点击操作
    /// </summary>
    private float _ignoreClick = 20.0f;

    /// <summary>
    /// 用于记录多点触控之间的位置信息
    /// </summary>
    private Vector2 _lastTouchPos1 = Vector2.zero;

    /// <summary>
    /// 用于记录多点触控之间的位置信息
    /// </summary>
    private Vector2 _lastTouchPos2 = Vector2.zero;

    /// <summary>
    /// 是否锁定镜头拖动
    /// </summary>
    private bool _lockCameraDrag = false;

    /// <summary>
    /// 镜头视角状态
    /// </summary>
    private CameraViewState _cameraViewState;

    /// <summary>
    /// 回弹速度
    /// </summary>
    private float _elasticChangeSpeed = 3f;

    /// <summary>
    /// 镜头拖动差异度-用于检测相近tile报错
    /// </summary>
    public float CameraDragScaleParam = 0.000002f;

    /// <summary>
    /// 忽略多指拖动的像素
    /// </summary>
    public float IgnoreTouch = 10000f;

    /// <summary>
    /// 跨屏时间计时
    /// </summary>
    public int LastChangeMapPosTime;

    /// <summary>
    /// 记录摄像机惯性速度
    /// </summary>
    private Vector3 _momentum = Vector3.zero;

    /// <summary>
    /// 拖动摄像机惯性系数
    /// </summary>
    private float _momentumAmount = 35f;

    /// <summary>
    /// 摄像机根节点位置
    /// </summary>
    private Transform _cameraRootTrans;

    /// <summary>
    /// 摄像机根节点日夜系统
    /// </summary>
    private GameObject _daynight;

    public Camera BigMapCamera;


    /// <summary>
    /// 正在隐藏主UI
    /// </summary>
    private bool _hidingMainUI = false;

    /// <summary>
    /// 开始隐藏的时间
    /// </summary>
    private float _startHidTime = 0;

//跟随模式========begin

    /// <summary>
    /// 摄像机拖拽屏幕偏移
    /// </summary>
    private Vector3 _camOffset;

    /// <summary>
    /// 摄像机始终看向的节点
    /// </summary>
    private GameObject _centerAnchor;

    /// <summary>
    /// 摄像机帮助脚本
    /// </summary>
    public MobileTouchCamera TouchCamera;

    /// <summary>
    /// 用于记录单指第一次点击的屏幕坐标
    /// </summary>
    private Vector2 _downScreenPos;

    /// <summary>
    /// 屏幕坐标与世界坐标转换的比例
    /// </summary>
    private Vector2 _screen2WorldParam;

    /// <summary>
    /// 上边界
    /// </summary>
    private Vector3 _borderTop;

    private Vector3 _borderRight;

    /// <summary>
    /// 下边界
    /// </summary>
    private Vector3 _borderBottom;

    /// <summary>
    /// 左边界
    /// </summary>
    private Vector3 _borderLeft;

//跟随模式========end

    /// <summary>
    /// 镜头改变
    /// </summary>
    public CameraViewState ViewState
    {
        get
        {
            return _cameraViewState;
        }
    }

    // 摄像机准备就绪
    private bool isReady = false;
    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }
    private int _gridX = -1;
    private int _gridY = -1;
    /// <summary>
    /// 是否需要镜头回弹检查
    /// </summary>
    private bool isElasticChange = false;
    public bool IsElasticChange
    {
        get { return isElasticChange; }
        set { isElasticChange = value; }
    }
    public void OnChangeScene()
    {
        _cameraRootTrans = null;
    }
    /// <summary>
    /// 加载摄像机整个过程===============================================================================
    /// </summary>
    public void Init()
    {
        //大地图主相机
        BigMapCamera = GameObject.Find("CameraRoot").GetComponent<Camera>();
        BigMapCamera.transform.localPosition = new Vector3(0, 0, MapDefine.CameraFarZ);
        _cameraRootTrans = GameObject.Find("CameraRoot").transform;

        TouchCamera = _cameraRootTrans.GetComponent<MobileTouchCamera>();

        _daynight = GameObject.Find("DayNight");
        SetDayNightActive(false);

        Input.multiTouchEnabled = true;

        _screen2WorldParam = Screen2WorldPoint(new Vector2(1.8f, 1.8f)) - Screen2WorldPoint(new Vector2(0, 0));

        Vector3 farPos = GameObject.Find("CameraRoot/Cube").transform.localPosition;
        farPos.x = farPos.y = 0;
        farPos = _cameraRootTrans.TransformPoint(farPos);

        _centerAnchor = new GameObject("center");
        _centerAnchor.transform.parent = _cameraRootTrans;
        _centerAnchor.transform.position = farPos;

        _camOffset = _cameraRootTrans.position - farPos;

        _borderTop = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(0, 0));
        _borderBottom = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(Singleton<LoaderHelper>.Instance.m_MapMaxX - 1,
            Singleton<LoaderHelper>.Instance.m_MapMaxY - 1));
        _borderLeft = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(0,
            Singleton<LoaderHelper>.Instance.m_MapMaxY - 1));
        _borderRight = Singleton<MapUtil>.Instance.ChangeMapPos2WorldPoint(new Vector2(Singleton<LoaderHelper>.Instance.m_MapMaxX - 1,
            0));

        TouchCamera.Region = new List<Vector2> { _borderTop, _borderLeft, _borderBottom, _borderRight };
        TouchCamera.UpdatePositionFun = OnDrag;
    }

    public void OnUpdate()
    {
        if (!GRoot.inst.touchable) return;

        //WorldStage
        if (Singleton<GameStageMachine>.Instance.GetCurStageType == GameStageType.World &&
            Singleton<GameStageMachine>.Instance.GetCurStage().IsLoadSceneDone)
        {
            if (InputUtil.IsTouchDown)
            {
                TouchCamera.IsHitUI = Stage.isTouchOnUI;
            }

            CheckCameraElastic();

            CheckHideMainUI();

            if (TouchCamera.IsHitUI)
                return;

            if (InputUtil.IsNoTouch)
            {
                _lockCameraDrag = false;
            }

            if (Input.touchCount > 1)
            {
                OnMultiTouch();
                //聚焦取消
                Singleton<WorldActionMgr>.Instance.SetWalkLookAt(0);
                _lockCameraDrag = true;
            }
            else
            {
                if (_lockCameraDrag == false)
                {
                    if (InputUtil.IsTouchDown) 
                    {
                        Press(true);
                        _lastScreenPos = Input.mousePosition;
                    }
                    else if (InputUtil.IsTouchUp) 
                    {
                        Press(false);
                    }
                }
            }

            CheckAndroidBack();
        }
    }

    private void CheckMoveInertia()
    {
        if (!_press)
        {
            if (_momentum.magnitude > 1)
            {
                Vector3 velocity = MapUtil.SpringDampen(ref _momentum, 9f, Time.unscaledDeltaTime);

                //0的用意是不垂直缩放,这样镜头移动会被再次转换
                Vector2 pos = Singleton<CacheMgr>.Instance.BigMap.MapCenterPix - new Vector2(velocity.x / 20f, velocity.y / 20f);

                SwitchLocation(pos);
            }
            else
            {
                _momentum = Vector3.zero;
            }
        }
        else
        {
            MapUtil.SpringDampen(ref _momentum, 15f, Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// 检查是否需要显示隐藏主界面
    /// </summary>
    void CheckHideMainUI()
    {
        if (_hidingMainUI)
        {
            //回弹一秒后才恢复
            if (Time.time - _startHidTime > 1)
            {
                _hidingMainUI = false;
                _startHidTime = 0;
                Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.MoveMapShowMainUI, "1");
            }
        }
    }

    void Press(bool pressed)
    {
        _press = pressed;

        if (pressed)
        {
            _downScreenPos = Input.mousePosition;

            _momentum = Vector3.zero;

            //关闭点格子信息按钮
            Singleton<WorldMgr>.Instance.RemoveTileInfoPanel();

            //关闭聚焦
            Singleton<WorldActionMgr>.Instance.SetWalkLookAt(0);

        } 
        else if (Vector2.Distance(_downScreenPos, Input.mousePosition) < _ignoreClick) 
        {
            Click();
        }
        else
        {
            _startHidTime = Time.time;

            if (!_hidingMainUI)
            {
                _hidingMainUI = true;

                Singleton<LuaEventMgr>.Instance.DispatchLuaEvent(LuaEventType.MoveMapShowMainUI, "0");
            }
        }
    }

    // 单点触摸事件
    private void Drag()
    {
        // 获得屏幕坐标
        Vector3 scPos = Input.mousePosition;

        Vector3 delta = scPos - _lastScreenPos;

        //惯性
        _momentum = Vector3.Lerp(_momentum, _momentum + delta * (0.01f * _momentumAmount), 0.67f);

        Vector2 newScreenPosParam = new Vector2((scPos.x - _lastScreenPos.x) * _screen2WorldParam.x, (scPos.y - _lastScreenPos.y) * _screen2WorldParam.y);
        Vector2 newPos = Singleton<CacheMgr>.Instance.BigMap.MapCenterPix - newScreenPosParam;

        // 发送消息-切换地图
        Singleton<LuaMgr>.Instance.LuaTableCallFunc("OnRemoveUI", "ClickLine");
        SwitchLocation(newPos);
	}

    private void OnDrag()
    {
        const float inSpeed = 0.67f;
        // 获得屏幕坐标
        Vector3 scPos = Input.mousePosition;

        Vector3 delta = scPos - _lastScreenPos;

        _momentum = Vector3.Lerp(_momentum, _momentum + delta * (0.01f * _momentumAmount), inSpeed);

        SwitchLocation(TouchCamera.Transform.position);
    }

	// 多点触摸事件
	private void OnMultiTouch()
	{
        float distance = 0f;
	    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
	    {
	        Vector2 currentPos1 = Input.GetTouch(0).position;
	        Vector2 currentPos2 = Input.GetTouch(1).position;
	        //获取初始距离差
            distance = GetDistance(currentPos1, currentPos2);

            _lastTouchPos1 = currentPos1;
	        _lastTouchPos2 = currentPos2;
	    }
	    else
	    {
			// 重置最后位置
			_lastTouchPos1 = Vector2.zero;
			_lastTouchPos2 = Vector2.zero;
	    }

	    if ( Mathf.Abs(distance)>= IgnoreTouch)
	    {
			//获得上一次的相机视觉
			float prevCameraDistance = BigMapCamera.fieldOfView;

			//获取需要变更的视觉
            float nextCameraDistance = (prevCameraDistance - (distance * CameraDragScaleParam));

            nextCameraDistance = MathUtil.RangeValue(nextCameraDistance, MapDefine.CameraSizeNearMin, MapDefine.CameraSizeFarMax);

			//设置相机的视觉
            BigMapCamera.fieldOfView = nextCameraDistance;
		}
	}

    // 三维坐标与平面交点  
    // point：空间点，direct：射线方向向量
    // planeNormal：参考面法向量，planePoint:参考面上任意一点  
    public static Vector3 GetIntersectWithLineAndPlane(Vector3 point, Vector3 direct, Vector3 planeNormal, Vector3 planePoint)
    {
        float d = Vector3.Dot(planePoint - point, planeNormal) / Vector3.Dot(direct, planeNormal);
        Vector3 pos = d * direct.normalized + point;
        return pos;
    }

	/// <summary>
	/// 相机点击事件
	/// </summary>
	private void Click()
	{
        //手动结算点击，快速找出点击点在哪个格子上
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        Vector3 pointWorld = GetIntersectWithLineAndPlane(ray.origin, ray.direction, new Vector3(0f, 0f, -1f), Vector3.zero);
        Vector2 aimMapPos = Singleton<MapUtil>.Instance.ChangeWorldPoint2MapPos(pointWorld);

        // 处理建筑物UI  暂时坐标改成中心点
        int check = Singleton<CacheMgr>.Instance.BigMap.CheckIsCity(aimMapPos);
        if (check > 0)
        {
            aimMapPos = MapUtil.GetTilePosByTileId(check);
        }
        int checkNpc = Singleton<WonderHelper>.Instance.GetNpcTileId(aimMapPos);
        if (checkNpc > 0)
        {
            aimMapPos = MapUtil.GetTilePosByTileId(checkNpc);
        }
        NewEveryLandInfo info = Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(aimMapPos);
        int celltype = info == null ? 0 : info.CellType;
        bool isCity = check <= 0 && celltype <= 0;//空地
        // 处理建筑物UI 
        
        RaycastHit hit;
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 50f);
        if (hit2D.collider != null)
        {
            //2维上检查迷雾
            CheckFogClick(hit2D, ray);
        }
        else if (Physics.Raycast(ray, out hit, 150, 1 << LayerMask.NameToLayer("Troops")))
        {
            if (hit.transform.tag == "Troop")
            {
                Singleton<WorldActionMgr>.Instance.SetWalkLookAt(hit.transform);
            }
        }
        else if (isCity && Physics.Raycast(ray, out hit, 150, 1 << LayerMask.NameToLayer("Troops")))
        {
            if (hit.transform.tag == "Troop")
            {
                //无格子情况
                Singleton<WorldActionMgr>.Instance.ShowRunForcePanel(hit.transform);
            }
        }
        else
        {
            IsClickMap = true;

            //处理迷雾切换
            if (Singleton<ModuleMgr>.Instance.MapOpen.IsInFogArea(aimMapPos))
            {
                bool isTrans = false;
                int fogID = 0;
                Singleton<ModuleMgr>.Instance.MapOpen.FogIsCanPrize(aimMapPos, out isTrans, out fogID);
                if (isTrans)
                {
                    Singleton<WorldActionMgr>.Instance.SwitchPosition(aimMapPos, true, false, false, 0, () =>
                    {
                        Singleton<LuaEventMgr>.Instance.DispatchLuaEvent (LuaEventType.GainFogPrize, Convert.ToString(fogID)); 
                    });
                    return;
                }
            }

            Singleton<WorldActionMgr>.Instance.SwitchPosition(aimMapPos, true, true, false, 0, () =>
            {
                Singleton<WorldMgr>.Instance.AddTileInfoPanel(aimMapPos,true);
            });
        }
    }

    /// <summary>
    /// 镜头回弹检查
    /// </summary>
    private void CheckCameraElastic()
    {
        if (Input.touchCount > 1)
            return;

        //回弹镜头视野
        float cameraSize = BigMapCamera.fieldOfView;

        if (cameraSize > MapDefine.CameraSizeFarNormal)
        {
            cameraSize -= _elasticChangeSpeed * Time.deltaTime;
            BigMapCamera.fieldOfView = cameraSize;
        }
        else if (cameraSize < MapDefine.CameraSizeNearNormal)
        {
            cameraSize += _elasticChangeSpeed * Time.deltaTime;
            BigMapCamera.fieldOfView = cameraSize;
        }
    }

    /// <summary>
    /// 日夜系统显示
    /// </summary>
    /// <param name="actived"></param>
    public void SetDayNightActive(bool actived)
    {
        if (_daynight != null)
        {
            _daynight.SetActive(actived);
        }
    }

    /// <summary>
    /// 更改地图中心点像素
    /// </summary>
    /// <param name="pos"></param>
    public void SwitchLocation(Vector3 pos, bool isRefreshPos = true)
    {
        if (!IsReady)
        {
            return;
        }
        Vector2 mapPos = Singleton<MapUtil>.Instance.ChangeWorldPoint2MapPos(pos);

        if (MapUtil.InMapRange(mapPos.x, mapPos.y))
        {
            Singleton<CacheMgr>.Instance.BigMap.MapCenterPix = pos;


            if (Singleton<CacheMgr>.Instance.BigMap.MapCenterPos != mapPos)
            {
                Singleton<CacheMgr>.Instance.BigMap.MapCenterPos = mapPos;

                //更新世界坐标-通知LUA
                Singleton<WorldActionMgr>.Instance.UpdateWorldPos();
            }

            int gridX = (int)pos.x / 5;
            int gridY = (int)pos.y / 3;
            if (gridX != _gridX || gridY != _gridY)
            {
                _gridX = gridX;
                _gridY = gridY;
                Singleton<WorldMgr>.Instance.DrawViewMap(false);
            }
            //云渐变
            Singleton<ModuleMgr>.Instance.BigMapWeather.DragScreenFadeCloud();
            //触摸屏幕时间戳
            LastChangeMapPosTime = Singleton<TimeUtil>.Instance.GetTimeSec();
        }
    }

    /// <summary>
    /// 主角点击屏幕转换到世界坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 Screen2WorldPoint(Vector2 pos)
    {
        Vector3 res = BigMapCamera.ScreenToWorldPoint(pos);
        return res;
    }

    public Transform GetCameraRoot()
    {
        return _cameraRootTrans;
    }

    public void Set_Screen2WorldParam(float val)
    {
        _screen2WorldParam = Screen2WorldPoint(new Vector2(val, val)) - Screen2WorldPoint(new Vector2(0, 0));
    }

    public void Set_IgnoreTouch(float val)
    {
        IgnoreTouch = val;
    }

    public void Set_IgnoreClick(float val)
    {
        _ignoreClick = val;
    }

    public void SetMomentum(Vector3 momentum)
    {
        _momentum = momentum;
    }

    /// <summary>
    /// 计算多点触控两点之间的位置之差
    /// </summary>
    private float GetDistance(Vector2 pos1, Vector2 pos2)
    {
        if (_lastTouchPos1 != Vector2.zero || _lastTouchPos2 != Vector2.zero)
        {
            float prevDis = (_lastTouchPos2 - _lastTouchPos1).sqrMagnitude;
            float currentDis = (pos2 - pos1).sqrMagnitude;
            return currentDis - prevDis;
        }

        return 0f;
    }

    /// <summary>
    /// 检查安卓手机关闭游戏
    /// </summary>
    void CheckAndroidBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
#if UNITY_ANDROID
            //安卓home返回桌面调用
            if (Screen.fullScreen)
            {
                Screen.fullScreen = true;
            }
            Handheld.StopActivityIndicator();
            Application.Quit();
#else
			Debug.Log("安卓关闭游戏<<<<<<<<<<<<<<<<<<<<<<<<<<000");
#endif
        }
    }

    void CheckFogClick(RaycastHit2D hit2D, Ray ray)
    {
        if (hit2D.collider.gameObject != null && hit2D.collider.gameObject.name.StartsWith("mapOpenFog"))
        {
            //检查迷雾状态
            RaycastHit hit;
            bool isFind = false;
            if (Physics.Raycast(ray, out hit, 150, 1 << LayerMask.NameToLayer("Trigger")))
            {
                if (hit.transform.tag == "FogState")
                {
                    isFind = true;
                    Singleton<ModuleMgr>.Instance.MapOpen.OnClickFogStateIcon(hit.transform.gameObject);
                }
            }

            if (!isFind)
            {
                //打开迷雾集结
                Singleton<ModuleMgr>.Instance.MapOpen.OnClickFog(hit2D.collider.gameObject);
            }
        }
    }
}
