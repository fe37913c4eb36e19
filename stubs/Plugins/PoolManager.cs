// Stand-in for PathologicalGames PoolManager: named pools that keep despawned GameObjects inactive and hand them out again.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key] { get { return pools[key]; } }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return pools.TryGetValue(poolName, out pool) && pool != null;
        }

        // A new GameObject "<name>Pool" holding the pool; the pool registers itself under name.
        public SpawnPool Create(string poolName)
        {
            GameObject owner = new GameObject(poolName + "Pool");
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            return pool;
        }

        public bool Destroy(string poolName)
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool)) return false;
            pools.Remove(poolName);
            if (pool != null) Object.Destroy(pool.gameObject);
            return true;
        }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool p;
            if (pools.TryGetValue(pool.poolName, out p) && p == pool) pools.Remove(pool.poolName);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        /// <summary>
        /// preloadTime and preloadFrames are never read in this stub, so CreatePrefabPool builds
        /// every preloaded instance at once; PoolManager, with preloadTime set, spreads the
        /// preloading over preloadFrames frames.
        /// </summary>
        public bool preloadTime;
        public int preloadFrames = 2;
        /// <summary>
        /// cullDespawned is never read in this stub, so every despawned instance is kept;
        /// PoolManager uses it to destroy despawned instances above a set count.
        /// </summary>
        public bool cullDespawned;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal int count;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public InstantiateDelegate instantiateDelegates;
        readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        readonly Dictionary<string, Transform> prefabsByName = new Dictionary<string, Transform>();

        public Transform group { get { return transform; } }
        // The prefabs of this pool by name.
        public Dictionary<string, Transform> prefabs { get { return prefabsByName; } }

        void Awake()
        {
            if (poolName.Length == 0) poolName = gameObject.name.EndsWith("Pool") ? gameObject.name.Substring(0, gameObject.name.Length - 4) : gameObject.name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        // Registers the prefab and instantiates preloadAmount despawned (inactive) instances of it.
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string name = prefabPool.prefab.name;
            if (prefabPools.ContainsKey(name)) return;
            prefabPools[name] = prefabPool;
            prefabsByName[name] = prefabPool.prefab;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = NewInstance(prefabPool, prefabPool.prefab.position, prefabPool.prefab.rotation);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        Transform NewInstance(PrefabPool pp, Vector3 pos, Quaternion rot)
        {
            GameObject go = instantiateDelegates != null
                ? instantiateDelegates(pp.prefab.gameObject, pos, rot)
                : (GameObject)Object.Instantiate(pp.prefab.gameObject, pos, rot);
            pp.count++;
            go.name = pp.prefab.name + pp.count.ToString("000");
            go.transform.SetParent(group);
            return go.transform;
        }

        // A despawned instance if there is one, else a new one; active, under the pool's group.
        public Transform Spawn(string prefabName)
        {
            PrefabPool pp = prefabPools[prefabName];
            Transform inst;
            pp.despawned.RemoveAll(t => t == null); // destroyed while despawned
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[pp.despawned.Count - 1];
                pp.despawned.RemoveAt(pp.despawned.Count - 1);
                inst.SetParent(group);
                inst.position = pp.prefab.position;
                inst.rotation = pp.prefab.rotation;
            }
            else inst = NewInstance(pp, pp.prefab.position, pp.prefab.rotation);
            pp.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        // Deactivates the instance and keeps it, under parent, for the next Spawn.
        public void Despawn(Transform instance, Transform parent)
        {
            foreach (PrefabPool pp in prefabPools.Values)
            {
                if (!pp.spawned.Remove(instance)) continue;
                instance.gameObject.SetActive(false);
                instance.SetParent(parent != null ? parent : group);
                pp.despawned.Add(instance);
                return;
            }
            Debug.LogWarning(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name));
        }
    }
}
