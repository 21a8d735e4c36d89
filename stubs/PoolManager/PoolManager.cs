// Stand-in for PathologicalGames.PoolManager (PoolManager asset): a plain stand-in holding the named pools.
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Entry point to the pools. A pool asked for by name is created on first use; all pools are
    /// dropped when the engine resets (their instances are destroyed with the scene).
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            Engine.OnReset += Pools.Clear;
        }
    }
}
