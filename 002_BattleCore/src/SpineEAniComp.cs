/*
 * Plays Spine skeleton actions named by the action-spine config. It detects each clip's end with a
 * ModelTimerMgr timer set to the clip's duration, not with Spine events. Each play also spawns
 * configured effect objects, schedules camera shakes and sounds, and records every timer id in
 * m_lisTimers so the next play or Stop can cancel them. Effects are split into ones removed at the
 * next action and ones kept until ClearAllFx. The time scale for the component's TimeModel is
 * applied to the main skeleton and to any effect skeletons. Init creates the effect and timer
 * lists, so it must run before Play or the UpOrderLayer setter.
 */
using System;
using System.Collections.Generic;
using GameFramework.EventSystem;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineEAniComp : MonoBehaviour, IAnimationComp, ITimeScale
{
    private string m_sRoleAction;
    private string m_sClipName;
    private float m_fTimeScale;

    private Action<string, string> m_pComp;

    Action m_pCallBack;

    private GameObject m_pRoot;
    private GameObject m_pRenderFoot;
    private SkeletonAnimation m_pSkele;

    private Dictionary<string, List<SkeletonAnimation>> dicEffSkeles;

    private Dictionary<Spine.AnimationState, SkeletonAnimation> dicState_Skele;

    private ActionSpineSt m_pActionVo;
    private Renderer m_pMainRender;

    private List<SpEffectObject> clearFxs;

    private List<SpEffectObject> notClearFxs;

    /// <summary>
    /// Ids of every pending clip-end, shake and sound timer, cancelled together by ClearTimers.
    /// </summary>
    private List<int> m_lisTimers;

    private ActionRoleSt m_pActionRoleConf;


    private int cEntityId;
    


    private bool upOrderLayer = false;
    private TimeModel m_eTimeModel = TimeModel.Others;
    private bool m_bIsLoop = false;
    /// <summary>
    /// Number of times the clip-end timer has fired since the last DoPlay.
    /// </summary>
    private int m_iLoopNum = 0;

    private int m_fTimerId = 0;

    private float m_fSpeed = 1f;

    private bool m_bPlayVoice = false;

    public float Speed { get { return this.m_fSpeed; } set { this.m_fSpeed = value; } }
    public string RoleAction { get { return this.m_sRoleAction; } }
    public TimeModel ETimeModel { get { return m_eTimeModel; } }

    /// <summary>
    /// Setting this re-sorts every live effect to the layer chosen by its config upDown value. The
    /// lists must already exist from Init.
    /// </summary>
    public bool UpOrderLayer
    {
        get { return this.upOrderLayer; }
        set
        {
            this.upOrderLayer = value;

            for (int i = 0; i < clearFxs.Count; i++)
            {
                clearFxs[i].SpSortLayer = BattleDef.GetOrderLayer((SpOrderConf.OrderType)clearFxs[i].Config.upDown, value);
            }
            for (int i = 0; i < notClearFxs.Count; i++)
            {
                notClearFxs[i].SpSortLayer = BattleDef.GetOrderLayer((SpOrderConf.OrderType)notClearFxs[i].Config.upDown, value);
            }
        }
    }

    public bool IsLoop { get { return m_bIsLoop; } }
    public string PlayClipName { get { return m_sClipName; } }

    public float TScale { get { return m_fTimeScale; } }

    public bool PlayVoice { get { return this.m_bPlayVoice; } set { this.m_bPlayVoice = value; } }

    public void Init(GameObject gObj , GameObject gRoot,int cEntity, ActionRoleSt roleActionConf, Action<string, string> compCB, TimeModel tModel)
    {
        m_pRenderFoot = gObj;
        m_pRoot = gRoot;
        m_pSkele = gObj.GetComponent<SkeletonAnimation>();
        this.cEntityId = cEntity;

        m_pMainRender = gObj.GetComponent<Renderer>();

        m_pComp = compCB;

        m_eTimeModel = tModel;
        m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(tModel);

        RegTimeChange();

        clearFxs = new List<SpEffectObject>();
        notClearFxs = new List<SpEffectObject>();

        m_lisTimers = new List<int>();

        this.m_pActionRoleConf = roleActionConf;
        // Model equals this component's own, so the current scale is pushed onto the skeleton at
        // once instead of waiting for an event.
        TimeScaleChange(tModel);
    }

    bool CheckPlay(int actionId)
    {
        if (!ConfigManager.Instance.DicActionSpine.ContainsKey(actionId))
        {
            Debugger.LogFormat("{0} 没有在actionSpine表中找到", actionId);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The delay argument is not forwarded to DoPlay.
    /// </summary>
    public void Play(string actionEnum, int actionId, bool isLoop, float delay = 0)
    {
        if (!CheckPlay(actionId)) return;
        m_pCallBack = null;
        DoPlay(actionEnum, actionId, isLoop);
    }

    public void Play(string actionEnum, int actionId, bool isLoop, Action callBack)
    {
        if (!CheckPlay(actionId)) return;
        m_pCallBack = callBack;
        DoPlay(actionEnum, actionId, isLoop);
    }

    /// <summary>
    /// Order matters. PlayClip cancels all timers in m_lisTimers before it adds the clip-end timer,
    /// so shake and sound timers must be scheduled after it, or they would be cancelled straight
    /// away. ClearFx runs before PlayEffect, so only the previous action's clearable effects are
    /// removed.
    /// </summary>
    void DoPlay(string actionEnum, int actionId, bool isLoop)
    {
        m_bIsLoop = isLoop;
        StopClip(m_pSkele, false);
        m_iLoopNum = 0;
        m_pActionVo = ConfigManager.Instance.DicActionSpine[actionId];
        this.m_sRoleAction = actionEnum;
        m_sClipName = m_pActionVo.picName;
        PlayClip(m_pSkele, m_pActionVo.picName, isLoop, false);
        ClearFx();
        PlayEffect(m_pActionVo);
        PlayShake(m_pActionVo);
        PlaySound(m_pActionVo);
    }

    public void Stop()
    {
        ClearTimers();
    }

    /// <summary>
    /// A clip name missing from the skeleton data is logged and nothing is played or timed.
    /// </summary>
    void PlayClip(SkeletonAnimation skele, string clipName, bool bloop, bool effSkele)
    {
        Spine.Animation anim = skele.skeleton.Data.FindAnimation(clipName);
        if (anim == null)
        {
            Debugger.LogFormat("Spine 没有找到{0}动画", clipName);
            return;
        }

        // Resetting to the setup pose stops bones and slots from the previous clip from leaking
        // into the new one.
        skele.skeleton.SetToSetupPose();

        // loop is set before AnimationName because the name assignment starts the track with the
        // current loop flag. Clearing the name first makes asking for the same clip again restart
        // it.
        skele.loop = bloop;
        skele.AnimationName = null;
        skele.AnimationName = clipName;

        if (effSkele)
        {
            skele.transform.localScale = Vector3.one;
        }
        ClearTimers();
        // The end of the clip is timed under this component's TimeModel, for the clip's full
        // duration. The description string is only diagnostic text for the timer.
        m_fTimerId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, SkeletonAnimationOverByTimer,
            skele.state.Data
                    .skeletonData
                    .FindAnimation(clipName)
                    .Duration,
            string.Format("spine动作结束计时器: 动画名:{0} 状态名:{1} 动画时长:{2}", clipName, m_sRoleAction, skele.state.Data
                    .skeletonData
                    .FindAnimation(clipName)
                    .Duration));
        m_lisTimers.Add(m_fTimerId);
    }

    void StopClip(SkeletonAnimation skele, bool effSkele)
    {
        skele.AnimationName = null;
        skele.skeleton.SetToSetupPose();
        if (effSkele)
        {
            skele.transform.localScale = Vector3.zero;
        }
    }
    
    void SkeletonAnimationOver(TrackEntry track)
    {
        if (m_pComp != null)
        {
            m_pComp(m_sRoleAction, track.Animation.name);
        }
    }

    /// <summary>
    /// Reports completion with the current role action and clip name. The per-play callback is kept
    /// only while looping.
    /// </summary>
    void SkeletonAnimationOverByTimer()
    {
        m_iLoopNum++;

        if (m_pComp != null)
        {
            m_pComp(m_sRoleAction, m_sClipName);
        }

        if (m_pCallBack != null)
        {
            m_pCallBack();

            if (!m_bIsLoop)
                m_pCallBack = null;
        }
    }


    /// <summary>
    /// Effects spawned later copy the main skeleton's FlipX in PlayEffect.
    /// </summary>
    public void SetFlip(bool bFlip)
    {
        if (m_pSkele != null)
        {
            m_pSkele.skeleton.FlipX = bFlip;
        }
        if (dicEffSkeles != null)
        {
            foreach (List<SkeletonAnimation> lis in dicEffSkeles.Values)
            {
                for (int i = 0; i < lis.Count; i++)
                {
                    lis[i].skeleton.FlipX = bFlip;
                }
            }
        }
    }

    /// <summary>
    /// Only the main renderer is re-sorted; effect ordering is set through SetSpObjOrder and
    /// UpOrderLayer.
    /// </summary>
    public void SetOrder(string layer, int order)
    {
        if (m_pMainRender != null)
        {
            m_pMainRender.sortingLayerName = layer;
            m_pMainRender.sortingOrder = order;
        }
    }

    public void RegTimeChange()
    {
        GameEventMgr.Instance.AddEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }
    public void UnRegTimeChange()
    {
        GameEventMgr.Instance.RemoveEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
    }

    /// <summary>
    /// The new scale goes to the main skeleton and to every effect skeleton in dicEffSkeles, when
    /// that dictionary exists.
    /// </summary>
    void TimeScaleChange(TimeModel model)
    {
        if (model == this.ETimeModel)
        {
            m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(m_eTimeModel);

            m_pSkele.timeScale = m_fTimeScale;

            if (dicEffSkeles != null)
            {
                foreach (KeyValuePair<string, List<SkeletonAnimation>> kv in dicEffSkeles)
                {
                    for (int i = 0; i < kv.Value.Count; i++)
                    {
                        kv.Value[i].timeScale = m_fTimeScale;
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        UnRegTimeChange();
    }

    void PlayEffSkele(string actionName)
    {
        if (dicEffSkeles.ContainsKey(actionName))
        {
            for (int i = 0; i < dicEffSkeles[actionName].Count; i++)
            {
                PlayClip(dicEffSkeles[actionName][i], actionName, false, true);
            }
        }
    }

    /// <summary>
    /// Hides stopped effect skeletons by scaling them to zero. PlayClip with effSkele set restores
    /// scale one.
    /// </summary>
    void StopEffSkele(string actionName)
    {
        if (dicEffSkeles == null) return;
        if (dicEffSkeles.ContainsKey(actionName))
        {
            for (int i = 0; i < dicEffSkeles[actionName].Count; i++)
            {
                StopClip(dicEffSkeles[actionName][i], true);
            }
        }
    }

    void EffSkeletonAniOver(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (dicState_Skele.ContainsKey(state))
        {
            StopClip(dicState_Skele[state], true);
        }
    }

    /// <summary>
    /// Each actionSp entry gives the effect to create in x. y is 1 for effects removed at the next
    /// action and 0 for effects kept until ClearAllFx. Any other y value is tracked in neither
    /// list.
    /// </summary>
    void PlayEffect(ActionSpineSt conf)
    {
        for (int i = 0; i < conf.actionSp.Count; i++)
        {
            SpEffectObject obj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(
                conf.actionSp[i].x,BattleDef.GetPoolNameByModel(m_eTimeModel),
                m_eTimeModel,
                cEntityId,
                m_pSkele.transform,
                m_pActionRoleConf);
            obj.FilpX = m_pSkele.skeleton.FlipX;
            BattleDef.SetSpObjOrder(obj, m_pRoot.transform.position, this.UpOrderLayer);
            if (conf.actionSp[i].y == 1)
            {
                clearFxs.Add(obj);
            }
            else if (conf.actionSp[i].y == 0)
            {
                notClearFxs.Add(obj);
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
    
    /// <summary>
    /// Each shake entry gives a shake type in x and a delay in milliseconds in y. For example, y =
    /// 250 fires the shake event after 0.25 seconds of model time.
    /// </summary>
    void PlayShake(ActionSpineSt conf)
    {
        float delay = 0;
        HeroCameraAgent.ShakeEnum shakeType = HeroCameraAgent.ShakeEnum.NotShake;
        for (int i = 0; i < conf.shake.Count; i++)
        {
            shakeType = (HeroCameraAgent.ShakeEnum)conf.shake[i].x;
            if (shakeType != HeroCameraAgent.ShakeEnum.NotShake)
            {
                delay = conf.shake[i].y / 1000f;
                // shakeType is declared outside the loop, so the lambda captures this
                // per-iteration copy. Without it, every lambda would see the last value.
                HeroCameraAgent.ShakeEnum curShakeType = shakeType;
                int timerId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, () =>
                {
                    GameEventMgr.Instance.TriggerEvent(GameEventType.SHAKE_CAMERA, curShakeType);
                }, delay, "");

                m_lisTimers.Add(timerId);
            }
        }
    }

    void ClearTimers()
    {
        for (int i = 0; i < m_lisTimers.Count; i++)
        {
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(m_lisTimers[i]);
        }
        m_lisTimers.Clear();
    }

    /// <summary>
    /// m_lisTimers is passed along, so any timer ids added to it are cancelled with the rest by
    /// ClearTimers. Voice lines play only while PlayVoice is set.
    /// </summary>
    void PlaySound(ActionSpineSt conf)
    {
        BattleDef.PlaySoundByListV3(conf.SE, ETimeModel, m_lisTimers);

        if (PlayVoice)
            BattleDef.PlaySoundByListV3(conf.Voice, ETimeModel, m_lisTimers);
    }
}
