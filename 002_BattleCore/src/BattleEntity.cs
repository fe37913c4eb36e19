using System.Collections.Generic;
using GameFramework.EventSystem;

/// <summary>
/// Entity with an id, time scale, owned timers and a flat list of children. OnDestroy must run to
/// unhook the event and free the timers.
/// </summary>
public class BattleEntity:ITimeScale
{
	#region field

	/// <summary>
	/// 编号
	/// </summary>
	private int m_iId;
    
	/// <summary>
	///  时间模型
	/// </summary>
	private TimeModel m_ETModel;

	/// <summary>
	/// 时间缩放比例
	/// </summary>
	private float m_fTimeScale;

	/// <summary>
	/// 待销毁管理
	/// </summary>
	protected bool m_bDestroy = false;

    private bool m_bInit = false;

    /// <summary>
    /// 将会直接移除掉 同销毁 存储child 集合
    /// </summary>
    protected List<BattleEntity> m_lisChild = new List<BattleEntity>();

	/// <summary>
	/// 父容器
	/// </summary>
	private BattleEntity m_parent=null;

	/// <summary>
	/// 属性集合
	/// </summary>
	private GameAttrList m_Properties = new GameAttrList();

    List<int> m_lisTimerIds = new List<int>();
	#endregion



	#region property

	/// <summary>
	/// 编号
	/// </summary>
	public int Id {
		get {
			return m_iId;
		}
	}
    
	/// <summary>
	///  时间模型
	/// </summary>
	public TimeModel ETimeModel{
		get {
			return m_ETModel;
		}
	}

	/// <summary>
	/// 时间缩放比例
	/// </summary>
	public float TScale{
		get {
			return m_fTimeScale;
		}
	}

	/// <summary>
	/// 待销毁管理
	/// </summary>
	public bool DestroyFlag{
		get {
			return m_bDestroy;
		}
		set {
			m_bDestroy = value;
		}
	}

	/// <summary>
	/// 属性集合
	/// </summary>
	public GameAttrList EntityAttr {
		get {
			return m_Properties;
		}
	}

	/// <summary>
	/// 得到角色属性
	/// </summary>
	/// <value>The <see cref="BattleEntity"/>.</value>
	/// <param name="key">Key.</param>
	public GameAttr this [string key] {
		get {
			return m_Properties[key];
		}
	}

    #endregion

    public void AddTimerRef(int timerId)
    {
        m_lisTimerIds.Add(timerId);
    }

    public virtual void ClearUsedTimers()
    {
        for (int i = 0; i < m_lisTimerIds.Count; i++)
        {
            // Timers are removed from the manager by the ids recorded in AddTimerRef, then the
            // list is emptied so a second call does nothing.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(m_lisTimerIds[i]);
        }
        m_lisTimerIds.Clear();
    }

	#region function

	public void Init(int id,TimeModel tModel){
		m_iId = id;
        m_bInit = true;
		m_ETModel = tModel;
		// Registers for events before reading the current scale, so a change that arrives just
		// after is not missed. Calling Init twice registers twice.
		RegTimeChange();
		m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(tModel);
	}

	/// <summary>
	/// 创建时候会调用
	/// </summary>
	public virtual void OnCreate(params object[] args)
	{

	}

	/// <summary>
	/// 销毁
	/// </summary>
	public virtual void OnDestroy()
	{
		UnRegTimeChange ();

        ClearUsedTimers();
	}

	/// <summary>
	/// 驱动帧
	/// </summary>
	/// <param name="deltaTime">间隔时间</param>
	public virtual void OnUpdate(float deltaTime){
        if (!m_bInit)
        {
            return;
        }
	}

	/// <summary>
	/// 接收消息
	/// </summary>
	public virtual bool HandleMessage(MessageBody body){
		return false;
	}

	/// <summary>
	/// 插入对象
	/// </summary>
	/// <param name="id">Id.</param>
	public void InsertChild(int id){
		// Unknown ids are ignored. The same id added twice is stored twice.
		BattleEntity bt = Singleton<BattleEntityFactory>.Instance.GetBtEntity (id);
		if (bt != null) {
			m_lisChild.Add (bt);
		}
	}

	public BattleEntity GetChild(int id){
		for (int i = 0; i < m_lisChild.Count; i++) {
			if (m_lisChild [i].Id == id) {
				return m_lisChild [i];
			}
		}
		return null;
	}

	public bool IsChild(int id){
		for (int i = 0; i < m_lisChild.Count; i++) {
			if (m_lisChild [i].Id == id) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 移除对象
	/// </summary>
	/// <param name="id">Id.</param>
	public void DelChild(int id){
		for (int i = 0; i < m_lisChild.Count; i++) {
			if (m_lisChild [i].Id == id) {
				m_lisChild.RemoveAt (i);
				// Steps back after removal so every matching entry is removed, not just the first.
				i--;
			}
		}
	}

	public int GetChildCount(){
		return m_lisChild.Count;
	}

	/// <summary>
	/// 释放自己的所有对象
	/// </summary>
	public void DelAllChild(){
		// Only forgets the children. They are not destroyed or reparented.
		m_lisChild.Clear ();
	}

	/// <summary>
	/// 设置父对象
	/// </summary>
	/// <param name="t">T.</param>
	public void SetParent(BattleEntity t){
		m_parent = t;
	}

	/// <summary>
	/// 得到父对象
	/// </summary>
	public BattleEntity GetParent(){
		return m_parent;
	}

	/// <summary>
	///  判断该类父对象是否存在且不为空
	/// </summary>
	public bool ParentNotNull(){
		return m_parent != null;
	}

	/// <summary>
	/// 注册时间缩放事件
	/// </summary>
	public void RegTimeChange(){
		Singleton<GameEventMgr>.Instance.AddEvent<TimeModel> (GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
	}

	/// <summary>
	/// 注销时间缩放事件
	/// </summary>
	public void UnRegTimeChange(){
		Singleton<GameEventMgr>.Instance.RemoveEvent<TimeModel>(GameEventType.TIMESCALE_CHANGE, TimeScaleChange);
	}

	/// <summary>
	///  时间模型改变
	/// </summary>
	/// <param name="model">Model.</param>
	protected virtual void TimeScaleChange(TimeModel model){
		// Only changes for this entity's own time model update its scale.
		if (model == ETimeModel) {
			m_fTimeScale = MonoBehaviourSingleton<TimeScaleMgr>.Instance.GetTS(ETimeModel);
		}
	}

	/// <summary>
	/// 触发碰撞
	/// </summary>
	public virtual void OnTriggerEnter(UnityEngine.Collider other){
	}
    #endregion
}
