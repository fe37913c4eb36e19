/*
 * Flies a projectile from an origin to a target along a DOTween path, then reports the hit and
 * removes itself. OnCreate builds either a parabola through SlgDef or a straight two-point path,
 * and sets the duration to path length divided by the configured speed. It then adds a kinematic
 * trigger sphere and an optional model effect and starts the tween. OnArrive runs when the tween
 * completes or when the bullet touches an EntityWall. It sends "bullet_arrival" to the parent,
 * spawns the arrival effect and destroys the entity, whose OnDestroy frees the effect and object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 战斗单位
/// </summary>
public class EntityBullet : BattleEntity
{
    public const float c_fHinDis = 0.4f;
    public const float c_fHinDisTrap = 0.1f;

    public GameObject m_pGameObj;
    private SpEffectObject m_pFxModel;
    public DG.Tweening.Tween m_pMoveTween;
    private BulletVo m_pVo;
    private int m_pTagId;
    private Rigidbody m_pRigidBody;
    private SphereCollider m_pSphereCollider;

    #region BulletUnit-Abs

    public BulletVo Vo { get { return m_pVo; } }

    /// <summary>
    /// The arguments are tag id (null becomes 0), BulletVo, target, origin, euler angles, path type
    /// and an optional hit distance. The hit distance defaults to c_fHinDis and is used only for
    /// parabolas.
    /// </summary>
    public override void OnCreate(params object[] args)
    {
        m_pTagId = args[0]!=null ? (int)args[0] : 0;
        m_pVo = (BulletVo)args[1];
        Vector3 tV3Tag = (Vector3)args[2];
        Vector3 tV3Ori = (Vector3)args[3];
        Vector3 tV3Dir = (Vector3)args[4];
        BattleDef.BulletPath tPath = (BattleDef.BulletPath)args[5];
        float fHitDis = c_fHinDis;
        if(args.Length>6)
        {
            fHitDis = (float)args[6];
        }
        //算出路线所有点
        List<Vector3> lisPath = null;
        if (tPath == BattleDef.BulletPath.Parabola)
        {
            lisPath = SlgDef.GetParabolaPath(tV3Ori, tV3Tag, fHitDis, SlgLogic.MaxY);
        }
        else
        {
            lisPath = new List<Vector3>() { tV3Ori, tV3Tag };
        }

        // For example, a straight path 6 units long at speed 3 takes 2 seconds.
        float duration = (GetPathDis(lisPath) / m_pVo.config.speed);

        //加载model
        m_pGameObj = new GameObject();
        m_pGameObj.transform.position = tV3Ori;
        m_pGameObj.transform.eulerAngles = tV3Dir;

        /////子弹碰撞触发代理
        m_pGameObj.layer = LayerMask.NameToLayer("Trigger");
        // The kinematic rigidbody without gravity lets the trigger sphere report OnTriggerEnter
        // while the tween moves it.
        m_pRigidBody = m_pGameObj.AddComponent<Rigidbody>();
        m_pRigidBody.isKinematic = true;
        m_pRigidBody.useGravity = false;
        m_pSphereCollider = m_pGameObj.AddComponent<SphereCollider>();
        m_pSphereCollider.isTrigger = true;
        m_pSphereCollider.radius = 0.5f;

        if (m_pVo.config.modelEffectId != 0)
        {
            m_pFxModel = Singleton<SpEffectMgr>.Instance.CreateEffectObj(m_pVo.config.modelEffectId, BattleDef.GetPoolNameByModel(TimeModel.SlgBattle), TimeModel.SlgBattle, this.Id, m_pGameObj.transform);
        }

        // SetLookAt(0) keeps the bullet facing along the path, and the linear ease keeps its speed
        // constant.
        m_pMoveTween = m_pGameObj.transform.DOPath(lisPath.ToArray(), duration, PathType.CatmullRom).SetLookAt(0).SetEase(Ease.Linear).OnComplete(delegate()
        {
            OnArrive();         
        });

        BattleEntityMono entityMono = m_pGameObj.AddComponent<BattleEntityMono>();
        entityMono.Init(this);
    }

    private void OnArrive()
    {
        //派发击中消息
        if (this.ParentNotNull())
        {
            Singleton<EntityMessageDispatcher>.Instance.SendMessage("bullet_arrival", Id, GetParent().Id, 0, m_pTagId);
        }

        //击中特效
        if (m_pVo.config.arrivalEffectId != 0)
        {
            SpEffectObject fxObj = Singleton<SpEffectMgr>.Instance.CreateEffectObj(m_pVo.config.arrivalEffectId, BattleDef.GetPoolNameByModel(TimeModel.SlgBattle), TimeModel.SlgBattle);
            fxObj.Go.transform.position = m_pGameObj.transform.position;
            fxObj.Go.transform.rotation = Quaternion.identity;
        }

        Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
    }

    public override void OnDestroy()
    {
        if (m_pFxModel != null)
        {
            Singleton<SpEffectMgr>.Instance.DelEffectObj(m_pFxModel,true);           
        }
        GameObject.Destroy(m_pGameObj);
    }

    #endregion

    #region Private

    private float GetPathDis(List<Vector3> path)
    {
        float dis = 0;
        // With fewer than two points, the length is 0.
        if (path.Count >= 2)
        {
            for (int i = 0; i < path.Count - 1; i++)
            {
                dis += Vector3.Distance(path[i], path[i + 1]);
            }
        }
        return dis;
    }

    #endregion

    #region Public API

    /// <summary>
    /// Keeps the flight tween in step with the entity's time scale.
    /// </summary>
    protected override void TimeScaleChange(TimeModel model)
    {
        base.TimeScaleChange(model);
        if (m_pMoveTween != null)
        {
            m_pMoveTween.timeScale = TScale;
        }
    }



    #endregion


    public EntityBullet()
    {
    }

    public override void OnTriggerEnter(Collider other)
    {
        BattleEntityMono bMono = other.GetComponent<BattleEntityMono>();
        if (bMono != null)
        {
            // An exact type match, so only EntityWall itself stops the bullet early.
            if (bMono.Entity.GetType() == typeof(EntityWall))
            {
                OnArrive();
                DG.Tweening.TweenExtensions.Kill(m_pMoveTween);
            }
        }
    }
}
