/*
 * Moves an optional effect in a straight line from args[0] to args[1], using args[2] as the tween
 * duration. On arrival it sends "bullet_arrival" to the parent, destroys itself through the
 * factory and may spawn a boom effect at its final position.
 */
using DG.Tweening;
using UnityEngine;

public class EntityFlyItem : BattleEntity
{
    private Tween m_pTween;
    private GameObject m_pRoot;
    private GameObject m_pRender;
    private SpEffectObject m_pFlyFx;
    
    
    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        var posS = (Vector3) args[0];
        var posT = (Vector3)args[1];
        var milliSecond = (float)args[2];
        m_pRoot = new GameObject();

        // An id of 0 means no flying effect is attached.
        var fxId = (int)(this["flyItemEffectId"].IntVal);
        m_pRoot.transform.position = posS;
        if (fxId != 0)
        {
            m_pFlyFx = Singleton<SpEffectMgr>.Instance.CreateEffectObj(fxId, BattleDef.GetPoolNameByModel(this.ETimeModel), this.ETimeModel, this.Id, m_pRoot.transform);
            if (m_pFlyFx != null)
            {
                BattleDef.SetSpObjOrder(m_pFlyFx, this.ETimeModel == TimeModel.HeroGhost);
            }
        }

        // Linear path and ease give constant speed, and SetLookAt(0) turns the root along the
        // path.
        m_pTween = m_pRoot.transform.DOPath(new Vector3[] {posS, posT}, milliSecond, PathType.Linear)
            .SetLookAt(0).SetEase(Ease.Linear).OnComplete(OnArrive);
    }
    private bool dirSpeed = true;

    private void OnArrive()
    {
        //派发击中消息
        if (this.ParentNotNull())
        {
            Singleton<EntityMessageDispatcher>.Instance.SendMessage("bullet_arrival", Id, GetParent().Id);
        }

        //死亡特效
        Singleton<BattleEntityFactory>.Instance.DestroyEntity(Id);
        // The boom effect is created without a parent transform at the root's last position, so it
        // does not follow the root when that is destroyed.
        if (this["flyItemBoomEffectId"] != null)
        {
            var fxId = (int)(this["flyItemBoomEffectId"].IntVal);
            if (fxId != 0)
            {
                var objOther = Singleton<SpEffectMgr>.Instance.CreateEffectObj(fxId, BattleDef.GetPoolNameByModel(this.ETimeModel), this.ETimeModel, this.Id);
                if (objOther != null)
                {
                    objOther.Go.transform.position = m_pRoot.transform.position;
                    BattleDef.SetSpObjOrder(objOther, this.ETimeModel == TimeModel.HeroGhost);
                }
            }
        }
    }

    public override void OnDestroy()
    {
        Singleton<SpEffectMgr>.Instance.DelEntityEffect(Id,true);
        GameObject.Destroy(m_pRoot);
    }


    /// <summary>
    /// Keeps the flight tween in step with the entity's time scale.
    /// </summary>
    protected override void TimeScaleChange(TimeModel model)
    {
        base.TimeScaleChange(model);
        m_pTween.timeScale = TScale;
    }
}
