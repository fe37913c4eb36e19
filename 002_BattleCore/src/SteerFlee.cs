using UnityEngine;

public class SteerFlee : SteerBase {
    /// <summary>
    /// 目标点
    /// </summary>
    public Vector3 TagPoint;
    /// <summary>
    /// 起跑线 只有目标进入该区域 自己才会开始逃离
    /// </summary>
    public float fleeDis;

    public override string CName
    {
        get
        {
            return SteerName.NameSteerFlee;
        }
    }

    public override Vector3 CalculateForce()
    {
        Vector3 force = Vector3.zero;

        // 计算远离目标的向量
        Vector3 Desired = m_pVehicle.Postion - TagPoint;  // 注意方向

        // 检查起跑线  自身在逃离区域外面 就不再逃离
        if (Desired.sqrMagnitude <= fleeDis)
        {
            // 归一化期望的速度
            force = Desired.normalized * m_pVehicle.MaxSpeed;
            // 计算操纵力
            force -= m_pVehicle.V3Velocity;
        }

        return force;
    }

    // Update is called once per frame
	void Update () 
    {
	
	}
}
