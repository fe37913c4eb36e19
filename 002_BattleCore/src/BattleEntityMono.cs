/*
 * Links a Unity GameObject to a BattleEntity, so that destroying the GameObject queues the
 * entity's removal in BattleEntityFactory and trigger entries are forwarded to the entity.
 */
using UnityEngine;

public class BattleEntityMono : MonoBehaviour
{
    private BattleEntity m_pBEntity;

    public void Init(BattleEntity entity)
    {
        m_pBEntity = entity;
    }

    public BattleEntity Entity
    {
        get {
            return m_pBEntity;
        }
    }

    private void OnDestroy()
    {
        // Before Init is called there is no entity, and destruction or triggers then do nothing.
        if(m_pBEntity!=null)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_pBEntity.Id);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(m_pBEntity !=null)
        {
            m_pBEntity.OnTriggerEnter(other);
        }
    }
}
