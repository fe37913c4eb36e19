/*
 * Gives a ballistic arc. Enabling the component sets the vehicle's velocity to m_v3StartSpeed, and
 * a constant downward force of m_fGravity acts while the object is at or above height m_fY.
 */
using UnityEngine;

public class SteerParabola : SteerBase {
    /// <summary>
    /// 向上的速度
    /// </summary>
    public Vector3 m_v3StartSpeed = Vector3.zero;
    /// <summary>
    /// 重力
    /// </summary>
    public float m_fGravity = -10;
    /// <summary>
    /// 抛物线最低点
    /// </summary>
    public float m_fY = 0;

    public override string CName
    {
        get
        {
            return SteerName.NameSteerParabola;
        }
    }

    private void OnEnable()
    {
        // OnEnable can run before Init has assigned a vehicle, in which case the launch velocity
        // is not set.
        if (m_pVehicle == null)
        {
            return;
        }
        m_pVehicle.V3Velocity = m_v3StartSpeed;
    }

    public override Vector3 CalculateForce()
    {

        Vector3 force;
        // Below m_fY the force is zero. If this is the only force on the vehicle,
        // Vehicle.UpdatePos then zeroes the velocity, which stops the object.
        if (transform.position.y < m_fY)
        {
            force = Vector3.zero;
        }
        else
        {
            force = new Vector3(0, m_fGravity, 0);
        }

        return force;
    }


    // Update is called once per frame
    void Update()
    {

    }
}
