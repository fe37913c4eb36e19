/*
 * Plays actions on a Unity Animator by firing triggers named by the action config, and reports
 * when each clip finishes. Init must run first: it caches the Animator and adds a ClipOver event
 * at the end of every clip in the controller. It also subscribes to time-scale changes. Unity then
 * calls ClipOver at each clip's end, which feeds the completion callback, the per-play callback
 * and loop restarts. A delayed Play is held in m_fDelay and started later by Update, counted in
 * scaled time.
 */
using System;
using UnityEngine;
using GameFramework.EventSystem;

public class AnimationComp : MonoBehaviour, IAnimationComp, ITimeScale
{
	/// <summary>
	/// Unity animation events call a method by this name, so it must match ClipOver below.
	/// </summary>
	const string c_strClipOverEventName = "ClipOver";

	Animator m_pAnimator;
	bool m_bIsLoop = false;
	string m_sClipName = "";
	string m_sRoleAction;
	bool upOrderLayer;

	int m_iCompCount = 0;
	float m_fDelay = 0;
	/// <summary>
	/// Scaled seconds counted towards m_fDelay. A non-zero m_fDelay means a start is still pending.
	/// </summary>
	float m_fPassDelay = 0;
	float m_fSpeed = 1f;
	/// <summary>
	/// Changed only by TimeScaleChange, so it stays 1 until an event for this component's TimeModel
	/// arrives.
	/// </summary>
	float m_fTimeScale = 1f;
	TimeModel m_eTimeModel = TimeModel.Others;
	AnimationState m_pState;
	Action<string, string> m_pComp;
	Action m_pCallBack;
	ActionModelSt m_pActionVo;

	public bool IsLoop { get { return m_bIsLoop; } }

	public string PlayClipName { get { return m_sClipName; } }

	public string RoleAction { get { return m_sRoleAction; } }

	public bool UpOrderLayer
	{
		get{return this.upOrderLayer;}
		set{this.upOrderLayer = value;}
	}
	
	public float Speed
	{
		get{return this.m_fSpeed;}
		set{this.m_fSpeed = value;}
	}
	
    public Animator BingAnimator
    {
	    get { return this.m_pAnimator; }
    }

    public TimeModel ETimeModel { get { return m_eTimeModel; } }

	public float TScale { get { return m_fTimeScale; } }

	public void Init (GameObject gObj, Action<string, string> compCB, TimeModel tModel)
	{
		m_pAnimator = gObj.GetComponent<Animator> ();

		// With no Animator, Init stops here: no callback is stored and no time-scale subscription
		// is made.
		if (m_pAnimator == null) {
			Debugger.LogFormat ("animation is null");
			return;
		}

		m_pComp = compCB;

		m_eTimeModel = tModel;

		AddFinishEvent ();

		RegTimeChange ();
	}

	/// <summary>
	/// A clip that already has a ClipOver event is skipped, so calling Init again does not stack
	/// duplicate events. Each new event sits at time == clip length and carries the clip name.
	/// </summary>
	void AddFinishEvent ()
	{
		AnimationClip[] clips = m_pAnimator.runtimeAnimatorController.animationClips;

		AnimationEvent evt;

		bool canAdd = true;

		for (int i = 0; i < clips.Length; i++) {
			AnimationClip temp = clips [i];
			canAdd = true;

			for (int j = 0; j < temp.events.Length; j++) {
				if (temp.events [j].functionName == c_strClipOverEventName) {
					canAdd = false;
					break;
				}
			}

			if (canAdd) {
				evt = new AnimationEvent ();
				evt.functionName = c_strClipOverEventName;
				evt.stringParameter = temp.name;
				evt.time = temp.length;
				evt.messageOptions = SendMessageOptions.DontRequireReceiver;

				temp.AddEvent (evt);
			}
		}
	}

	/// <summary>
	/// The per-play callback is kept while looping so it fires on every pass. For a one-shot play
	/// it is dropped after the first finish.
	/// </summary>
	void ClipOver (string clipName)
	{
		m_iCompCount++;
		if (m_pComp != null) {
			m_pComp (m_sRoleAction, clipName);
		}

		if (m_pCallBack != null) {
			m_pCallBack ();

			if (!m_bIsLoop)
				m_pCallBack = null;
		}

		// Firing the trigger again replays the clip, because it does not repeat by itself.
		if (m_bIsLoop) {
			m_pAnimator.SetTrigger (m_sClipName);
		}
	}
		
	bool CheckPlay(int actionId){
		if (!ConfigManager.Instance.DicActionModel.ContainsKey (actionId)) {
			return false;
		}
		return true;
	}

	public void Play (string actionEnum, int actionId, bool isLoop, float delay = 0)
	{
		if (!CheckPlay (actionId)) {
			return;
		}
		m_pCallBack = null;
		DoPlay (actionEnum, actionId, isLoop, delay);
	}

	public void Play (string actionEnum, int actionId, bool isLoop, Action callBack)
	{
		if (!CheckPlay (actionId)) {
			return;
		}
		m_pCallBack = callBack;
		DoPlay (actionEnum, actionId, isLoop);
	}

	void DoPlay (string actionEnum, int actionId, bool isLoop, float delay = 0)
	{
		m_pActionVo = ConfigManager.Instance.DicActionModel [actionId];

		string strClipName = m_pActionVo.picName;
		m_sClipName = m_pActionVo.picName;
		this.m_sRoleAction = actionEnum;
		
		m_bIsLoop = isLoop;
		m_iCompCount = 0;

		m_fDelay = delay;
		m_fPassDelay = 0;

		// With a non-zero delay, Update starts the state later. For example, delay 0.5 at time
		// scale 2 starts after 0.25 real seconds.
		if(m_fDelay == 0)
		    m_pAnimator.SetTrigger (strClipName);
	}

	public void Stop ()
	{
	}
	
	public void SetFlip(bool bFilp)
	{
		m_pAnimator.gameObject.transform.localEulerAngles = SlgDef.GetDirByBLeft(bFilp);
	}


	public void SetOrder (string layer, int order)
	{
	}

	public void Update ()
	{
		if (m_fDelay != 0) {
			m_fPassDelay += Time.deltaTime * m_fTimeScale;
			if (m_fPassDelay >= m_fDelay) {
				m_pAnimator.Play (m_sClipName);
				m_fDelay = 0;
			}
		}
	}

	public void RegTimeChange ()
	{
		GameEventMgr.Instance.AddEvent<TimeModel> (GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
	}

	public void UnRegTimeChange ()
	{
		GameEventMgr.Instance.RemoveEvent<TimeModel> (GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
	}

	/// <summary>
	/// Events for other TimeModels are ignored. Animator.speed takes the new scale, so clip ends,
	/// and with them ClipOver, speed up or slow down too.
	/// </summary>
	void TimeScaleChange (TimeModel model)
	{
		if (model == this.ETimeModel) {
			m_fTimeScale = TimeScaleMgr.Instance.GetTS (this.ETimeModel);

			m_pAnimator.speed = m_fTimeScale;
		}
	}

	/// <summary>
	/// Unsubscribing keeps the global event manager from calling back into a destroyed component.
	/// </summary>
	void OnDestroy ()
	{
		UnRegTimeChange ();
	}
}
