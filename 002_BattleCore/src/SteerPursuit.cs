/*
 * Pursues a moving target whose position, facing and velocity are read through three delegates set
 * by Vehicle.SetSteerPurSuit or directly.
 */
using UnityEngine;

public class SteerPursuit : SteerBase {

    public delegate Vector3 GetVec3();

    //所有方法
    public GetVec3 GetPos;
    public GetVec3 GetForward;
    public GetVec3 GetVelocity;

    //某个对象本身
    public EntityUnit unit;

    private Vector3 result;

    public override string CName
    {
        get
        {
            return SteerName.NameSteerPursuit;
        }
    }

    public override Vector3 CalculateForce()
    {
        // Until all three delegates are assigned, the steer contributes no force.
        if (GetPos == null || GetForward == null || GetVelocity == null)
        {
            return Vector3.zero;
        }

        //决策使用哪个追捕方法
        Vector3 toTarget = GetPos() - m_pVehicle.Postion;

        float Direction = Vector3.Dot(m_pVehicle.Forward, GetForward());
        float vicinity = Vector3.Dot(m_pVehicle.Forward, toTarget);
        // If the target is ahead and faces nearly straight back at us (a dot product below -0.95,
        // within about 18 degrees), it is sought directly at its current position.
        if (vicinity > 0 && Direction < -0.95f)
        {//正对着并且在目标靠前点位
            result = toTarget.normalized * m_pVehicle.MaxSpeed;
            // Subtracting the current velocity turns the desired velocity into a steering force.
            return result - m_pVehicle.V3Velocity;
        }
        else
        {//没有正对着
         //计算需要预测等待的时间
            float t = toTarget.magnitude / (m_pVehicle.MaxSpeed + GetVelocity().magnitude);
            result = (GetPos() + GetVelocity() * t - m_pVehicle.Postion).normalized * m_pVehicle.MaxSpeed;
            return result - m_pVehicle.V3Velocity;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
