/*
 * Creates battle entities with ids counting up from 5000 and stages every addition and removal, so
 * the live dictionary changes only inside OnUpdate. CreateBtEntity puts a new entity into two
 * parallel pending lists. GetBtEntity searches the live dictionary and then those lists, and
 * DestroyEntity queues an id and sets DestroyFlag. OnUpdate first moves pending entities into the
 * dictionary, or destroys those already queued for removal, then destroys and removes queued live
 * ids, and finally updates every live entity. CreateHero, CreateHomeHero and CreateRole build
 * EntityActor instances from ConfigManager tables and go through CreateBtEntity.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

public class BattleEntityFactory : Singleton<BattleEntityFactory>
{
    /// <summary>
    /// Next id to hand out; it rises by one per created entity and is never reset or reused, so ids
    /// stay unique for the singleton's lifetime.
    /// </summary>
    private int m_iInitId = 5000;
    /// <summary>
    /// Ids queued for destruction; a repeated DestroyEntity call can queue the same id twice, and
    /// the ContainsKey check in OnUpdate makes the second entry do nothing.
    /// </summary>
    private List<int> m_lisRemoveId = new List<int>();
    /// <summary>
    /// Parallel to m_lisAddEntity: index i of each list describes the same pending entity, so both
    /// lists are always appended and cleared together.
    /// </summary>
    private List<int> m_lisAddId = new List<int>();
    private List<BattleEntity> m_lisAddEntity = new List<BattleEntity>();
    /// <summary>
    /// Live entities by id; only OnUpdate adds to or removes from it, so its foreach over Values is
    /// not disturbed by creations or destructions made while entities update.
    /// </summary>
    private Dictionary<int, BattleEntity> m_dicAllBtEntity = new Dictionary<int, BattleEntity>();

    public T CreateBtEntity<T>(TimeModel tModel) where T : BattleEntity
    {
        // Activator.CreateInstance<T> needs T to have a public parameterless constructor.
        T _pSt = System.Activator.CreateInstance<T>();
        _pSt.Init(m_iInitId, tModel);
        _pSt.DestroyFlag = false;
        // The entity is not live yet: it enters m_dicAllBtEntity on the next OnUpdate, but
        // GetBtEntity and DestroyEntity can already find it here.
        m_lisAddId.Add(m_iInitId);
        m_lisAddEntity.Add(_pSt);
        m_iInitId++;
        return _pSt;
    }

    public BattleEntity GetBtEntity(int id)
    {
        if (m_dicAllBtEntity.ContainsKey(id))
        {
            return m_dicAllBtEntity[id];
        }

        // The loop bound uses m_lisAddId while indexing m_lisAddEntity, which works because the
        // two lists always have the same length.
        for (int i = 0; i < m_lisAddId.Count; i++)
        {
            if(m_lisAddEntity[i].Id == id)
            {
                return m_lisAddEntity[i];
            }
        }

        // Reached when neither the live nor the pending entities hold the id; callers get null and
        // must check it.
        Debugger.Log("" + id + " 的实体没有找到");
        return null;
    }

    /// <summary>
    /// 销毁实体
    /// </summary>
    public bool DestroyEntity(int id)
    {
        // Returns true only for a live entity; a pending entity is still queued and flagged below,
        // but the call then returns false.
        if (m_dicAllBtEntity.ContainsKey(id))
        {
            m_lisRemoveId.Add(id);
            m_dicAllBtEntity[id].DestroyFlag = true;
            return true;
        }
        
        if(m_lisAddId.Contains(id))
        {
            m_lisRemoveId.Add(id);
            for (int i = 0; i < m_lisAddEntity.Count; i++)
            {
                if(m_lisAddEntity[i].Id == id)
                {
                    m_lisAddEntity[i].DestroyFlag = true;
                }
            }
        }
        return false;
    }

    public void OnUpdate(float deltaTime)
    {
        UnityEngine.Profiling.Profiler.BeginSample("[Debug]BattleEntityFactory.OnUpdate 1");
        // A pending entity whose id was already queued for removal gets OnDestroy here and never
        // enters the dictionary; its id stays in m_lisRemoveId but fails the ContainsKey test in
        // the next phase.
        if (m_lisAddId.Count>0)
        {
            for (int i = 0; i < m_lisAddId.Count; i++)
            {
                if (!m_lisRemoveId.Contains(m_lisAddId[i]))
                    m_dicAllBtEntity.Add(m_lisAddId[i], m_lisAddEntity[i]);
                else
                {
                    m_lisAddEntity[i].OnDestroy();
                }
            }
            m_lisAddId.Clear();
            m_lisAddEntity.Clear();
        }
        UnityEngine.Profiling.Profiler.EndSample();

        if(m_lisRemoveId.Count>0)
        {
            for (int i = 0; i < m_lisRemoveId.Count; i++)
            {
                if (m_dicAllBtEntity.ContainsKey(m_lisRemoveId[i]))
                {
                    UnityEngine.Profiling.Profiler.BeginSample("[Debug]BattleEntityFactory.OnUpdate 2.1");
                    // OnDestroy runs before the entry is removed, so the entity can still be
                    // looked up by id while it tears down.
                    m_dicAllBtEntity[m_lisRemoveId[i]].OnDestroy();
                    UnityEngine.Profiling.Profiler.EndSample();

                    UnityEngine.Profiling.Profiler.BeginSample("[Debug]BattleEntityFactory.OnUpdate 2.2");
                    m_dicAllBtEntity.Remove(m_lisRemoveId[i]);
                    UnityEngine.Profiling.Profiler.EndSample();
                }
            }
            m_lisRemoveId.Clear();
        }

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]BattleEntityFactory.OnUpdate 3");
        // Entities created or destroyed from inside item.OnUpdate only touch the pending lists, so
        // this enumeration stays valid; they take effect on the next call.
        foreach (var item in m_dicAllBtEntity.Values)
        {
            item.OnUpdate(deltaTime);
        }
        UnityEngine.Profiling.Profiler.EndSample();
    }

    public void ClearAll()
    {
        // Only live entities are queued; DestroyEntity does not modify the dictionary, so calling
        // it during this foreach is allowed, and the actual OnDestroy happens on the next
        // OnUpdate.
        foreach (var item in m_dicAllBtEntity.Values)
        {
            DestroyEntity(item.Id);
        }
    }

    /// <summary>
    /// Matches the exact runtime type, so subclasses of eType are not returned, and pending
    /// entities are never included; the cast throws InvalidCastException if eType is not compatible
    /// with T.
    /// </summary>
    public List<T> GetTypeEntity<T>(System.Type eType) where T : BattleEntity
    {
        List<T> lis = new List<T>();
        foreach (var item in m_dicAllBtEntity.Values)
        {
            if(item.GetType()== eType)
            {
                lis.Add((T)(object)item);
            }
        }
        return lis;
    }

    public EntityActor CreateHero(int unitBaseId, LuaFunction loadDoneDo)
    {
        // Returns null when unitBaseId has no UnitBase entry; otherwise the role is created in the
        // UI time model and the Lua callback is called once loading is done.
        if (Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(unitBaseId))
        {
            UnitBaseSt unitBase = Singleton<ConfigManager>.Instance.DicUnitBase[unitBaseId];
            EntityActor ret = CreateRole(unitBase.actionRole, 0, 0, 0, TimeModel.UI, () => loadDoneDo.Call());
            return ret;
        }
        return null;
    }

    /// <summary>
    /// Unlike CreateRole, there is no key check here: a missing unitBaseId or homeRole makes the
    /// dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public EntityActor CreateHomeHero(int unitBaseId)
    {
        EntityActor entityActor = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntityActor>(TimeModel.InHome);
        UnitBaseSt UnitBase = Singleton<ConfigManager>.Instance.DicUnitBase[unitBaseId];

        entityActor.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicActionRole[UnitBase.homeRole]);
        entityActor.EntityAttr.AddAttr("0", VarType.Int64, 0);
        entityActor.EntityAttr.AddAttr("24", VarType.Int64, 0);

        // Attributes must be added before OnCreate, which receives no load callback on this path.
        entityActor.OnCreate(null, Vector3.zero);
        entityActor.SetOrder((int)SpOrderConf.OrderType.UpFx, "4");
        // After creation the actor is put into the InHouse state and loops the H_Idle clip.
        entityActor.ChangeState(ActorState.InHouse);
        entityActor.PlayClip(RoleActionEnum.H_Idle, true);

        return entityActor;
    }

    public EntityActor CreateRole(int actionRoleId, long objId, int faceDir, float moveSpeed, TimeModel tModel, System.Action loadDoneDo)
    {
        // Returns null for an unknown actionRoleId; otherwise the config and the caller's values
        // are stored as attributes before OnCreate runs.
        if (Singleton<ConfigManager>.Instance.DicActionRole.ContainsKey(actionRoleId))
        {
            EntityActor role = this.CreateBtEntity<EntityActor>(tModel);
            role.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, Singleton<ConfigManager>.Instance.DicActionRole[actionRoleId]);
            role.EntityAttr.AddAttr("0", VarType.Int64, objId);
            role.EntityAttr.AddAttr("24", VarType.Int, faceDir);
            role.EntityAttr.AddAttr("9", VarType.Float, moveSpeed);
            role.OnCreate(loadDoneDo, Vector3.zero);
            return role;
        }
        return null;
    }
}
