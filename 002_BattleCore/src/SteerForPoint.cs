/*
 * Seeks a fixed point. It produces a force toward TagPoint, corrected by the current velocity,
 * until the vehicle is inside the arrival range. It then returns zero, which makes SteerBase fire
 * OnArrival.
 */
using UnityEngine;

public class SteerForPoint : SteerBase {
    /// <summary>
    /// 目标点
    /// </summary>
    public Vector3 TagPoint;
    /// <summary>
    /// 抵达半径
    /// </summary>
    public float arrivalRadius = 1;
    /// <summary>
    /// true时：当进入半径时会缓慢降低速度进入  false会保持最高速度进入
    /// </summary>
    public bool slowArrival = true;
     

	public override Vector3 CalculateForce () {
        Vector3 force = Vector3.zero;

        // 计算方向 搜索下一个移动目标
        Vector3 toTarget = TagPoint - m_pVehicle.Postion;
        // arrivalRadius is compared with the squared distance, so a value of 4 means arrival
        // within 2 units.
        float dist = toTarget.sqrMagnitude;
        // 检查 是否在 arrive范围内
        if (dist > arrivalRadius)
        {           
            // The desired velocity is the raw offset to the target, so the force shrinks as the
            // target nears. Vehicle still caps the resulting speed at MaxSpeed.
            force = toTarget - m_pVehicle.V3Velocity;
            if (!slowArrival)
            {
                // With slowArrival false, once the offset is shorter than the current speed, the
                // force repeats the current velocity and keeps the vehicle at full pace.
                if (toTarget.magnitude < m_pVehicle.V3Velocity.magnitude)
                {
                    force = m_pVehicle.V3Velocity;              
                }
            }
        }
		return force;
	}

    /// <summary>
    /// Uses the same squared-distance test as CalculateForce, so callers get the same answer the
    /// steer would give.
    /// </summary>
    public static bool IsArrival(Vector3 tagPoint,Vector3 myPoint, float arrivalRadius)
    {
        Vector3 toTarget = tagPoint - myPoint;
        float dist = toTarget.sqrMagnitude;
        bool isArrival = dist <= arrivalRadius;
        return isArrival;
    }

    public override string CName
    {
        get
        {
            return SteerName.NameSteerForPoint;
        }
    }

    private void OnEnable()
    {
        // Arming the report on enable means a target already inside the range still triggers
        // OnArrival on the first Force read.
        m_bReportArrival = true;
    }

    // Update is called once per frame
	void Update () 
    {
	
	}
}
