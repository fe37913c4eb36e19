/*
 * Plays frame-by-frame animations cut from a packed sprite sheet. Each action id maps to a
 * configured clip whose frames are pixel rectangles, and Update picks the frame from elapsed time,
 * then rewrites the mesh UVs, scale and local offset to fit it. Init must run before Play, because
 * it fetches the renderer and mesh filter, creates the material cache and effect lists, and
 * subscribes to time-scale changes, which OnDestroy removes. Starting a new action also spawns its
 * configured effects, which are split into those cleared on restart or change and those kept until
 * ClearAllFx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework.EventSystem;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TpSheetUvComp : MonoBehaviour, IAnimationComp, ITimeScale
{
    public int InitPlayId = 0;
    private bool _mBWork = false;
    private float _mFPassTime = 0;
    private int _mIPicIndex = 0;
    private bool _mBFilp = false;
    private Action<string, string> _mFuncClipOver;
    private Action _mFuncPlayOverDo;
    private Renderer _mRender;
    private MeshFilter _mMeshFilter;
    private ActionFrameSt _mPActionVo;
    /// <summary>
    /// Starts at -1 so the first Update after a reset always differs from the clamped index and
    /// applies that frame.
    /// </summary>
    private int _mILastPicIndex = -1;
    private Dictionary<string, Material> _mDicMaterials;
    private Vector2[] _mV2UvCache;
    /// <summary>
    /// Effects flagged 1 in the action config; they are removed whenever the action changes or the
    /// clip loops. Effects flagged 0 go to notClearFxs, which only ClearAllFx empties.
    /// </summary>
    private List<SpEffectObject> clearFxs;
    private List<SpEffectObject> notClearFxs; 
    private GameObject _pRoot;
    private int _bindEntityId;
    private ActionRoleSt _roleConf;
    private TimeModel _eTimeModel = TimeModel.Others;
    private bool _isLoop = false;
    private float _speed = 1f;
    private string _playClipName;
    private string _roleAction;
    private float _tScale;
    private bool _upOrderLayer;

#region interface

    public TimeModel ETimeModel
    {
        get { return _eTimeModel; }

        private set { _eTimeModel = value; }
    }

    public bool IsLoop
    {
        get { return _isLoop; }

        private set { _isLoop = value; }
    }

    public float Speed
    {
        get { return _speed; }

        set { _speed = value; }
    }

    public string PlayClipName
    {
        get { return _playClipName; }

        private set { _playClipName = value; }
    }

    public string RoleAction
    {
        get { return _roleAction; }

        private set { _roleAction = value; }
    }

    public float TScale
    {
        get { return _tScale; }

        private set { _tScale = value; }
    }

    public bool UpOrderLayer
    {
        get { return _upOrderLayer; }

        set { _upOrderLayer = value; }
    }

    #endregion
    private object _refObj;

    private void Awake()
    {
        // A nonzero InitPlayId makes the object drive itself, using its own renderer and the
        // default time model, and start that action looping with no action name.
        if (InitPlayId != 0)
        {
            Init(gameObject, null, ETimeModel);
            Play(null, InitPlayId, true);
        }

        _refObj = new object();
    }

    public void Init(GameObject go,Action<string, string> cb,
        TimeModel model,GameObject gRoot = null,int cEntity = 0,ActionRoleSt roleActionConf = null)
    {
        _mRender = go.GetComponent<Renderer>();
        _mMeshFilter = go.GetComponent<MeshFilter>();
        _mFuncClipOver = cb;
        ETimeModel = model;
        RegTimeChange();
        TScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
        _mDicMaterials = new Dictionary<string, Material>();
        clearFxs = new List<SpEffectObject>();
        notClearFxs = new List<SpEffectObject>();
        _pRoot = gRoot;
        _bindEntityId = cEntity;
        _roleConf = roleActionConf;
    }

    public void AddMaterial(string path, Material mat)
    {
        // The first material registered for a path is kept, and later ones for the same path are
        // ignored.
        if (_mDicMaterials.ContainsKey(path) == false)
        {
            _mDicMaterials.Add(path, mat);
        }
    }

    bool CheckPlay(int actionId)
    {
        // Rejects ids missing from the action-frame table and clips with no frame list, logging
        // either case, so Update can index ActionInfo.
        if (!Singleton<ConfigManager>.Instance.DicActionFrame.ContainsKey(actionId))
        {
            Debugger.LogFormat("{0} 没有在actionFrame表中找到", actionId);
            return false;
        }

        ActionFrameSt actionFrame = Singleton<ConfigManager>.Instance.DicActionFrame[actionId];

        if (actionFrame.ActionInfo == null)
        {
            Debug.LogFormat("{0} 配置里没有 动作:{1}", actionFrame.tpsheetPath, actionFrame.tpsheetClipName);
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
    /// <param name="callBack">播放完成的回调</param>
    public void Play(string actionEnum, int actionId, bool isLoop, Action callBack)
    {
        if (!CheckPlay(actionId))
            return;
        _mFuncPlayOverDo = callBack;
        DoPlay(actionEnum, actionId, isLoop);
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
        _mFuncPlayOverDo = null;
        DoPlay(actionEnum, actionId, isLoop);
    }

    void DoPlay(string actionEnum, int actionId, bool isLoop)
    {
        // True when the action name differs from the current one, and only that case restarts
        // time, frame index and effects. Replaying the same name keeps the elapsed time, so the
        // clip continues from its current frame.
        bool sameAction = RoleAction != actionEnum;
        this.RoleAction = actionEnum;
        _mPActionVo = Singleton<ConfigManager>.Instance.DicActionFrame[actionId];
        IsLoop = isLoop;
        this.PlayClipName = _mPActionVo.tpsheetClipName;
        // This is set on every Play, so a finished non-looping clip replayed under the same name
        // runs again from its start, because Update already zeroed the elapsed time.
        _mBWork = true;
        if (sameAction)
        {
            _mFPassTime = 0;
            _mIPicIndex = 0;
            _mILastPicIndex = -1;
            ClearFx();
            PlayEffect(_mPActionVo);
        }

        // On a cache miss the material is requested through ResFunc, and its callback adds it to
        // the cache. The check below assigns it only if it is already there.
        if (_mDicMaterials.ContainsKey(_mPActionVo.tpMaterialPath) == false)
        {
            ResFunc.ReadSimpleResSync<Material>(_refObj, ResExtType.Matrial, _mPActionVo.tpMaterialPath,
                null, (obj, reqId) =>
                {
                    _mDicMaterials.Add(_mPActionVo.tpMaterialPath, obj);
                }, true);
        }
        if (_mDicMaterials.ContainsKey(_mPActionVo.tpMaterialPath) == true)
        {
            _mRender.sharedMaterial = _mDicMaterials[_mPActionVo.tpMaterialPath];   
        }
    }

    public void SetFlip(bool bFilp)
    {
        _mBFilp = bFilp;
    }

    public void SetOrder(string layer, int order)
    {
    }

    public void Stop()
    {
    }

    public void UnRegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    public void RegTimeChange()
    {
        Singleton<GameEventMgr>.Instance.AddEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    void TimeScaleChange(TimeModel model)
    {
        if (model == ETimeModel)
        {
            TScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
        }
    }

    /// <summary>
    /// Converts a frame's pixel rectangle into UVs by dividing by the sheet size. For example, x 0,
    /// y 0, w 64, h 32 on a 256 by 128 sheet gives (0,0), (0.25,0.25), (0.25,0) and (0,0.25) at
    /// indices 0 to 3. Flipping swaps 0 with 2 and 1 with 3, exchanging the left and right edges.
    /// The same array is reused and overwritten on each call.
    /// </summary>
    public Vector2[] GetMeshUv(TpSheetActionSt conf)
    {
        if (_mV2UvCache == null)
        {
            _mV2UvCache = new Vector2[4];
        }

        _mV2UvCache[_mBFilp ? 2 : 0].Set(1.0f * conf.x / conf.TpSheetW,1.0f * conf.y / conf.TpSheetH);
        _mV2UvCache[_mBFilp ? 3 : 1].Set(1.0f * (conf.x+conf.w) / conf.TpSheetW,1.0f * (conf.y+conf.h) / conf.TpSheetH);
        _mV2UvCache[_mBFilp ? 0 : 2].Set(1.0f * (conf.x+conf.w) / conf.TpSheetW,1.0f * (conf.y) / conf.TpSheetH);
        _mV2UvCache[_mBFilp ? 1 : 3].Set(1.0f * (conf.x) / conf.TpSheetW,1.0f * (conf.y+conf.h) / conf.TpSheetH);
        return _mV2UvCache;
    }

    /// <summary>
    /// Treats 100 sheet pixels as one local unit, so a 64 by 32 frame scales the transform to 0.64
    /// by 0.32 and keeps its z scale.
    /// </summary>
    public void SetMeshScale(Transform tf,TpSheetActionSt conf)
    {
        tf.localScale = new Vector3(1.0f*conf.w/100,1.0f*conf.h/100, tf.localScale.z);
    }

    /// <summary>
    /// Moves the quad so the frame's pivot sits at the origin. A pivot of 0.5 gives no shift, while
    /// xPivot 0 on a 64-pixel frame gives +0.32 unflipped and -0.32 flipped. The y shift ignores
    /// flipping.
    /// </summary>
    public void SetMeshOffset(Transform tf, TpSheetActionSt conf)
    {
        tf.localPosition = new Vector3((_mBFilp ? 1 : -1) * (conf.xPivot - 0.5f) * conf.w / 100, -1 * (conf.yPivot - 0.5f) * conf.h / 100, tf.localPosition.z);
    }

    private void Update()
    {
        if (!_mBWork) return;

        // Elapsed time follows both the time-model scale and Speed, so either one at 0 freezes the
        // clip.
        _mFPassTime += Time.deltaTime*TScale*Speed;
        // Spreads the frames evenly over the clip time: a 1-second clip with 10 frames at 0.35 s
        // shows frame 3. Clamping holds the last frame until the clip end below is handled.
        _mIPicIndex = (int)(_mFPassTime / _mPActionVo.time * _mPActionVo.ActionInfo.Count);
        _mIPicIndex = Mathf.Clamp(_mIPicIndex, 0, _mPActionVo.ActionInfo.Count-1);

        if (_mILastPicIndex != _mIPicIndex)
        {
            _mILastPicIndex = _mIPicIndex;

            var cConf = _mPActionVo.ActionInfo[_mIPicIndex];
            
            // Reading MeshFilter.mesh gives this object its own mesh instance, so writing the UVs
            // leaves the shared mesh asset untouched.
            _mMeshFilter.mesh.uv = GetMeshUv(cConf);

            SetMeshScale(transform,cConf);
            SetMeshOffset(transform,cConf);
        }

        // At clip end, elapsed time restarts at 0 instead of carrying the overshoot. A non-looping
        // clip stops with its last frame still shown.
        if (_mFPassTime > _mPActionVo.time)
        {
            _mFPassTime = 0;
            if (!IsLoop)
            {
                _mBWork = false;
            }
            // The clip-over callback fires at every end, including each loop. The play-over
            // callback fires too, but it is dropped after a non-looping end.
            if (_mFuncClipOver != null)
            {
                _mFuncClipOver(RoleAction, PlayClipName);
            }
            if (_mFuncPlayOverDo != null)
            {
                _mFuncPlayOverDo();
            }
            if (!IsLoop&&_mFuncPlayOverDo != null)
            {
                _mFuncPlayOverDo = null;
            }
            if (IsLoop)
            {
                ClearFx();
                PlayEffect(_mPActionVo);
            }
        }
    }

    private void OnDestroy()
    {
        UnRegTimeChange();
        _refObj = null;
    }

    void PlayEffect(ActionFrameSt conf)
    {
        if (conf.actionSp == null)
        {
            return;
        }

        for (int i = 0; i < conf.actionSp.Count; ++i)
        {
            // Each actionSp entry's x picks the effect and its y picks the lifetime list; a y
            // other than 0 or 1 puts the effect in neither list. Effects attach under _pRoot when
            // one is given, and they take the flip state only when created.
            var spEff = Singleton<SpEffectMgr>.Instance.CreateEffectObj(conf.actionSp[i].x, BattleDef.GetPoolNameByModel(ETimeModel),ETimeModel, _bindEntityId, _pRoot==null ? null : _pRoot.transform,_roleConf);
            spEff.FilpX = _mBFilp;
            if (conf.actionSp[i].y == 1)
            {
                clearFxs.Add(spEff);
            }
            else if (conf.actionSp[i].y == 0)
            {
               notClearFxs.Add(spEff);
            }
        }
    }

    void ClearFx()
    {
        for (int i = 0; i < clearFxs.Count; i++)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(clearFxs[i], false);
        }
        clearFxs.Clear();
    }

    public void ClearAllFx()
    {
        for (int i = 0; i < clearFxs.Count; i++)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(clearFxs[i], false);
        }   
        clearFxs.Clear();
        for (int i = 0; i < notClearFxs.Count; i++)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(notClearFxs[i], false);
        }   
        notClearFxs.Clear();
    }
}
