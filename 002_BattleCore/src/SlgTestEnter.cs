/********************************************************************
	purpose:SLG测试入口
*********************************************************************/

using UnityEngine;

/// <summary>
/// SLG测试入口
/// </summary>
public class SlgTestEnter : MonoBehaviour
{
    /// <summary>
    /// TimeScaleMgr is created before SlgLogic.
    /// </summary>
    void Start()
    {
        MonoBehaviourSingleton<TimeScaleMgr>.CreateInstance();
        MonoBehaviourSingleton<SlgLogic>.CreateInstance();
    }

    void Update()
    {
        // Each frame ticks the entity factory, then the message dispatcher, then effects, all with
        // the same deltaTime.
        Singleton<BattleEntityFactory>.Instance.OnUpdate(Time.deltaTime);
        Singleton<EntityMessageDispatcher>.Instance.OnUpdate(Time.deltaTime);
        Singleton<SpEffectMgr>.Instance.OnUpdate(Time.deltaTime);
    }
}
