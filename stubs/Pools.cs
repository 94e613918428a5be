// Stand-in for the PathologicalGames pool manager: a pool spawns a named effect object (with a particle
// system) and despawns it by hiding it.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool
{
    public Transform Spawn(string prefabName)
    {
        var effect = new GameObject(prefabName);
        effect.AddComponent<ParticleSystem>();
        return effect.transform;
    }

    public void Despawn(Transform instance) => instance.gameObject.SetActive(false);
}
