// Stand-in for the PoolManager plugin: a pool of copies of its prefabs, which it knows by name.
// Spawn hands out an active copy, reusing a despawned one; Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        class Instance
        {
            public string prefabName;
            public Transform transform;
            public bool despawned;
        }

        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly List<Instance> instances = new List<Instance>();

        // Host entry: the pool knows the prefab by its name. Give it an asset or an inactive object,
        // so that its scripts run only in the spawned copies.
        public void AddPrefab(GameObject prefab)
        {
            prefabs[prefab.name] = prefab;
        }

        // At the prefab's own position and rotation.
        public Transform Spawn(string prefabName)
        {
            GameObject prefab = Prefab(prefabName);
            return Spawn(prefabName, prefab.transform.position, prefab.transform.rotation);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            GameObject prefab = Prefab(prefabName);
            instances.RemoveAll(i => i.transform == null);
            Instance found = instances.Find(i => i.despawned && i.prefabName == prefabName);
            if (found == null)
            {
                // Copied inactive, so that the copy's scripts wake at its spawn pose.
                bool active = prefab.activeSelf;
                prefab.SetActive(false);
                found = new Instance { prefabName = prefabName, transform = Instantiate(prefab, transform).transform };
                prefab.SetActive(active);
                instances.Add(found);
            }
            found.despawned = false;
            found.transform.SetParent(transform, true);
            found.transform.position = pos;
            found.transform.rotation = rot;
            found.transform.gameObject.SetActive(true);
            return found.transform;
        }

        public void Despawn(Transform instance)
        {
            Instance found = instances.Find(i => ReferenceEquals(i.transform, instance));
            if (found == null)
            {
                Debug.Log("SpawnPool " + name + ": " + instance + " was not spawned by this pool");
                return;
            }
            found.despawned = true;
            instance.gameObject.SetActive(false);
        }

        GameObject Prefab(string prefabName)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
                throw new KeyNotFoundException("SpawnPool " + name + " has no prefab named " + prefabName);
            return prefab;
        }
    }
}
