/*
 * Moves a Transform each frame in one of three modes: stopped, constant velocity, or constant
 * acceleration with speed capped at m_fMaxSpeed. A caller chooses the mode with one of the
 * UniformMove or AccelerationMove methods and then calls OnUpdate with the frame time. Those setup
 * methods fill the shared fields for velocity, target point, followed Transform and whether
 * arrival is checked. OnUpdate moves the transform through CheckArrive. When a checked target lies
 * within one frame's step, the position snaps onto it and the single registered arrival callback
 * runs.
 */
using UnityEngine;
using System;

public class MoveComp
{
    #region Field

    
    /// <summary>
    ///  匀速移动最大速度
    /// </summary>
    public float m_fMaxSpeed = 10f;
    /// <summary>
    ///  寄主Transform
    /// </summary>
    protected Transform m_pTransform;
    /// <summary>
    ///  移动类型
    /// </summary>
    public moveType m_eType;
    /// <summary>
    /// 最后移动的速度大小
    /// </summary>
    public float m_fSpeed;
    /// <summary>
    ///  移动向量
    /// </summary>
    public Vector3 m_v3Vdir;
    /// <summary>
    ///  加速度向量
    /// </summary>
    public Vector3 m_v3accDir;
    /// <summary>
    ///  匀速目标点
    /// </summary>
    private Vector3 m_v3Target;
    /// <summary>
    ///  匀速目标
    /// </summary>
    private Transform m_tfTarget;
    /// <summary>
    /// 最后移动方向
    /// </summary>
    private Vector3 m_v3LastDir;

    /// <summary>
    ///  是否检查抵达目标点
    /// </summary>
    private bool m_bCheckArrive = false;

    #endregion

    #region override

    /// <summary>
    ///  移动类型枚举
    /// </summary>
    public enum moveType
    {
        /// <summary>
        /// 静止
        /// </summary>
        Stop,
        /// <summary>
        /// 匀速
        /// </summary>
        Uniform,
        /// <summary>
        /// 加速度
        /// </summary>
        Acceleration,
    }

    public MoveComp(Transform tf, BattleEntity owner)
    {
        m_pTransform = tf;
    }

    /// <summary>
    ///  宿主方法
    /// </summary>
    public Transform HostTransform
    {
        get { return m_pTransform; }
    }

    /// <summary>
    ///  帧回调方法
    /// </summary>
    /// <param name="deltaTime"></param>
    public void OnUpdate(float deltaTime)
    {
        // In Stop mode the transform is not touched at all.
        if (m_eType == moveType.Stop)
            return;
        if (m_eType == moveType.Uniform)
        {
            CheckArrive(deltaTime);
        }
        else if (m_eType == moveType.Acceleration)
        {
            CheckArrive(deltaTime);
            // The velocity is updated only after CheckArrive has moved the transform with the old
            // velocity, so the new velocity takes effect next frame.
            m_v3Vdir += m_v3accDir * deltaTime;
            // The cap keeps the direction and shortens the length. For example, a velocity of
            // length 12 with m_fMaxSpeed 10 is scaled down to length 10.
            if (m_v3Vdir.magnitude >= m_fMaxSpeed)
            {
                m_v3Vdir = m_v3Vdir.normalized * m_fMaxSpeed;
            }
        }
    }
    /// <summary>
    /// 到达检查
    /// </summary>
    public void CheckArrive(float deltaTime)
    {
        if (m_bCheckArrive)
        {
            // Compares the squared distance to the target with the squared length of this frame's
            // step. For example, a distance of 0.5 with speed 10 and deltaTime 0.1 gives 0.25 <=
            // 1, so the position snaps onto the target instead of overshooting it.
            if (Mathf.Pow(Vector3.Distance(m_pTransform.position, m_v3Target), 2) <= (m_v3Vdir * deltaTime).sqrMagnitude)
            {
                m_pTransform.position = m_v3Target;
                OnArrive();
                return;
            }
        }
        // When following a Transform in Uniform mode, the target point and the velocity are
        // re-aimed every frame at its current position, using m_fSpeed as the speed.
        if (m_tfTarget != null && m_eType == moveType.Uniform)
        {
            m_v3Target = m_tfTarget.position;
            m_v3Vdir = (m_tfTarget.position - m_pTransform.position).normalized * m_fSpeed;
        }
        m_pTransform.position += m_v3Vdir * deltaTime;
    }
    /// <summary>
    /// 抵达目标点回调
    /// </summary>
    virtual public void OnArrive()
    {
        // Nothing runs if no callback has been registered.
        if (onArrive != null)
        {
            onArrive();
        }
    }

    protected System.Action onArrive;

    /// <summary>    
    /// 添加移动完成回调
    /// </summary> 
    public void RegOnArrive(Action func)
    {
        // Assignment replaces any earlier callback, so only one arrival handler is held at a time.
        onArrive = func;
    }

    public void ClearOnArrive()
    {
        onArrive = null;
    }
    #endregion

    #region public function

    /// <summary>
    ///  匀速移动
    /// </summary>
    /// <param name="v">速度</param>
    public void UniformMove(float v, Vector3 target)
    {
        m_eType = moveType.Uniform;
        // Unity's Vector3.Normalize returns zero for a near-zero vector, so a target at the
        // current position gives zero velocity.
        m_v3Vdir = Vector3.Normalize(target - m_pTransform.position) * v;
        m_fSpeed = v;
        m_v3Target = target;
        m_tfTarget = null;
        // Arrival is checked against the fixed point stored in m_v3Target.
        m_bCheckArrive = true;
    }

    /// <summary>
    ///  匀速移动 无目标点
    /// </summary>
    public void UniformMoveDir(float v, Vector3 dir)
    {
        m_eType = moveType.Uniform;
        m_fSpeed = v;
        m_v3Vdir = Vector3.Normalize(dir) * v;
        m_tfTarget = null;
        // With no arrival check, movement continues along dir until another move method or
        // StopMove is called.
        m_bCheckArrive = false;
    }

    /// <summary>
    ///  匀速移动
    /// </summary>
    /// <param name="v">速度</param>
    public void UniformMoveTransform(float v, Transform tag)
    {
        m_eType = moveType.Uniform;
        m_fSpeed = v;
        m_tfTarget = tag;
        // Both the starting point and the velocity are set here so the first frame moves correctly
        // before CheckArrive re-aims each frame.
        m_v3Target = tag.position;
        m_v3Vdir = (tag.position - m_pTransform.position).normalized * v;
        m_bCheckArrive = true;
    }

    /// <summary>
    ///  加速度移动
    /// </summary>
    /// <param name="accForce">加速力</param>
    /// <param name="accDir">加速度方向</param>
    /// <param name="target">移动目标</param>
    /// <param name="stopVo">停止本身向量</param>
    public void AccelerationMove(float accForce, Vector3 accDir, Vector3 target, bool stopVo = true)
    {
        // Passing false keeps the current velocity, so the acceleration bends the existing motion
        // instead of starting from rest.
        if (stopVo)
        {
            m_v3Vdir = Vector3.zero;
        }
        m_eType = moveType.Acceleration;
        // Acceleration is accForce along the normalized accDir. A zero accDir therefore gives no
        // acceleration.
        m_v3accDir = accForce * accDir.normalized;
        m_v3Target = target;
        m_tfTarget = null;
        m_bCheckArrive = true;
    }

    /// <summary>
    ///  加速度移动
    /// </summary>
    /// <param name="accForce">加速力</param>
    /// <param name="accDir">加速度方向</param>
    /// <param name="stopVo">停止本身向量</param>
    public void AccelerationMoveDir(float accForce, Vector3 accDir, bool stopVo = true)
    {
        if (stopVo)
        {
            m_v3Vdir = Vector3.zero;
        }
        m_eType = moveType.Acceleration;
        m_v3accDir = accForce * accDir.normalized;
        m_tfTarget = null;
        m_bCheckArrive = false;
    }

    /// <summary>
    ///  停止移动
    /// </summary>
    public void StopMove()
    {
        m_eType = moveType.Stop;
        // Clearing the velocity as well means a later switch to Acceleration with stopVo false
        // starts from rest.
        m_v3Vdir = Vector3.zero;
    }

    #endregion

    /// <summary>
    /// 返回剩余时间
    /// </summary>
    public float GetRemainingTime()
    {
        if (m_eType == moveType.Uniform)
        {
            // Gives remaining distance divided by current speed. For example, 20 units at speed 5
            // gives 4.
            return Vector3.Distance(m_pTransform.position, m_v3Target) / m_v3Vdir.magnitude;
        }
        else if (m_eType == moveType.Acceleration)
        {
            // Acceleration mode is not computed and always reports 1.
            return 1;
        }
        // Stop mode reports 0.
        return 0;
    }
}
