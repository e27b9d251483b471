// Stand-in for PoolManager's PoolManager and SpawnPoolsDict (PathologicalGames): the spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() { Player.onReset += Pools.Clear; }
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool> { }
}
