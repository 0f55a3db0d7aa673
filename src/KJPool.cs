using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of the scene's pooled prefabs, made ahead by loaders and kept in the scene; GetNew
/// hands out an idle one and makes another when none is idle.
/// </summary>
public class KJPool : KJSingleton<KJPool>
{
    [System.Serializable]
    public class PoolEntry
    {
        // A prefab loaded with Resources.Load, and how many to make ahead.
        public string prefabName;
        public int count;
    }

    class Pool
    {
        public GameObject prefab;
        public List<GameObject> instances = new List<GameObject>();
    }

    List<Pool> pools = new List<Pool>();
    GameObject holder;

    /// <summary>
    /// Starts the new scene's pool; the old instances went with their scene.
    /// </summary>
    public void Clear()
    {
        pools.Clear();
        holder = new GameObject("KJPool");
    }

    /// <summary>
    /// Adds a prefab to the pool; the returned loader makes its instances, or null when the entry
    /// asks for none.
    /// </summary>
    public KJLoader AddPoolList(PoolEntry entry)
    {
        if (entry.count <= 0)
        {
            return null;
        }

        Pool pool = new Pool();
        pool.prefab = Resources.Load(entry.prefabName) as GameObject;
        pools.Add(pool);
        return new KJLoader(pool.prefab, entry.count, pool.instances, holder.transform);
    }

    /// <summary>
    /// An idle instance of the first pooled prefab that has a T, activated. Users deactivate it to
    /// give it back.
    /// </summary>
    public static T GetNew<T>() where T : Component
    {
        foreach (Pool pool in Singleton.pools)
        {
            if (pool.prefab.GetComponent<T>() == null)
            {
                continue;
            }

            GameObject go = pool.instances.Find(i => i != null && !i.activeSelf);
            if (go == null)
            {
                go = Create(pool.prefab, Singleton.holder.transform);
                pool.instances.Add(go);
            }
            go.SetActive(true);
            return go.GetComponent<T>();
        }

        return null;
    }

    public static GameObject Create(GameObject prefab, Transform parent)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent, false);
        go.SetActive(false);
        return go;
    }
}
