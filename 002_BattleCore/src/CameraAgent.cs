/*
 * Drives a battle camera rig made of three nodes: a parent that is positioned, followed and
 * tweened along x, a child camera that DOTween shakes, and a model root that is swayed sideways or
 * animated at battle start. Awake finds these nodes by name, so every other method relies on it
 * having run. Update is the shared loop: it eases the parent's x toward a follow target, keeps
 * restarting shakes while looping is on, and fires a pending one-shot callback once the parent
 * reaches an x range. Tweens and direct position sets all act on the same parent transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraAgent : MonoBehaviour
{
    /// <summary>
    /// Reads the parent's position, not the child camera's, so shake offsets applied to the child
    /// are not included.
    /// </summary>
    public Vector3 CamPos
    {
        get
        {
            Vector3 pos = m_pObjCamParent.transform.position;
            return pos;
        }
    }

    //相机震动时间
    public float CameraShakeT = 0.5f;
    /// <summary>
    /// 相机震动速度
    /// </summary>
    public float CameraShakeStrength = 0.3f;
    /// <summary>
    /// 相机震动每次的抖动次数
    /// </summary>
    public int CameraVibrato = 20;
    public float CameraMoveSpeed = 1;

    /// <summary>
    /// CameraY and CameraZ are stored only by SetYZ and reused by SetPos and CameraYZ; TweenYZ and
    /// SetYZValue move the rig without updating them.
    /// </summary>
    public float CameraY;
    public float CameraZ;

    /// <summary>
    /// 镜头摆放节点
    /// </summary>
    public GameObject m_pObjCamParent;
    /// <summary>
    /// 摄像机
    /// </summary>
    public GameObject m_pObjCam;
    /// <summary>
    /// 动画节点
    /// </summary>
    public GameObject m_pObjBgRoot;

    /// <summary>
    /// 光效
    /// </summary>
    public GameObject m_pObjCameraFx;

    /// <summary>
    /// 场景节点
    /// </summary>
    public GameObject m_pObjSceneRoot;

    private Camera m_pCamera;
    private Tweener m_pCTweener;

    public Ease esLine = Ease.OutSine;
    public float xDis = 5;
    public float horT = 4;
    /// <summary>
    /// While true, Update calls ShakeCamera every frame, and the m_bInShakeTween guard turns that
    /// into back-to-back shakes instead of stacked ones.
    /// </summary>
    bool m_bInShake = false;
    private float m_fTriggerX = 0;
    private float m_fTriggerLenght = 0;


    private bool m_bInShakeTween = false;
    /// <summary>
    /// Name lookups here overwrite any inspector assignments; the Camera and ModelRoot results are
    /// dereferenced without a null check, unlike the Fx child.
    /// </summary>
    void Awake()
    {
        m_pObjCam = GameObject.Find("Camera");
        m_pObjCamParent = GameObject.Find("CameraParent");
        m_pObjBgRoot = GameObject.Find("ModelRoot");
        m_pObjSceneRoot = GameObject.Find("BgRoot");
        m_pCamera = m_pObjCam.GetComponent<Camera>();
        m_bFollow = false;
        m_pBgAnimation = m_pObjBgRoot.GetComponent<Animation>();
        if (m_pObjCamParent != null)
        {
            if (m_pObjCamParent.transform.Find("Fx")!= null)
            {
                m_pObjCameraFx = m_pObjCamParent.transform.Find("Fx").gameObject;
            }
        }
        if (m_pObjCameraFx != null)
        {
            // The effects node stays hidden except during HorizontalShakeCamera.
            m_pObjCameraFx.SetActive(false);
        }
    }

    public void SetYZ(float y, float z)
    {
        CameraY = y;
        CameraZ = z;
        // Unlike calling SetYZValue alone, this also remembers y and z for later SetPos calls.
        SetYZValue(y, z);
    }

    //相机移动
    public void MoveMainCamera(List<Vector3> path, float t, TweenCallback action)
    {
        if (m_pObjCamParent != null)
        {
            // The path tween is kept in m_pCTweener; the parent passes through the points at
            // linear pace and calls action on completion.
            m_pCTweener = m_pObjCamParent.transform.DOPath(path.ToArray(), t).SetEase(Ease.Linear).OnComplete(action);
        }
    }

    /// <summary>
    /// 震动摄像机
    /// </summary>
    public void ShakeCamera()
    {
        if (m_pObjCam != null)
        {
            // A shake is already running, so this call is ignored rather than starting a second
            // overlapping tween.
            if (m_bInShakeTween)
            {
                return;
            }
            m_bInShakeTween = true;
            m_pObjCam.transform.DOShakePosition(CameraShakeT, CameraShakeStrength, CameraVibrato, 90, false, true).OnComplete(() =>
            {
                m_bInShakeTween = false;
                // Eases the camera back to its local origin over one second so no shake offset is
                // left behind.
                m_pObjCam.transform.DOLocalMove(Vector3.zero, 1);
            });
        }
    }

    public void ShakeCamera(float duration)
    {
        if (m_pObjCam != null)
        {
            // This overload neither checks nor sets m_bInShakeTween, so it can start alongside
            // another shake.
            m_pObjCam.transform.DOShakePosition(duration, CameraShakeStrength, CameraVibrato, 90, false, true).OnComplete(() =>
            {
                m_pObjCam.transform.DOLocalMove(Vector3.zero, 1);
            });
        }
    }


    public void ShakeCameraLoop(bool enabled)
    {
        m_bInShake = enabled;
    }


    /// <summary>
    /// Sways the model root along dp, p1, dp, p1, dp, two round trips of xDis over horT seconds
    /// (xDis 5, horT 4: out to +5 and back twice in 4 seconds) while hiding the scene root, looping
    /// shakes and stopping follow; on completion it restores these and calls aniOver. Without a
    /// model root, aniOver runs at once.
    /// </summary>
    public void HorizontalShakeCamera(Action aniOver)
    {
        if (m_pObjBgRoot != null)
        {
            if (m_pObjCameraFx != null)
            {
                m_pObjCameraFx.SetActive(true);
            }
            m_pObjSceneRoot.SetActive(false);
            ShakeCameraLoop(true);
            StopFollow();
            float time = horT;
            Vector3 dp = m_pObjBgRoot.transform.position;
            Vector3 p1 = m_pObjBgRoot.transform.position + new Vector3(xDis, 0, 0);
            List<Vector3> path = new List<Vector3>() { dp, p1, dp, p1, dp };

            m_pObjBgRoot.transform.DOPath(path.ToArray(), time).SetEase(esLine).OnComplete(() =>
            {
                if (m_pObjCameraFx != null)
                {
                    m_pObjCameraFx.SetActive(false);
                }
                m_pObjSceneRoot.SetActive(true);
                ShakeCameraLoop(false);
                aniOver();
            });
        }
        else
        {
            aniOver();
        }
    }


    #region 相机跟随
    public delegate Vector3 GetPos();
    GetPos getFunc = null;
    public float followOffset = 0;
    float tempSign = 0;
    private bool m_bFollow = false;
    private bool m_bWaitX = false;
    private SpEffectObject m_pSpeedLine;
    private Animation m_pBgAnimation;


    void Update()
    {
        if (m_bFollow && getFunc != null)
        {
            if (m_bWaitX)
            {
                // sign is +1 when the rig is right of the target plus offset and -1 otherwise,
                // including when they are equal.
                float sign = m_pObjCamParent.transform.position.x - (getFunc().x + followOffset) > 0 ? 1 : -1;
                // In wait mode the rig stays still until the target crosses to the other side of
                // it compared with when WaitFollowX was called; it stops again if the target
                // crosses back.
                if (sign * tempSign < 0)
                {
                    m_pObjCamParent.transform.position = new Vector3((getFunc().x + followOffset - m_pObjCamParent.transform.position.x) * Time.deltaTime * CameraMoveSpeed + m_pObjCamParent.transform.position.x
                                                                                , m_pObjCamParent.transform.position.y, m_pObjCamParent.transform.position.z);
                }
            }
            else
            {
                // Moves a fraction deltaTime times CameraMoveSpeed of the remaining gap each
                // frame: gap 10, deltaTime 0.02, speed 1 gives a 0.2 step, so the approach slows
                // as the gap shrinks.
                m_pObjCamParent.transform.position = new Vector3((getFunc().x + followOffset - m_pObjCamParent.transform.position.x) * Time.deltaTime * CameraMoveSpeed + m_pObjCamParent.transform.position.x
                                                                        , m_pObjCamParent.transform.position.y, m_pObjCamParent.transform.position.z);
            }
        }

        if (m_bInShake)
        {
            ShakeCamera();
        }
        if (m_pTriggerCb!=null)
        {
            // Fires when the rig's x is strictly within m_fTriggerLenght of m_fTriggerX, then
            // clears the callback so it runs only once.
            if (Mathf.Abs(m_pObjCamParent.transform.position.x - m_fTriggerX)< m_fTriggerLenght)
            {
                m_pTriggerCb();
                m_pTriggerCb = null;
            }
        }
    }

    /// <summary>
    /// 设置相机跟随目标
    /// </summary>
    public void Follow(GetPos getFunc, float offset, float speed)
    {
        // Follow sets CameraMoveSpeed, while WaitFollowX keeps whatever speed was last set.
        this.getFunc = getFunc;
        this.followOffset = offset;
        CameraMoveSpeed = speed;
        m_bFollow = true;
        m_bWaitX = false;
    }
    public void StopFollow()
    {
        m_bFollow = false;
        m_bWaitX = false;
    }
    #endregion
    #region 相机视野和角度，和坐标

    public void TweenFOV(float value, float duration)
    {
        if (m_pCamera!=null)
        {
            m_pCamera.DOFieldOfView(value, duration);
        }
    }

    public void SetFOV(float value)
    {
        if (m_pCamera!=null)
        {
            m_pCamera.fieldOfView = value;
        }
    }

    public void WaitFollowX(GetPos getFunc, float offset)
    {
        this.getFunc = getFunc;
        this.followOffset = offset;
        m_bFollow = true;
        m_bWaitX = true;
        // The side captured here is the reference Update compares against; getFunc is called
        // immediately, so it must be usable at this point.
        tempSign = m_pObjCamParent.transform.position.x - (getFunc().x + followOffset) > 0 ? 1 : -1;
    }
    /// <summary>
    /// 移动相机
    /// </summary>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <param name="t"></param>
    public void TweenYZ(float y,float z, float t)
    {
        // Y and Z are tweened as two separate tweens on the parent and do not change the stored
        // CameraY and CameraZ.
        m_pObjCamParent.transform.DOMoveY(y, t);
        m_pObjCamParent.transform.DOMoveZ(z, t);
    }

    /// <summary>
    /// 设置YxZ
    /// </summary>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public void SetYZValue(float y, float z)
    {
        m_pObjCamParent.transform.position = new Vector3(m_pObjCamParent.transform.position.x, y, z);
    }
    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetPos(float pos)
    {
        m_pObjCamParent.transform.position = new Vector3(pos, CameraY, CameraZ);
    }
    /// <summary>
    /// 移动到点
    /// </summary>
    public void TweenPos(float pos , float duration)
    {
        // While following is on, Update also writes x every frame on the same transform.
        m_pObjCamParent.transform.DOMoveX(pos, duration).SetEase(Ease.Linear);
    }

    public Vector3 CameraYZ(float x)
    {
        return new Vector3(x, CameraY, CameraZ);
    }

    /// <summary>
    /// 设置角度
    /// </summary>
    /// <param name="angle"></param>
    public void SetAngle(Vector3 angle)
    {
        m_pObjCamParent.transform.eulerAngles = angle;
    }
    #endregion


    /// <summary>
    /// 开启速度线
    /// </summary>
    /// <param name="state"></param>
    public void SpeedLine(bool state)
    {
        // The speed line effect is created once, on the first enable, parented to the rig at local
        // origin; later calls only toggle it.
        if (state && m_pSpeedLine == null)
        {
            m_pSpeedLine = Singleton<SpEffectMgr>.Instance.CreateEffectObj(103, "slg", TimeModel.SlgBattle);
            m_pSpeedLine.Go.transform.SetParent(m_pObjCamParent.transform);
            m_pSpeedLine.Go.transform.localPosition = Vector3.zero;
            m_pSpeedLine.Go.transform.localEulerAngles = Vector3.zero;
        }
        if (m_pSpeedLine != null)
        {
            m_pSpeedLine.Go.SetActive(state);
        }
    }

    public void StartMove(Action moveEnd)
    {
        // Registers a timer for the clip length plus 0.1 seconds before playing it; the timer
        // resets the camera's local pose and then calls moveEnd. Without the clip, moveEnd runs at
        // once.
        AnimationClip clip = m_pBgAnimation.GetClip("StartBgClip");
        if (clip!=null)
        {
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.SlgBattle, () => 
            {
                m_pCamera.transform.localPosition = Vector3.zero;
                m_pCamera.transform.localEulerAngles = Vector3.zero;
                moveEnd();
            }, clip.length + 0.1f, "SLG战斗开始的镜头动画结束");
            m_pBgAnimation.Play("StartBgClip");

        }
        else
        {
            moveEnd();
        }
    }

    /// <summary>
    /// Holds at most one pending trigger; a new TriggerX call replaces any earlier one that has not
    /// fired.
    /// </summary>
    private Action m_pTriggerCb;

    /// <summary>
    /// 移动到某个点，执行回调
    /// </summary>
    /// <param name="triggerX"></param>
    /// <param name="triggerL"></param>
    /// <param name="cb"></param>
    public void TriggerX(float triggerX, float triggerL, Action cb)
    {
        // Only stores the target; the check happens each frame in Update.
        m_fTriggerX = triggerX;
        m_fTriggerLenght = triggerL;
        m_pTriggerCb = cb;
    }
}
