// Stand-in for PathologicalGames.SpawnPoolsDict (PoolManager asset): a plain stand-in, pools by name.
using System.Collections.Generic;

namespace PathologicalGames
{
    /// <summary>
    /// The pools by name; the indexer creates a pool the first time a name is asked for.
    /// </summary>
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool))
                {
                    pool = new SpawnPool(key);
                    pools[key] = pool;
                }
                return pool;
            }
        }

        /// <summary>Forgets every pool (used on engine reset).</summary>
        internal void Clear()
        {
            pools.Clear();
        }
    }
}
