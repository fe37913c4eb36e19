/*
 * Owns all SpEffectObject instances, gives each a sequential id starting at 0, and runs their
 * updates. Creation registers the object in the id dictionary at once and puts its id in an add
 * buffer, which OnUpdate moves into the update list. Deletion only marks the object and buffers
 * its id; OnUpdate then calls OnDel and drops the object after the update pass. The overloads
 * taking an entity id also record the effect under that entity, so DelEntityEffect can delete all
 * of an entity's effects. Every CreateEffectObj overload returns null when pId is missing from
 * DicHeroEff.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpEffectMgr : Singleton<SpEffectMgr>
{
    private int m_iInitId = 0;
    /// <summary>
    /// Update order list; only OnUpdate changes it.
    /// </summary>
    private List<SpEffectObject> m_lisSpObjs = new List<SpEffectObject>();
    /// <summary>
    /// Every created and not yet removed effect, including ones still waiting in the add buffer.
    /// </summary>
    private Dictionary<int,SpEffectObject> m_dicSpObjs = new Dictionary<int, SpEffectObject>();

    private List<int> m_lisAddBuf = new List<int>();
    private List<int> m_lisDelBuf = new List<int>();

    /// <summary>
    /// Entity id to the effect ids it owns; lists can become empty through DelEntityRef, and a key
    /// is removed only by DelEntityEffect.
    /// </summary>
    private Dictionary<int, List<int>> m_dicEntity = new Dictionary<int, List<int>>();

    private SpEffectObject GetNewSpObj()
    {
        // The object is in m_dicSpObjs before OnCreate runs, so GetEffectObj and DelEffectObj
        // already work from inside its creation.
        SpEffectObject spObj = new SpEffectObject(m_iInitId);
        m_lisAddBuf.Add(spObj.SpObjId);
        m_dicSpObjs.Add(spObj.SpObjId, spObj);
        m_iInitId++;
        return spObj;
    }

    private void AddEntityRef(int entityId, int effId)
    {
        if(!m_dicEntity.ContainsKey(entityId))
        {
            m_dicEntity.Add(entityId, new List<int>());
        }
        // Keeps each effect id once per entity.
        if(!m_dicEntity[entityId].Contains(effId))
        {
            m_dicEntity[entityId].Add(effId);
        }
    }

    private void DelEntityRef(int entityId, int effId)
    {
        if(m_dicEntity.ContainsKey(entityId) && m_dicEntity[entityId].Contains(effId))
        {
            m_dicEntity[entityId].Remove(effId);
        }
    }

    /// <summary>
    /// 创建特效对象
    /// </summary>
    /// <param name="pId">特效表ID</param>
    /// <param name="poolName">资源池子名字</param>
    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel )
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]SpEffectMgr.CreateEffectObj 1.1 GetNewSpObj");
        SpEffectObject spObj = GetNewSpObj();
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug]SpEffectMgr.CreateEffectObj 1.2 OnCreate");
        spObj.OnCreate(pId, poolName, tModel);
        UnityEngine.Profiling.Profiler.EndSample();

        return spObj;
    }

    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel, Transform root)
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        SpEffectObject spObj = GetNewSpObj();
        spObj.OnCreate(pId, poolName, tModel, root);
        return spObj;
    }

    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel, Transform root, ActionRoleSt role)
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        SpEffectObject spObj = GetNewSpObj();
        spObj.OnCreate(pId, poolName, tModel, root, role);
        return spObj;
    }

    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel,int entityId)
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        SpEffectObject spObj = GetNewSpObj();
        // The reference is recorded before OnCreate so the effect is listed under its entity even
        // if creation deletes it straight away.
        AddEntityRef(entityId, spObj.SpObjId);
        spObj.OnCreate(pId, poolName, tModel, entityId);
        return spObj;
    }
    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel, int entityId, Transform root)
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        SpEffectObject spObj = GetNewSpObj();
        AddEntityRef(entityId, spObj.SpObjId);
        spObj.OnCreate(pId, poolName, tModel, entityId, root);
        return spObj;
    }

    public SpEffectObject CreateEffectObj(int pId, string poolName, TimeModel tModel, int entityId, Transform root, ActionRoleSt role)
    {
        if (!Singleton<ConfigManager>.Instance.DicHeroEff.ContainsKey(pId))
        {
            return null;
        }

        SpEffectObject spObj = GetNewSpObj();
        AddEntityRef(entityId, spObj.SpObjId);
        spObj.OnCreate(pId, poolName, tModel,entityId, root, role);
        return spObj;
    }

    public bool DelEffectObj(int id, bool clear =false , bool delRef =true)
    {
        // Returns false for unknown ids or ids already queued, so repeated deletes are harmless.
        if(m_dicSpObjs.ContainsKey(id) && !m_lisDelBuf.Contains(id))
        {
            m_lisDelBuf.Add(id);
            // delRef false is used by DelEntityEffect, which drops the whole list itself; removing
            // entries here during its loop would shift the indices it is walking.
            if(delRef && m_dicSpObjs[id].HoldEntityId!=0)
            {
                DelEntityRef(m_dicSpObjs[id].HoldEntityId, m_dicSpObjs[id].SpObjId);
            }
            // DelMark stops the object's OnUpdate from simulating until OnDel runs; clear true
            // makes OnDel skip spawning the deadChild effect.
            m_dicSpObjs[id].DelMark = true;
            m_dicSpObjs[id].ClearMark = clear;
            return true;
        }
        return false;
    }

    public bool DelEffectObj(SpEffectObject obj, bool clear = false)
    {
        if(obj ==null)
        {
            return false;
        }
        // Passes through with delRef left true, so the owning entity's reference is dropped too.
        return DelEffectObj(obj.SpObjId,clear);
    }

    public bool DelEntityEffect(int entity, bool clear = false)
    {
        if(m_dicEntity.ContainsKey(entity))
        {
            // Every effect of the entity is queued for deletion and the entity key is removed, so
            // later effects for it start a fresh list.
            for (int i = 0; i < m_dicEntity[entity].Count; i++)
            {
                DelEffectObj(m_dicEntity[entity][i], clear, false);
            }
            m_dicEntity.Remove(entity);
            return true;
        }
        return false;
    }

    public SpEffectObject GetEffectObj(int objId)
    {
        if (m_dicSpObjs.ContainsKey(objId))
        {
            return m_dicSpObjs[objId];
        }
        return null;
    }

    /// <summary>
    /// Runs in three phases: effects created since the last call join the update list, all listed
    /// effects update, then queued deletions run OnDel; an effect created in the same frame is
    /// updated before it could be deleted.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff add");
        if (m_lisAddBuf.Count>0)
        {
            SpEffectObject spObj;
            for (int i = 0; i < m_lisAddBuf.Count; i++)
            {
                int id = m_lisAddBuf[i];
                if(m_dicSpObjs.TryGetValue(id, out spObj))
                {
                    // Contains guards against listing the same object twice.
                    if (!m_lisSpObjs.Contains(spObj))
                    {
                        m_lisSpObjs.Add(spObj);
                    }
                }
            }
            m_lisAddBuf.Clear();
        }
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff update");
        for (int i = 0; i < m_lisSpObjs.Count; i++)
        {
            m_lisSpObjs[i].OnUpdate(deltaTime);
        }
        UnityEngine.Profiling.Profiler.EndSample();

        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff del");
        if (m_lisDelBuf.Count > 0)
        {
            SpEffectObject spObj;
            for (int i = 0; i < m_lisDelBuf.Count; i++)
            {
                int id = m_lisDelBuf[i];
                if (m_dicSpObjs.TryGetValue(id, out spObj))
                {
                    // An effect created during this call's update phase is still only in
                    // m_lisAddBuf; the second test lets it be deleted now, and its leftover id
                    // fails TryGetValue when the add phase runs next time.
                    if (m_lisSpObjs.Contains(spObj) || m_lisAddBuf.Contains(id))
                    {
                        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff del do 1");
                        // OnDel can create a deadChild effect, which goes into the just-cleared
                        // add buffer and is listed on the next call.
                        spObj.OnDel();
                        UnityEngine.Profiling.Profiler.EndSample();

                        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff del do 2");
                        m_lisSpObjs.Remove(spObj);
                        UnityEngine.Profiling.Profiler.EndSample();

                        UnityEngine.Profiling.Profiler.BeginSample("[Debug] eff del do 3");
                        m_dicSpObjs.Remove(id);
                        UnityEngine.Profiling.Profiler.EndSample();
                    }
                }
            }
            m_lisDelBuf.Clear();
        }
        UnityEngine.Profiling.Profiler.EndSample();
    }
}
