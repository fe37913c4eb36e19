/*
 * Steering-driven mover. Init sets the object's layer, adds or configures a GroupRadar, an
 * optional kinematic Rigidbody and a trigger SphereCollider, and then gathers every SteerBase on
 * the object. Each frame FreshRadar refreshes the neighbours, and CalculateForces sums the
 * weighted forces of the enabled steers into V3Forces and V3Acceleration. UpdatePos then
 * integrates velocity and position from those two fields, so it must follow CalculateForces.
 * Steers are switched on or off by name through a dictionary built in Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Vehicle : MonoBehaviour
{
    /// <summary>
    /// 移动速度 
    /// </summary>
    public float MaxSpeed = 10;
    /// <summary>
    /// Holds MaxSpeed as it was after Init added its random offset, so later speed changes can be
    /// measured against it.
    /// </summary>
    public float InitMaxSpeed { get; private set; }
    /// <summary>
    /// 最大操纵力
    /// </summary>
    public float MaxForce = 100;

    /// <summary>
    /// 存放 本身携带脚本
    /// </summary>
    Dictionary<string, SteerBase> _mDicSteers;
    /// <summary>
    /// Holds every SteerBase component on the object and is used for summing forces, including
    /// steers whose names repeat.
    /// </summary>
    SteerBase[] _mSteers;

    /// <summary>
    /// 速度的矢量
    /// </summary>
    public Vector3 V3Velocity;
    /// <summary>
    /// 合计的力 矢量
    /// </summary>
    public Vector3 V3Forces;
    /// <summary>
    /// 加速力
    /// </summary>
    public Vector3 V3Acceleration;


    /// <summary>
    /// 内置雷达
    /// </summary>
    GroupRadar _radar;
    /// <summary>
    /// 本身需要碰撞
    /// </summary>
    Rigidbody _rigidbody;

    /// <summary>
    /// 碰撞
    /// </summary>
    SphereCollider _collider;

    public float Mass = 1;

    public List<GameObject> Neighbors
    {
        get
        {
            // Before Init there is no radar, so steers that read Neighbors get null.
            if (_radar == null)
            {
                return null;
            }
            return _radar.GetNeighbors();
        }
    }

    public Vector3 Postion
    {
        get { return transform.position; }
    }
    public Vector3 Forward
    {
        get { return transform.forward; }
    }

    public void Init(float fRadar,float maxSpeed,float randomSpeed, string checkLayerName, bool addRigidbody = false)
    {
        gameObject.layer = LayerMask.NameToLayer(checkLayerName);
        _radar = GetComponent<GroupRadar>();
        if (_radar == null)
        {
            _radar = gameObject.AddComponent<GroupRadar>();
        }
        _radar.m_fRadius = fRadar;
        // The radar looks on the same layer the vehicle is placed on, so vehicles that share a
        // layer detect each other.
        _radar.layerChecked = LayerMask.GetMask(checkLayerName);

        if (addRigidbody)
        {
            _rigidbody = GetComponent<Rigidbody>();
            if (_rigidbody == null)
            {
                _rigidbody = gameObject.AddComponent<Rigidbody>();
            }
            // The body is kinematic and ignores gravity, so physics never moves it and the
            // position comes only from UpdatePos.
            _rigidbody.mass = 1;
            _rigidbody.isKinematic = true;
            _rigidbody.useGravity = false;
        }


        _collider = GetComponent<SphereCollider>();
        if (_collider == null)
        {
            _collider = gameObject.AddComponent<SphereCollider>();
        }
        
        _collider.center = new Vector3(0, 0.5f, 0);
        _collider.radius = 0.5f;
        // A trigger sphere of radius 0.5, centred half a unit up, gives the vehicle a collider
        // that other radars' OverlapSphere can find.
        _collider.isTrigger = true;

        InitSteers();

        if (_mDicSteers == null)
        {
            _mDicSteers = new Dictionary<string, SteerBase>();
        }
       
        // Keyed by CName, with the first steer of each name winning. Later duplicates cannot be
        // toggled by name but are still summed through _mSteers.
        _mDicSteers.Clear();
        for (int i = 0; i < _mSteers.Length; i++)
        {
            if (!_mDicSteers.ContainsKey(_mSteers[i].CName))
            {
                _mDicSteers.Add(_mSteers[i].CName, _mSteers[i]);
            }
        }

        //这样实现速度各不相同

        Mass = 0.8f + UnityEngine.Random.Range(0, 0.5f);
        // Random.Range with floats includes both ends, so maxSpeed 5 with randomSpeed 2 gives 5 to
        // 7. Mass gets 0.8 to 1.3, so vehicles differ in speed and response.
        MaxSpeed = maxSpeed + UnityEngine.Random.Range(0, randomSpeed);
        
        InitMaxSpeed = MaxSpeed;
    }

    /// <summary>
    /// 初始化Steer
    /// </summary>
    public void InitSteers()
    {
        _mSteers = GetComponents<SteerBase>();
        for (int i = 0; i < _mSteers.Length; i++)
        {
            // Each steer gets this vehicle as m_pVehicle, which most CalculateForce
            // implementations need.
            _mSteers[i].Init(this);
        }

    }

    /// <summary>
    /// Rotation is the Slerp rate per second. IgnoreRotation is the minimum speed at which the
    /// facing is turned.
    /// </summary>
    static float Rotation = 1;
    static float IgnoreRotation = 0.2f;
    /// <summary>
    /// 合计当前计算到的力和加速度
    /// </summary>
    public void CalculateForces()
    {
        V3Forces = Vector3.zero;

        for (int i = 0; i < _mSteers.Length; i++)
        {
            if (_mSteers[i].enabled)
            {
                // Reading Force runs CalculateForce and the arrival reporting, so only enabled
                // steers can fire OnArrival.
                V3Forces += _mSteers[i].Force * _mSteers[i].Weight;
            }
        }

        // A summed force of length 150 with MaxForce 100 is cut to length 100, keeping its
        // direction.
        V3Forces = Vector3.ClampMagnitude(V3Forces, MaxForce);

        // Heavier vehicles accelerate less from the same force.
        V3Acceleration = V3Forces / Mass;
    }
    /// <summary>
    /// 更新位置和旋转
    /// </summary>
    public void UpdatePos(float deltaTime)
    {
        // Explicit Euler step: velocity first, then position from the new velocity.
        V3Velocity += V3Acceleration * deltaTime;
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]Vehicle.UpdatePos 1");
        V3Velocity = Vector3.ClampMagnitude(V3Velocity, MaxSpeed);
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]Vehicle.UpdatePos 2");
        // A net force of exactly zero stops the vehicle at once instead of letting it coast.
        if (V3Forces.x == 0 && V3Forces.y == 0 && V3Forces.z == 0)
        {
            V3Velocity = Vector3.zero;
        }
        UnityEngine.Profiling.Profiler.EndSample();
        
        transform.position += V3Velocity * deltaTime;
        // Below 0.2 speed the facing is left alone, so it does not swing toward a tiny or zero
        // velocity.
        if (V3Velocity.magnitude > IgnoreRotation)
        {
            UnityEngine.Profiling.Profiler.BeginSample("[Debug]Vehicle.UpdatePos 3");
            transform.forward = Vector3.Slerp(transform.forward, V3Velocity, Rotation * deltaTime);
            UnityEngine.Profiling.Profiler.EndSample();
        }
    }

    /// <summary>
    /// 刷新neighbor
    /// </summary>
    public void FreshRadar()
    {
        if (_radar != null)
        {
            _radar.FreshNeighbors();
        }
    }

    public void SetSteerState(string cName,bool state)
    {
        SteerBase steer = null;
        // Names with no matching steer are ignored.
        if (_mDicSteers.TryGetValue(cName,out steer))
        {
            steer.enabled = state;
        }
    }

    public void SetSteerForPoint(Vector3 point, Action<SteerBase> onArrival, float weight = 1,bool slowDown = true)
    {
        SetSteerState(SteerName.NameSteerForPoint, true);
        // The indexer throws KeyNotFoundException unless Init found a SteerForPoint component on
        // this object.
        SteerForPoint steer = _mDicSteers[SteerName.NameSteerForPoint] as SteerForPoint;
        // Replaces any earlier arrival handler.
        steer.OnArrival = onArrival;
        steer.TagPoint = point;
        steer.Weight = weight;
        steer.slowArrival = slowDown;
    }

    public void UpdateSteerForPoint(Vector3 point)
    {
        SteerForPoint steer = _mDicSteers[SteerName.NameSteerForPoint] as SteerForPoint;
        steer.TagPoint = point;
    }

    public void SetSteerPurSuit(SteerPursuit.GetVec3 getPos, SteerPursuit.GetVec3 getForward, SteerPursuit.GetVec3 getVel)
    {
        SetSteerState(SteerName.NameSteerPursuit, true);
        SteerPursuit steer = _mDicSteers[SteerName.NameSteerPursuit] as SteerPursuit;
        steer.GetPos = getPos;
        steer.GetForward = getForward;
        steer.GetVelocity = getVel;
    }

    public void CloseAllSteer()
    {
        for (int i = 0; i < _mSteers.Length; i++)
        {
            SetSteerState(_mSteers[i].CName, false);
        }
    }

    public void StopForce()
    {
        // V3Acceleration is left as it was, but UpdatePos zeroes the velocity while V3Forces is
        // zero, so the vehicle stays put until CalculateForces runs again.
        V3Forces = Vector3.zero;
        V3Velocity = Vector3.zero;
    }

}
