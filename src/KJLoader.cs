using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills one pool list with instances of a prefab, a few each frame, so a scene's pool loads behind
/// the transitioner; isDone once all exist.
/// </summary>
public class KJLoader
{
    const int perFrame = 5;

    GameObject prefab;
    int count;
    List<GameObject> instances;
    Transform parent;

    public bool isDone;

    public KJLoader(GameObject prefab, int count, List<GameObject> instances, Transform parent)
    {
        this.prefab = prefab;
        this.count = count;
        this.instances = instances;
        this.parent = parent;
    }

    public void Start()
    {
        // Tied to the pool holder, so loading stops if the scene goes first.
        KJTime.Add(KJTime.TimeSpaceType.System, Step, parent.gameObject);
    }

    void Step()
    {
        for (int i = 0; i < perFrame && instances.Count < count; i++)
        {
            instances.Add(KJPool.Create(prefab, parent));
        }

        if (instances.Count >= count)
        {
            isDone = true;
            KJTime.Remove(Step);
        }
    }
}
