/*
 * Models the defensive wall as a battle unit that stands in for a single target: it is never dead
 * and never on the left side, it gives itself as the random unit, and it throws
 * NotSupportedException for members that need soldiers. OnCreate binds the scene object and its
 * animations. Rest restores the standing clip and clears the smoke and the first-hit flag.
 * HandleMessage raises a first-hit event once per reset. PlayFall plays the collapse and reports
 * back after a timer based on the clip's length. TimeScaleChange keeps the animation speed matched
 * to the battle's time scale.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.EventSystem;

/// <summary>
/// 城墙实体
/// </summary>
public class EntityWall : EntityUnit
{
    private const string FallClipName = "Take 001";
    private const string RestClipName = "WallRest";
    
    public GameObject GoWall { get; private set; }

    private Animation _mPAni;//背景城墙动画
    private SpEffectObject _mPYan;//倒塌的烟特效
    /// <summary>
    /// This flag makes sure FIRST_DMG_WALL fires only on the first hit after OnCreate or Rest.
    /// </summary>
    private bool _mBDmg = false;//受过城墙的伤害
    private Animation[] _mPAnis;
    public override int ArmyType
    {
        get
        {
            return 100;
        }
    }

    public override bool Dead
    {
        get { return false; }
    }

    public override int HP
    {
        get
        {
            // A wall has no HP. Index, ObjId, GetForward, GetVelocity and TakeDmg also throw, so
            // callers must check UnitType before using them.
            throw new NotSupportedException();
        }
    }

    public override int Index
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override bool Left
    {
        get
        {
            return false;
        }
    }

    public override int ObjId
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override EmUnitType UnitType
    {
        get
        {
            return EmUnitType.Wall;
        }
    }

    public override List<Vector3> GetAliveChildPos()
    {
        return null;
    }

    public override Vector3 GetForward()
    {
        throw new NotSupportedException();
    }

    public override Vector3 GetPos()
    {
        return GoWall.transform.position;
    }

    public override Vector3 GetRandomPos(Vector3 atkPos)
    {
        // The hit point lies within one unit of the attacker's z. Its x lies from 1 behind to 8
        // past the wall's x, and y is 0. For example, with the wall at x=10 and the attacker at
        // z=5, x falls in [9,18] and z in [4,6].
        var z = UnityEngine.Random.Range(atkPos.z - 1f, atkPos.z + 1f);
        var x = UnityEngine.Random.Range(-1, 8f);
        var wallPos = GoWall.transform.position;
        return new Vector3(wallPos.x + x, 0, z);
    }

    public override EntityUnit GetRandomUnit()
    {
        // The wall itself is the only target it can offer.
        return this;
    }

    public override Vector3 GetVelocity()
    {
        throw new NotSupportedException();
    }

    public override void Rest()
    {
        if (_mPAni != null)
        {
            _mPAni.Play(RestClipName);
        }

        if (GoWall != null)
        {
            GoWall.SetActive(true);
        }
        
        // _mPAnis is filled only in OnCreate, so Rest must not run before OnCreate.
        if (_mPAnis.Length > 0)
        {
            for (int i = 0; i < _mPAnis.Length; i++)
            {
                _mPAnis[i].Play(RestClipName);
            }
        }
        

        // This removes the collapse smoke that PlayFall spawned, so that a reset wall carries no
        // leftover effect.
        if (_mPYan != null)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(_mPYan, false);
            _mPYan = null;
        }

        _mBDmg = false;
    }

    public override void TakeDmg(int dmg, Vector3 atkPos)
    {
        throw new NotSupportedException();
    }

    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        // args[0] must be the wall's GameObject. The cast fails for anything else.
        GoWall = (GameObject)args[0];
        _mPAni = GoWall.GetComponentInChildren<Animation>();
        _mPAnis = GoWall.GetComponentsInChildren<Animation>();
        GoWall.layer =LayerMask.NameToLayer("Trigger");
        var eBStorageMono = GoWall.AddComponent<BattleEntityMono>();
        eBStorageMono.Init(this);
        _mBDmg = false;
    }

    
    
    public override bool HandleMessage(MessageBody body)
    {
        // Every bullet hit is handled and returns true. Only the first hit since the last reset
        // raises the event. Any other message returns false so that it goes on to other handlers.
        if (body.msgId == "MgsOnHit") //子弹碰撞
        {
            ///受过城墙的伤害
            if (!_mBDmg)
            {
                _mBDmg = true;
                Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.FIRST_DMG_WALL);
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// 播放倒塌动画,回调
    /// </summary>
    public void PlayFall(Action aniFinish)
    {
        //判断是否有动画
        if(_mPAnis.Length>0 &&_mPAnis[0].GetClip(FallClipName)!=null)
        {
            // Any child animation that has the collapse clip plays it. The wait time, however,
            // comes from the first animation's clip alone.
            for (int i = 0; i < _mPAnis.Length; i++)
            {
                if (_mPAnis[i].GetClip(FallClipName)!=null)
                {
                    _mPAnis[i].Play(FallClipName);
                }
            }
            // The timer runs under this entity's time model, so pausing or scaling battle time
            // delays the callback.
            MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(ETimeModel, () =>
            {
                if (aniFinish != null)
                {
                    aniFinish();
                }
            }, _mPAnis[0].GetClip(FallClipName).length, "城墙倒塌动画结束");
            // The smoke is parented to the wall and kept in _mPYan, so that Rest can delete it
            // later.
            _mPYan = Singleton<SpEffectMgr>.Instance.CreateEffectObj(108, BattleDef.GetPoolNameByModel(ETimeModel), ETimeModel, GoWall.transform);
        }
        else
        {
            // When there is no collapse clip, the callback fires right away, so callers still go
            // on.
            if (aniFinish != null)
            {
                aniFinish();
            }
        }
    }

    public void ShakeWall()
    {
        BattleDef.PlayBasicStringSound("corpsBattleSEConfigWallFellDown", ETimeModel, null);
        // Shakes the wall for 2 seconds with strength 0.3, vibrato 20 and randomness 90, without
        // snapping.
        GoWall.transform.DOShakePosition(2f, 0.3f, 20, 90f, false, false);
    }

    protected override void TimeScaleChange(TimeModel model)
    {
        base.TimeScaleChange(model);
        // Only a change to this wall's own time model changes the speed of every animation state
        // on it.
        if (model == ETimeModel)
        {
            for (int i = 0; i < _mPAnis.Length; i++)
            {
                foreach (AnimationState state in _mPAnis[i])
                {
                    state.speed = TScale; 
                }
            }
        }
    }
}
