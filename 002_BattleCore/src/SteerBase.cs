/*
 * Base component for steering behaviours on a Vehicle. A subclass computes a force in
 * CalculateForce, and the Vehicle reads Force and scales it by Weight. Init must supply the
 * Vehicle before Force is read, because most subclasses use m_pVehicle. Force also tracks when a
 * behaviour's force drops to zero and reports that moment through OnArrival.
 */
using UnityEngine;
using System;

public abstract class SteerBase : MonoBehaviour
{
    /// <summary>
    /// 所属载体
    /// </summary>
    protected Vehicle m_pVehicle;

    /// <summary>
    /// 权重
    /// </summary>
    public float m_fWeight = 1;

    /// <summary>
    /// 最后计算的力
    /// </summary>
    private Vector3 m_v3Force = Vector3.zero;

    /// <summary>
    /// 抵达回调
    /// </summary>
    public Action<SteerBase> OnArrival = (steer) => { };

    /// <summary>
    /// 力消失时是否需要报告抵达
    /// </summary>
    protected bool m_bReportArrival = false;

    public virtual string CName
    {
        get
        {
            return SteerName.NameSteerBase;
        }
    }

    public abstract Vector3 CalculateForce();

    /// <summary>
    /// 计算当前的力 力消失时报告抵达
    /// </summary>
    public Vector3 Force
    {
        get
        {
            // Arrival fires once, on the first zero force read after a nonzero one. For example,
            // reads giving nonzero, nonzero, zero, zero produce a single call at the third read.
            m_v3Force = CalculateForce();
            if (m_v3Force != Vector3.zero)
            {
                m_bReportArrival = true;
            }
            else if (m_bReportArrival)
            {
                // OnArrival starts as an empty lambda, but it is public and can be replaced with
                // null, for example by Vehicle.SetSteerForPoint.
                if (OnArrival != null)
                {
                    OnArrival(this);
                }
                m_bReportArrival = false;
            }
            return m_v3Force;
        }
    }

    public float Weight
    {
        get
        {
            return m_fWeight;
        }
        set
        {
            m_fWeight = value;
        }
    }

    public void Init(Vehicle _vehicle)
    {
        m_pVehicle = _vehicle;
    }
}
