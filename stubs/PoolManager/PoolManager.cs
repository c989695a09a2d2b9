// Stand-in for the PoolManager plugin: the table of spawn pools by name. The host makes each pool
// with Pools.Create(name) when it builds a scene; a pool goes with its scene.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (pools.TryGetValue(poolName, out pool) && pool != null) return pool;
                throw new KeyNotFoundException("No spawn pool named " + poolName);
            }
        }

        // Host entry: a pool on a new GameObject of that name, in place of any older pool of the name.
        public SpawnPool Create(string poolName)
        {
            GameObject go = new GameObject(poolName);
            SpawnPool pool = go.AddComponent<SpawnPool>();
            pools[poolName] = pool;
            return pool;
        }
    }
}
