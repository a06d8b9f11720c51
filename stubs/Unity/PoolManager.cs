// Stand-in for PoolManager (PathologicalGames): named spawn pools that reuse despawned instances.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "Pool";
        public List<GameObject> prefabs = new List<GameObject>();
        readonly Dictionary<Transform, string> instances = new Dictionary<Transform, string>();

        void Awake() { PoolManager.Pools[poolName] = this; }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
        }

        /// <summary>Reuses a despawned instance of the prefab, else instantiates one; active under
        /// the pool, then told OnSpawned.</summary>
        public Transform Spawn(string prefabName)
        {
            Transform instance = instances.Where(i => i.Value == prefabName && i.Key && !i.Key.gameObject.activeSelf).Select(i => i.Key).FirstOrDefault();
            if (instance == null)
            {
                instance = Instantiate(prefabs.First(p => p.name == prefabName)).transform;
                instances[instance] = prefabName;
            }
            instance.parent = transform;
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned");
            return instance;
        }

        public void Despawn(Transform instance) { Despawn(instance, transform); }

        public void Despawn(Transform instance, Transform parent)
        {
            instance.gameObject.BroadcastMessage("OnDespawned");
            instance.gameObject.SetActive(false);
            instance.parent = parent;
        }
    }
}
