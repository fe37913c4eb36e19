/*
 * Builds a named spawn pool from prefab paths. Init names the pool and empties the path table,
 * AddLoadRes gathers preload counts, and StartLoadPool runs InitPool, which loads every template,
 * registers one prefab pool per loaded template with preloading spread over frames, waits out
 * those frames and then fires POOL_FINISH. A ClearPool call made while loading is held in m_bDel
 * and carried out when loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class PrefabPoolHelp : MonoBehaviourSingleton<PrefabPoolHelp>
{
    /// <summary>
    /// Per prefab path: its loaded template and how many instances to preload.
    /// </summary>
    private Dictionary<string, PoolLoad> m_dicPoolObj;

    private string m_strPoolName;
    /// <summary>
    /// Set by ClearPool; tells InitPool to clear everything once loading ends.
    /// </summary>
    private bool m_bDel = false;
    /// <summary>
    /// True while InitPool runs, so ClearPool defers instead of destroying the pool mid-load.
    /// </summary>
    private bool m_bInLoad = false;

    public void Init(string poolName)
    {
        m_strPoolName = poolName;
        m_bInLoad = false;
        m_bDel = false;

        m_dicPoolObj = new Dictionary<string, PoolLoad>();
    }

    /// <summary>
    /// A new path starts at 0; each call for the path adds num to its preload count.
    /// </summary>
    public void AddLoadRes(string path, int num)
    {
        if (!m_dicPoolObj.ContainsKey(path))
        {
            m_dicPoolObj.Add(path, new PoolLoad());

            m_dicPoolObj[path].m_strPath = path;
            m_dicPoolObj[path].m_strPoolName = m_strPoolName;
            m_dicPoolObj[path].m_strPrefabName = SlgDef.GetPrefabNameByPath(path);
            m_dicPoolObj[path].m_iPreLoadNum = 0;
            m_dicPoolObj[path].m_pCopyObj = null;
        }

        m_dicPoolObj[path].m_iPreLoadNum += num;
    }

    public void StartLoadPool()
    {
        StartCoroutine(InitPool());
    }

    IEnumerator InitPool()
    {
        m_bInLoad = true;
        
        Debug.LogFormat("开始初始化英雄战特效对象池");
        //dock初始化池
        if (!PoolManager.Pools.ContainsKey(m_strPoolName))
        {
            Debug.LogFormat("创建池");
            PoolManager.Pools.Create(m_strPoolName);
        }

        // Waits a frame at a time until the pool name is registered before any prefab pools are
        // added to it.
        while (!PoolManager.Pools.ContainsKey(m_strPoolName))
        {
            yield return null;
        }
        
        // 载入模板
        int loadNum = 0;
        loadNum = m_dicPoolObj.Count;
        foreach (PoolLoad info in m_dicPoolObj.Values)
        {
            ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, info.m_strPath, null,
                 (go, reqId) =>{
                     // The counter drops on failure too, so the wait below still ends; a failed
                     // path keeps a null template and is skipped when pools are built.
                     loadNum--;
                     if (go == null)
                     {
                        return;
                     }
                    info.m_pCopyObj = go;
                    ResFunc.AddLifeRef(info.m_pCopyObj, info.m_strPath);
                });
        }
        while (loadNum > 0)
        {
            yield return null;
        }
        
        Debug.Log("池拷贝模板加载完毕  开始加载");

        SpawnPool dSpawnPool = PoolManager.Pools[m_strPoolName];
        // Every instance the pool creates from here on goes through OnInsPoolGameObj.
        dSpawnPool.instantiateDelegates += OnInsPoolGameObj;

        int frameCount = 0;
        foreach (PoolLoad info in m_dicPoolObj.Values)
        {
            if (info.m_pCopyObj != null)
            {
                PrefabPool pp = new PrefabPool(info.m_pCopyObj.transform);
                pp.preloadAmount = info.m_iPreLoadNum;
                pp.cullDespawned = false;
                
                //分帧加载
                pp.preloadTime = true;
                // About ten instances per frame: 25 instances take 25/10 + 1 = 3 frames, and 0
                // instances still take 1.
                pp.preloadFrames = info.m_iPreLoadNum/10 + 1;
                
                frameCount += pp.preloadFrames;
                
                dSpawnPool.CreatePrefabPool(pp);
                // The template is hidden and kept under this object so it doesn't show in the
                // scene; DoClearPool destroys it later.
                info.m_pCopyObj.SetActive(false);
                info.m_pCopyObj.transform.SetParent(transform);
            }
        }
        // One frame more than the summed preload frames before the pool counts as ready.
        frameCount++; // add loading end

        Debug.LogFormat("需要等待的帧数:{0}", frameCount);
        while (frameCount > 0)
        {
            frameCount--;
            yield return null;
        }
        Debug.Log("Pool ok");
        m_bInLoad = false;
        
        // A ClearPool made during loading is carried out here, and POOL_FINISH below still fires
        // afterwards.
        if (m_bDel)
        {
            DoClearPool();
        }
        
        Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.TriggerEvent(GameFramework.EventSystem.GameEventType.POOL_FINISH);
    }

    /// <summary>
    /// 从池中拿对象
    /// </summary>
    public GameObject OnInsPoolGameObj(GameObject gameObj, Vector3 pos, Quaternion rot)
    {
        // Instances that carry a SpEffectComp get InitComp before the pool hands them out.
        GameObject ret = GameObject.Instantiate(gameObj, pos, rot) as GameObject;

        SpEffectComp comp = ret.GetComponent<SpEffectComp>();

        if (comp != null)
        {
            comp.InitComp();
        }
        return ret;
    }

    /// <summary>
    /// 清空池
    /// </summary>
    public void ClearPool()
    {
        m_bDel = true;
        if(m_bInLoad)
        {
            return;
        }
        DoClearPool();
    }

    /// <summary>
    /// Destroys the pool, then the hidden templates, then forgets all paths, so StartLoadPool has
    /// nothing to load until AddLoadRes is called again.
    /// </summary>
    private void DoClearPool()
    {
        m_bDel = false;
        PoolManager.Pools.Destroy(m_strPoolName);
        foreach (var info in m_dicPoolObj.Values)
        {
            if (info.m_pCopyObj != null)
            {
                Destroy(info.m_pCopyObj);
            }
        }
        m_dicPoolObj.Clear();
    }
}
