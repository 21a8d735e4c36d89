// Stand-in for PathologicalGames.SpawnPool (PoolManager asset): a plain stand-in that really pools instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Spawn gives a despawned instance of the same prefab back (activated) or instantiates a new
    /// one from the prefab of that name; Despawn deactivates an instance and keeps it for reuse.
    /// </summary>
    public class SpawnPool
    {
        private readonly string poolName;

        // Spawned instances and the prefab name each came from.
        private readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        // Despawned instances waiting for reuse, by prefab name.
        private readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

        public SpawnPool(string poolName)
        {
            this.poolName = poolName;
        }

        public Transform Spawn(string prefabName)
        {
            Transform instance = null;
            List<Transform> free;
            if (despawned.TryGetValue(prefabName, out free))
            {
                while (free.Count > 0 && instance == null)
                {
                    // Instances destroyed since they were despawned are skipped.
                    instance = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            }
            if (instance == null)
            {
                instance = Object.Instantiate(Engine.LoadPrefab(prefabName)).transform;
            }
            instance.gameObject.SetActive(true);
            spawned[instance] = prefabName;
            return instance;
        }

        public void Despawn(Transform instance)
        {
            string prefabName;
            if (!spawned.TryGetValue(instance, out prefabName))
            {
                Debug.LogError(string.Format("SpawnPool {0}: {1} is not a spawned instance of this pool", poolName, instance.name));
                return;
            }
            spawned.Remove(instance);
            List<Transform> free;
            if (!despawned.TryGetValue(prefabName, out free))
            {
                free = new List<Transform>();
                despawned[prefabName] = free;
            }
            free.Add(instance);
            instance.gameObject.SetActive(false);
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.ContainsKey(instance);
        }
    }
}
