// Stand-in for PoolManager (PathologicalGames): named SpawnPools that the scene makes; Spawn reuses a despawned
// instance of the prefab or makes a new one under the pool, Despawn deactivates it now or after some seconds.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Instances are tracked by the prefab they came from. Timed despawns wait in a list that
    /// Update drains each frame. All list changes happen under one lock on the prefab map.
    /// </summary>
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    // Add it to a GameObject to make a pool; it is registered under poolName, or the GameObject's name if empty.
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        private readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
        private readonly List<Transform> despawned = new List<Transform>();
        private readonly List<KeyValuePair<Transform, float>> timed = new List<KeyValuePair<Transform, float>>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(GameObject prefab)
        {
            lock (prefabOf)
            {
                foreach (Transform instance in despawned)
                {
                    if (instance != null && prefabOf[instance] == prefab)
                    {
                        despawned.Remove(instance);
                        // Reuse only reactivates the instance, and Despawn only deactivates it.
                        // PathologicalGames pools also send OnSpawned and OnDespawned messages to
                        // their instances, which this stub never does.
                        instance.gameObject.SetActive(true);
                        return instance;
                    }
                }
                Transform made = Instantiate(prefab, transform).transform;
                prefabOf[made] = prefab;
                return made;
            }
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = Spawn(prefab);
            instance.SetPositionAndRotation(pos, rot);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            lock (prefabOf)
            {
                if (instance != null && prefabOf.ContainsKey(instance) && !despawned.Contains(instance))
                {
                    instance.gameObject.SetActive(false);
                    despawned.Add(instance);
                }
            }
        }

        public void Despawn(Transform instance, float seconds)
        {
            lock (prefabOf)
            {
                timed.Add(new KeyValuePair<Transform, float>(instance, Time.time + seconds));
            }
        }

        private void Update()
        {
            List<Transform> due = new List<Transform>();
            lock (prefabOf)
            {
                for (int i = timed.Count - 1; i >= 0; i--)
                {
                    if (timed[i].Value <= Time.time)
                    {
                        due.Add(timed[i].Key);
                        timed.RemoveAt(i);
                    }
                }
            }
            foreach (Transform instance in due)
            {
                Despawn(instance);
            }
        }
    }
}
