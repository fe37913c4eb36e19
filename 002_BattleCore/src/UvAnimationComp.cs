/*
 * Animates a sprite sheet laid out as a regular grid. Each action id picks a material, matched by
 * picture name, from the inspector's FramMats list, and ResetAnim derives the grid size, frame
 * rate and texture size from the action config. Update advances frames at that rate, scaled by the
 * time model, and SetUv writes the chosen cell into the mesh UVs. Init must run before Play,
 * because it fetches the renderer and mesh filter and subscribes to time-scale changes, which
 * OnDestroy removes.
 */
using System;
using System.Collections.Generic;
using GameFramework.EventSystem;
using UnityEngine;

public class UvAnimationComp : MonoBehaviour, IAnimationComp, ITimeScale
{
    private Dictionary<string, Material> dicFrameMats;
    private bool m_bIsLoop = false;
    private string m_sClipName;
    private string m_sRoleAction;
    private bool upOrderLayer;
    private Action<string, string> m_Cb;
    private Action m_pCallBack;
    private GameObject m_Obj;
    private TimeModel m_eTimeModel = TimeModel.Others;
    private float m_fTimeScale = 1.0f;
    private Renderer m_Render;
    private MeshFilter m_MeshFilter;
    private ActionFrameSt m_pActionVo;

    #region interface

    public float Speed
    {
        get { return m_fSpeed; }

        set { m_fSpeed = value; }
    }

    public bool IsLoop
    {
        get { return m_bIsLoop; }
    }

    public string PlayClipName
    {
        get { return m_sClipName; }
    }

    public string RoleAction
    {
        get { return m_sRoleAction; }
    }

    public bool UpOrderLayer
    {
        get { return upOrderLayer; }

        set { upOrderLayer = value; }
    }

    public TimeModel ETimeModel
    {
        get { return m_eTimeModel; }
    }

    public float TScale
    {
        get { return m_fTimeScale; }
    }

    #endregion

    public List<Material> FramMats = new List<Material>();
    private bool m_bFilp;
    public int m_fLoopNum;
    /// <summary>
    /// Frames per second. ResetAnim overwrites it from the config, so a Speed set before a new clip
    /// does not last.
    /// </summary>
    public float m_fSpeed;
    public float _fRowNum;
    public float _fColumnNum;
    private float _fTimer;
    public float _fNeedShowPicIndex;
    private Material _material;
    public float _fOffsetX;
    public float _fOffsetY;
    private float _fReverseX;
    private float _fReverseY;
    public float _totalPicNum;
    public int _xPix;
    public int _yPix;
    public int _imgSize;


    private void Awake()
    {
        CacheName2Mat();
    }

    /// <summary>
    /// Rebuilds the name-to-material lookup from FramMats, skipping null entries and keeping the
    /// first of any duplicate names. Awake runs it once, so later edits to FramMats need another
    /// call.
    /// </summary>
    public void CacheName2Mat()
    {
        if (dicFrameMats == null)
            dicFrameMats = new Dictionary<string, Material>();
        if (dicFrameMats.Count > 0)
            dicFrameMats.Clear();
        for (int i = 0; i < FramMats.Count; i++)
        {
            if (FramMats[i] == null)
                continue;
            if (dicFrameMats.ContainsKey(FramMats[i].name) == false)
            {
                dicFrameMats.Add(FramMats[i].name, FramMats[i]);
            }
        }
    }

    public void Init(GameObject go, Action<string, string> cb, TimeModel model)
    {
        m_Obj = go;
        m_Cb = cb;
        m_eTimeModel = model;
        m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(model);
        m_Render = go.GetComponent<Renderer>();
        m_MeshFilter = go.GetComponent<MeshFilter>();
        RegTimeChange();
    }

    bool CheckPlay(int actionId)
    {
        if (!Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(actionId))
        {
            Debugger.LogFormat("{0} 没有在actionFrame表中找到", actionId);
            return false;
        }

        ActionFrameSt actionFrame = Singleton<ConfigManager>.Instance.DicActionFrame[actionId];

        // Play is refused, with a log entry, when the config's picName has no material in the
        // lookup, because DoPlay indexes the dictionary directly.
        if (dicFrameMats.ContainsKey(actionFrame.picName) == false)
        {
            Debugger.LogFormat("{0} 身上没有{1}贴图的引用", transform.parent.name, actionFrame.picName);
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="actionEnum">动作名</param>
    /// <param name="actionId">动作配置id</param>
    /// <param name="isLoop">是否循环</param>
    public void Play(string actionEnum, int actionId, bool isLoop, float delay = 0)
    {
        if (!CheckPlay(actionId))
            return;
        m_pCallBack = null;
        DoPlay(actionEnum, actionId, isLoop);
    }
    
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="actionEnum">动作名</param>
    /// <param name="actionId">动作配置id</param>
    /// <param name="isLoop">是否循环</param>
    /// <param name="callBack">播放完成的回调</param>
    public void Play(string actionEnum, int actionId, bool isLoop, Action callBack)
    {
        if (!CheckPlay(actionId))
            return;
        m_pCallBack = callBack;
        DoPlay(actionEnum, actionId, isLoop);
    }

    void DoPlay(string actionEnum, int actionId, bool isLoop)
    {
        m_pActionVo = Singleton<ConfigManager>.Instance.DicActionFrame[actionId];
        // True when the picture name changes, and only then is the animation reset. Replaying the
        // same picture keeps the current frame, the timer and m_bCanPlay, so a clip that has
        // stopped stays stopped.
        bool sameAction = m_sClipName != m_pActionVo.picName; 
        m_sClipName = m_pActionVo.picName;
        m_sRoleAction = actionEnum;
        m_Render.sharedMaterial = dicFrameMats[m_sClipName];
        this.m_bIsLoop = isLoop;
        gameObject.transform.localScale = new Vector3(m_pActionVo.xScale * (1), m_pActionVo.yScale, 1f);
        gameObject.transform.localPosition = new Vector3(m_pActionVo.xOffSet, m_pActionVo.yOffSet, 0);
        if (sameAction)
        {
            ResetAnim();
        }
    }

    public void Stop()
    {
        // Only halts Update; the current frame and timer are kept.
        m_bCanPlay = false;
    }

    public void SetFlip(bool bFilp)
    {
        m_bFilp = bFilp;
    }

    public void SetOrder(string layer, int order)
    {

    }
    
    public void RegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.AddEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    public void UnRegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    void TimeScaleChange(TimeModel model)
    {
        if (model == ETimeModel)
        {
            m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
        }
    }

    private void OnBecameInvisible()
    {
    }

    private void OnBecameVisible()
    {
    }

    private void Update()
    {
        if (!m_bCanPlay)
        {
            return;
        }
        // The time-model scale applies here but Speed does not, and a frame advances every 1 /
        // m_fSpeed seconds.
        _fTimer += Time.deltaTime * m_fTimeScale;

        //当时间过了一帧时间
        if (_fTimer >= 1f / (m_fSpeed))
        {
            _fNeedShowPicIndex = _fNeedShowPicIndex + 1;
            // The timer resets to 0 instead of subtracting the interval, so at most one frame
            // advances per Update and the leftover time is dropped.
            _fTimer = 0;
        }
        else
        {
            return;
        }

        // Wraps the index into the frame count; e.g. with 8 frames, index 8 becomes 0.
        _fNeedShowPicIndex = _fNeedShowPicIndex % _totalPicNum;
        SetUv();

        // End handling runs as soon as the last frame is shown, not after it has stayed for a full
        // interval. With a single frame the index is always 0, so this fires on every advance.
        if (_fNeedShowPicIndex == _totalPicNum - 1)
        {
            m_fLoopNum++;
            if (!IsLoop)
            {
                m_bCanPlay = false;
            }
            if (m_Cb != null)
            {
                m_Cb(m_sRoleAction, m_sClipName);
            }
            // The per-play callback is cleared after a non-looping end, while m_Cb stays for later
            // plays.
            if (m_pCallBack != null)
            {
                m_pCallBack();
                if (!IsLoop)
                    m_pCallBack = null;
            }
        }
    }

    [ContextMenu("RestAnim")]
    public void ResetAnim()
    {
        // Outside play mode, such as a call from the context menu, Init has not fetched the
        // components, so they are looked up here.
        if (!Application.isPlaying)
        {
            if (m_Render == null)
            {
                m_Render = GetComponent<Renderer>();
            }
            if (m_MeshFilter == null)
            {
                m_MeshFilter = GetComponent<MeshFilter>();
            }
        }
        _fNeedShowPicIndex = 0;
        _material = m_Render.sharedMaterial;
        _fRowNum = m_pActionVo.xNum;
        _fColumnNum = m_pActionVo.yNum;
        // Frame count divided by clip time gives frames per second; e.g. 12 frames over 1 second
        // advance every 1/12 s.
        m_fSpeed = m_pActionVo.num / m_pActionVo.time;
        // With X fixed at 0 and Y at 1, UpdateReverseType selects ReverseY.
        _fReverseX = 0;
        _fReverseY = 1;
        _totalPicNum = m_pActionVo.num;
        m_fLoopNum = 0;
        _fTimer = 0f;
        m_bCanPlay = true;
        _xPix = m_pActionVo.xPix;
        _yPix = m_pActionVo.yPix;
        // Rounds the larger sheet side up to a power of two. For example, xPix 100 times 4 gives
        // 400 and yPix 128 times 3 gives 384; log2(400) is about 8.64, which rounds up to 9, so
        // _imgSize is 512.
        int max = (int) Mathf.Max(_xPix * _fRowNum, _yPix * _fColumnNum);
        int index = Mathf.CeilToInt(Mathf.Log(max, 2));
        _imgSize = (int) Mathf.Pow(2, index);
        UpdateReverseType();
        SetUv();
    }

    public bool m_bCanPlay = false;

    private enum ReverseType
    {
        Normal = 0,
        ReverseX,
        ReverseY,
        ReverseXY
    }

    private ReverseType _reverseType = ReverseType.Normal;

    private void UpdateReverseType()
    {
        if (_fReverseX > 0.5)
        {
            if (_fReverseY > 0.5)
            {
                _reverseType = ReverseType.ReverseXY;
            }
            else
            {
                _reverseType = ReverseType.ReverseX;
            }
        }
        else
        {
            if (_fReverseY > 0.5)
            {
                _reverseType = ReverseType.ReverseY;
            }
            else
            {
                _reverseType = ReverseType.Normal;
            }
        }
    }

    private void SetUv()
    {
        if (m_MeshFilter == null)
        {
            m_MeshFilter = GetComponent<MeshFilter>();
        }
        Vector2[] uv = new Vector2[4];
        switch (_reverseType)
        {
            case ReverseType.Normal:
                // In the Normal layout, columns run left to right and rows run down from the top.
                // For example, 4 columns, 2 rows and index 5 give x (5/4)%1 = 0.25 and y 1 - 0.5 *
                // 2 = 0.
                _fOffsetX = ((_fNeedShowPicIndex / _fColumnNum) % 1);
                _fOffsetY = (1 - (1 / _fRowNum) * (1 + Mathf.Floor(_fNeedShowPicIndex / _fColumnNum)));
                break;
            case ReverseType.ReverseX:
                // ReverseX mirrors the column, so the same index 5 starts at x 0.75 - 0.25 = 0.5.
                _fOffsetX = ( 1 - (1 / _fColumnNum)) - ((_fNeedShowPicIndex / _fColumnNum) % 1);
                _fOffsetY = (1 - (1 / _fRowNum) * (1 + Mathf.Floor(_fNeedShowPicIndex / _fColumnNum)));
                break;
            case ReverseType.ReverseY:
                // For the ReverseY case, the cell is indexed in pixel units of _xPix / _imgSize
                // across and _yPix / _imgSize down, with row = floor(index / columns). The X cell
                // is index % columns.
                _fOffsetX = (_xPix/ (float)_imgSize) * (_fNeedShowPicIndex % _fColumnNum);
                // With xPix 100, yPix 128, _imgSize 512, 3 columns and index 4, x is 100/512,
                // about 0.195, and y is 128/512 = 0.25.
                _fOffsetY = (_yPix / (float)_imgSize) * (Mathf.Floor(_fNeedShowPicIndex / _fColumnNum));
                break;
            case ReverseType.ReverseXY:
                _fOffsetX = ((1 - (1 / _fColumnNum)) - ((_fNeedShowPicIndex / _fColumnNum) % 1));
                // Mirrors the column as ReverseX does and counts rows up from the bottom, so row 1
                // of 2 starts at y 0.5.
                _fOffsetY = ((1 / _fRowNum) * (Mathf.Floor(_fNeedShowPicIndex/_fColumnNum)));
                break;
        }
        // Each cell spans 1 / _fColumnNum across and 1 / _fRowNum up. Flipping swaps indices 0
        // with 2 and 1 with 3, exchanging the left and right UV edges.
        uv[m_bFilp ? 2 : 0].Set(_fOffsetX, _fOffsetY);
        uv[m_bFilp ? 0 : 2].Set(_fOffsetX + (1 / _fColumnNum), _fOffsetY);
        uv[m_bFilp ? 1 : 3].Set(_fOffsetX, (_fOffsetY+(1 / _fRowNum)));
        uv[m_bFilp ? 3 : 1].Set(_fOffsetX + (1 / _fColumnNum), (_fOffsetY+(1 / _fRowNum)));
        m_MeshFilter.mesh.uv = uv;
    }

    private void OnDestroy()
    {
        UnRegTimeChange();
    }
}
