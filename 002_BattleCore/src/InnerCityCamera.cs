/*
 * Drives the inner city camera from touch and mouse input. Init finds the city camera, its
 * MobileTouchCamera and the citybg collider. Each frame, Update drops input over UI and otherwise
 * calls ProcessEvents, which sends two-finger gestures to pinch zoom, treats a short press and
 * release as a tap, and passes everything else to CheckMove. Taps are raycast in Click and sent to
 * Lua by id, and drags notify Lua once at start and once at end. ChangeMainCameraPosition tweens
 * the camera to a position clamped to the boundary, and a new touch-down kills an unfinished
 * tween.
 */
using BitBenderGames;
using FairyGUI;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 内城摄像机
/// </summary>
public class InnerCityCamera : Singleton<InnerCityCamera>
{
    /// <summary>
    /// Set in Init and used for raycasts, clamping and the move tween.
    /// </summary>
    private Camera _cityCamera;

    #region Node
    /// <summary>
    /// Zoom bounds for pinch and scroll: CamZoom is kept between MinSize 3 and MaxSize 6.
    /// </summary>
    const float MaxSize = 6;
    const float MinSize = 3;
    const float MoveSpeed = 0.02f;
    #endregion

    #region Touch Message
    /// <summary>
    /// Vector3.zero here means there is no previous sample since the last release.
    /// </summary>
    private Vector3 LastScreenPos;
    /// <summary>
    /// Press position, compared with the release position to detect a tap.
    /// </summary>
    private Vector3 TouchScreenPos;

    /// <summary>
    /// Null until Init runs, so SetTouchCameraEnable checks it.
    /// </summary>
    public MobileTouchCamera TouchCamera;
    #endregion

    private float BgWidth;
    private float BgHeight;

    private Vector2 _offsetCamera;

    private bool _downHitUi = false;


    private const float MomentumAmount = 35f;
    /// <summary>
    /// IsMoving turns true once MoveDistance passes the drag threshold, and both are reset on
    /// release.
    /// </summary>
    private Vector3 Momentum = Vector3.zero;
    private bool IsMoving = false;
    private float MoveDistance = 0f;

    /// <summary>
    /// Set while two or more fingers are down and cleared only when no touch remains, so lifting
    /// one finger after a pinch gives neither a drag nor a tap.
    /// </summary>
    private bool _lockCameraDrag = false;

    /// <summary>
    /// Converts a change in squared finger distance into zoom: a growth of 100000 lowers CamZoom by
    /// 0.2.
    /// </summary>
    public float CameraDragScaleParam = 0.000002f;

    /// <summary>
    /// A pair of zero vectors means no previous two-finger sample, and GetDistance then returns 0.
    /// </summary>
    private Vector2 _lastTouchPos1 = Vector2.zero;
    private Vector2 _lastTouchPos2 = Vector2.zero;

    /// <summary>
    /// The current move tween, kept so a touch-down can kill it.
    /// </summary>
    private Tweener tweener;

    public void Init()
    {
        // GameObject.Find returns null for a missing path, and the GetComponent call after it
        // would then throw.
        GameObject cityCameraObj = GameObject.Find("VirtualScene/CityScene/City/CityCamera");

        _cityCamera = cityCameraObj.GetComponent<Camera>();

        Transform cityGoTran = GameObject.Find("VirtualScene/CityScene/City/citybg").transform;
        var cityBox = cityGoTran.GetComponent<BoxCollider>();

        _offsetCamera = new Vector2(cityBox.center.x, cityBox.center.y);
        BgWidth = cityBox.size.x;
        BgHeight = cityBox.size.y;

        TouchCamera = cityCameraObj.GetComponent<MobileTouchCamera>();

        // Starting zoom, between MinSize and MaxSize.
        TouchCamera.CamZoom = 4.5f;

    }

    public void Update()
    {
        if (!GRoot.inst.touchable)
            return;

        // IsHitUI is latched at touch-down, so a gesture that starts on UI stays ignored until the
        // next press.
        if (InputUtil.IsTouchDown)
        {
            TouchCamera.IsHitUI = Stage.isTouchOnUI;
        }
        if (TouchCamera.IsHitUI)
        {
            return;
        }
        // A drag already in progress keeps being processed over UI so that it can still end.
        if (Stage.isTouchOnUI && !IsMoving)
            return;

        ProcessEvents();
    }

    private void ProcessEvents()
    {
        if (InputUtil.IsNoTouch)
        {
            _lockCameraDrag = false;
        }

        // Pinch zoom takes over, and the lock keeps the remaining finger from dragging afterwards.
        if (Input.touchCount > 1)
        {
            OnMultiTouch();
            _lockCameraDrag = true;
            return;
        }

        if (_lockCameraDrag)
            return;
        if (InputUtil.IsTouchDown)
        {
            TouchScreenPos = Input.mousePosition;

            // The user's touch overrides a scripted camera move that is still running.
            if (tweener != null)
            {
                if (!tweener.IsComplete())
                {
                    tweener.Kill();
                    tweener = null;
                }
            }
            
        }

        if (InputUtil.IsTouchUp)
        {
            // A release within 20 pixels of the press counts as a tap.
            if (Vector3.Distance(TouchScreenPos, Input.mousePosition) < 20)
            {
                Click();
            }
        }
        CheckMove();
    }

    private void OnMultiTouch()
    {
        float touchDis = 0;
        // Positions are stored only while a finger moves, and a still frame clears them so the
        // next movement starts from 0 with no jump.
        if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            var pos1 = Input.GetTouch(0).position;
            var pos2 = Input.GetTouch(1).position;
            touchDis = GetDistance(pos1, pos2);

            _lastTouchPos1 = pos1;
            _lastTouchPos2 = pos2;
        }
        else
        {
            _lastTouchPos1 = Vector2.zero;
            _lastTouchPos2 = Vector2.zero;
        }

        // Small changes are ignored. Going from 300 to 320 px apart gives 102400 - 90000 = 12400,
        // which is enough and lowers CamZoom by 0.0248.
        if (Mathf.Abs(touchDis) >= 10000f)
        {
            var oldCameraZoom = TouchCamera.CamZoom;

            var zoomValue = oldCameraZoom - touchDis * CameraDragScaleParam;
            zoomValue = MathUtil.RangeValue(zoomValue, MinSize, MaxSize);

            TouchCamera.CamZoom = zoomValue;
        }
    }

    #region 移动
    private void CheckMove()
    {
        if (InputUtil.IsTouch)
        {
            // During the guide no drag is tracked.
            if (Singleton<CacheMgr>.Instance.Role.IsInGuide())
            {
                return;
            }
            if (LastScreenPos == Vector3.zero)
            {
                LastScreenPos = Input.mousePosition;
            }
            else
            {
                var screenPos = Input.mousePosition;
                MoveDistance += Vector3.Distance(LastScreenPos, screenPos);
                LastScreenPos = screenPos;
                // Movement accumulated past about 0.4 pixels starts a drag, and DragStart fires
                // only once per press.
                if (!IsMoving && MoveDistance > 0.39999998f)
                {
                    IsMoving = true;
                    DragStart();
                }
            }
        }
        else
        {
            // On release, DragEnd fires only if a drag had started.
            LastScreenPos = Vector3.zero;
            if (IsMoving)
            {
                DragEnd();
                IsMoving = false;
                MoveDistance = 0;
            }
        }
    }

    //位置限制
    private Vector3 LimitCameraPosition(Vector3 pos)
    {
        // For an orthographic camera this is half the view height, and multiplying by aspect gives
        // half the width.
        float size = _cityCamera.orthographicSize;
        float width = size * _cityCamera.aspect;

        // The boundaries are moved into the camera parent's local space and shrunk by half the
        // view on each side, so the view's edges stay inside them. With size 4, aspect 1.5 and a
        // min x of -20, the camera's min x becomes -14.
        var minScreenPos = _cityCamera.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(TouchCamera.BoundaryMin);

        Vector2 finalMin = minScreenPos + new Vector3(width, size);

        var maxScreenPos = _cityCamera.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(TouchCamera.BoundaryMax);

        var v2 = maxScreenPos - new Vector3(width, size);

        pos.x = Mathf.Clamp(pos.x, finalMin.x, v2.x);
        pos.y = Mathf.Clamp(pos.y, finalMin.y, v2.y);

        return pos;
    }



    private void MouseScrollWheel()
    {
        // Negated so that scrolling forward lowers CamZoom, then scaled by deltaTime × 500.
        float scrollMouse = -Input.GetAxis("Mouse ScrollWheel");
        if (scrollMouse == 0)
        {
            return;
        }
        float scrollValue = scrollMouse * Time.deltaTime * 500;
        float newCameraZoom = TouchCamera.CamZoom;

        newCameraZoom += scrollValue;
        if (newCameraZoom >= MaxSize)
            newCameraZoom = MaxSize;

        if (newCameraZoom <= MinSize)
            newCameraZoom = MinSize;

        TouchCamera.CamZoom = newCameraZoom;
    }
    #endregion

    #region 点击
    private void Click()
    {
        var ray = _cityCamera.ScreenPointToRay(Input.mousePosition);

        // 2D raycast along the camera ray, limited to a distance of 50.
        var hit = Physics2D.Raycast(ray.origin, ray.direction, 50);

        bool hitGO = false;
        if (hit.collider != null)
        {
            var hitObj = hit.collider.gameObject;
            // The id comes from the parent's name, and int.Parse throws if that name is not
            // numeric.
            if (hitObj.name.Contains("Build_") || hitObj.name.Contains("Icon_"))
            {
                hitGO = true;

                Singleton<LuaMgr>.Instance.VoidCallFunc("InnerCityLuaMgr_OnClick", int.Parse(hitObj.transform.parent.name));
            }
            else if (hitObj.transform.parent.name.Contains("Area"))
            {
                hitGO = true;

                // Substring(4) drops the first four characters, so a parent named "Area12" gives
                // area 12.
                Singleton<LuaMgr>.Instance.VoidCallFunc("InnerCityLuaMgr_OnClickArea", int.Parse(hitObj.transform.parent.name.Substring(4)));
            }
        }
        // A miss reports id -1 to Lua.
        if (!hitGO)
        {
            Singleton<LuaMgr>.Instance.VoidCallFunc("InnerCityLuaMgr_OnClick", -1);
            return;
        }
    }
    #endregion

    /// <summary>
    /// 改变主摄像机位置
    /// </summary>
    /// <param name="pos">目标位置的本地坐标</param>
    public void ChangeMainCameraPosition(Vector3 pos,System.Action onMoveTargetPointFinshed)
    {
        // Clamped first, so the tween never goes past the boundary.
        pos = LimitCameraPosition(pos);

        // One-second tween of the local position. SetUpdate(true) makes it ignore Time.timeScale.
        tweener = DOTween.To(

        () =>
        {
            return _cityCamera.transform.localPosition;
        },
        (x) =>
        {
            _cityCamera.transform.localPosition = x;
        },
        pos, 1f)
        .SetUpdate(true)
        .SetTarget(this);

        // A tween killed by a touch-down does not complete, so the callback does not run.
        tweener.OnComplete(() => {

            if (onMoveTargetPointFinshed != null)
            {
                onMoveTargetPointFinshed();
            }
        });
    }

    #region GM Client

    public void DragStart()
    {
        Singleton<LuaMgr>.Instance.CallFunc("InnerCityLuaMgr.DragStart");
    }

    public void DragEnd()
    {
        Singleton<LuaMgr>.Instance.CallFunc("InnerCityLuaMgr.DragEnd");
    }
    #endregion
    private float GetDistance(Vector2 pos1, Vector2 pos2)
    {
        // With no previous sample the result is 0, so the first moved frame does not zoom.
        var lastEvent = _lastTouchPos1 == Vector2.zero && _lastTouchPos2 == Vector2.zero;

        if (lastEvent) return 0;

        // Positive when the fingers spread apart, negative when they pinch.
        var distance = (pos2 - pos1).sqrMagnitude - (_lastTouchPos2 - _lastTouchPos1).sqrMagnitude;

        return distance;
    }

    private Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        // deltaTime is capped at 1 s and converted to milliseconds. With strength 35 the factor is
        // 0.965, and 16 ms gives a power of about 0.566.
        if (deltaTime > 1f) deltaTime = 1f;

        var dampeningFactor = 1f - strength * 0.001f;
        var calcDeltaTime = Mathf.RoundToInt(deltaTime * 1000f);
        var dampeningFactorPow = Mathf.Pow(dampeningFactor, calcDeltaTime);

        // Integral of the exponential decay over the step: (0.566 - 1) / ln 0.965 ≈ 12.2. After
        // the 0.06 scale, a velocity of 1 returns about 0.73 and is left at 0.566.
        var vTerm = velocity * ((dampeningFactorPow - 1f) / Mathf.Log(dampeningFactor));

        velocity = velocity * dampeningFactorPow;

        return vTerm * 0.06f;
    }

    public void SetTouchCameraEnable(bool enabled)
    {
        if (TouchCamera != null)
        {
            TouchCamera.enabled = enabled;
        }
    }
}
