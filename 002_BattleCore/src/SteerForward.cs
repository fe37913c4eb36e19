using UnityEngine;

public class SteerForward : SteerBase {
    /// <summary>
    /// 方向上的力大小
    /// </summary>
    public float m_fForwardForce = 10;

    public override string CName
    {
        get
        {
            return SteerName.NameSteerForward;
        }
    }

    /// <summary>
    /// 沿当前朝向的力
    /// </summary>
    /// <returns></returns>
    public override Vector3 CalculateForce()
    {
        // Never zero, so this steer never reports arrival and keeps Vehicle's velocity from being
        // zeroed.
        Vector3 force = m_pVehicle.Forward * m_fForwardForce;

        return force;
    }


    // Update is called once per frame
    void Update()
    {

    }
}
