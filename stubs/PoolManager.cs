/*
 * Stand-in for the PoolManager asset package (PathologicalGames), which no registry serves: named
 * spawn pools that reuse despawned instances of their prefabs before instantiating new ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class PrefabPool
    {
        public Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    /// <summary>Registers itself in PoolManager.Pools under poolName (the GameObject's name when empty) on Awake.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = string.Empty;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            foreach (PrefabPool option in _perPrefabPoolOptions) AddPrefabPool(option);
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this))
                PoolManager.Pools.Remove(poolName);
        }

        void AddPrefabPool(PrefabPool prefabPool)
        {
            prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
        }

        PrefabPool PoolOf(Transform prefab)
        {
            foreach (PrefabPool p in prefabPools) if (ReferenceEquals(p.prefab, prefab)) return p;
            PrefabPool created = new PrefabPool(prefab);
            AddPrefabPool(created);
            return created;
        }

        PrefabPool PoolOfInstance(Transform instance)
        {
            foreach (PrefabPool p in prefabPools)
                if (p.spawned.Contains(instance) || p.despawned.Contains(instance)) return p;
            return null;
        }

        /// <summary>Reuses a despawned instance of prefab or instantiates one, activates it under this pool and sends OnSpawned.</summary>
        public Transform Spawn(Transform prefab)
        {
            PrefabPool p = PoolOf(prefab);
            Transform instance;
            if (p.despawned.Count > 0)
            {
                instance = p.despawned[0];
                p.despawned.RemoveAt(0);
            }
            else
            {
                instance = Instantiate(prefab);
            }
            p.spawned.Add(instance);
            instance.parent = transform;
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned");
            return instance;
        }
        public Transform Spawn(GameObject prefab) { return Spawn(prefab.transform); }
        public Transform Spawn(string prefabName) { return Spawn(prefabs[prefabName]); }

        public void Despawn(Transform instance)
        {
            PrefabPool p = PoolOfInstance(instance);
            if (p == null || !p.spawned.Remove(instance))
            {
                Debug.Log(poolName + ": " + instance.name + " is not spawned by this pool");
                return;
            }
            p.despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }

        /// <summary>The prefab of an instance of this pool; null for anything else.</summary>
        public Transform GetPrefab(Transform instance)
        {
            PrefabPool p = PoolOfInstance(instance);
            return p == null ? null : p.prefab;
        }

        internal void AddSpawned(Transform instance, string prefabName)
        {
            PoolOf(prefabs[prefabName]).spawned.Add(instance);
        }
    }

    /// <summary>An instance placed in the scene before play; on Start it joins pool as a spawned instance of prefabName.</summary>
    public class PreRuntimePoolItem : MonoBehaviour
    {
        public SpawnPool pool;
        public string prefabName;

        void Start()
        {
            pool.AddSpawned(transform, prefabName);
        }
    }
}
