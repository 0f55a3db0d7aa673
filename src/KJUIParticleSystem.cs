using UnityEngine;

/// <summary>
/// Hands out UI particle emitters; their particles live under the parent set here.
/// </summary>
public class KJUIParticleSystem : KJSingleton<KJUIParticleSystem>
{
    public Transform parent;

    public void SetParent(Transform parent)
    {
        this.parent = parent;
    }

    public KJEmitter GetNewEmitter()
    {
        return new KJEmitter(this);
    }
}
