// Stand-in for PoolManager's SpawnPool and PrefabPool (PathologicalGames): despawned instances are kept inactive and reused.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        string poolName;
        readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();

        void Awake()
        {
            poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            return _prefabPools.Find(p => p.prefab == prefab);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            _prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = newInstance(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        /// Reuses a despawned instance of prefab or makes one; it is put at the origin under the pool and activated.
        public Transform Spawn(Transform prefab)
        {
            PrefabPool pp = GetPrefabPool(prefab);
            if (pp == null) { pp = new PrefabPool(prefab) { preloadAmount = 0 }; CreatePrefabPool(pp); }
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[pp.despawned.Count - 1];
                pp.despawned.RemoveAt(pp.despawned.Count - 1);
            }
            else inst = newInstance(pp);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            inst.SetParent(transform);
            pp.spawned.Add(inst);
            // No OnSpawned message is sent here, whereas PoolManager's SpawnPool broadcasts
            // OnSpawned to each spawned instance.
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// Deactivates instance and keeps it under the pool for reuse (as the real pool, ignores one it did not spawn).
        public void Despawn(Transform instance)
        {
            PrefabPool pp = _prefabPools.Find(p => p.spawned.Contains(instance));
            if (pp == null) { Debug.Log(poolName + ": " + instance.name + " is not spawned by this pool"); return; }
            // No OnDespawned message is sent here, whereas PoolManager's SpawnPool broadcasts
            // OnDespawned before it deactivates the instance.
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
        }

        Transform newInstance(PrefabPool pp)
        {
            Transform inst = Instantiate(pp.prefab);
            inst.name = pp.prefab.name + (pp.spawned.Count + pp.despawned.Count + 1).ToString("000");
            inst.SetParent(transform);
            return inst;
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }
}
