using UnityEngine;

/// <summary>
/// A part of a comic page that stays hidden until showDelay has passed, then appears. Init runs
/// from Start; ComicDialog, which reads its text first, calls Init from its own Start.
/// </summary>
public class ComicObject : MonoBehaviour
{
    [SerializeField]
    protected float showDelay = 0.35f;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        transform.localScale = Vector3.zero;
        KJTime.Add(Show, showDelay, 1);
    }

    // A page left early must not show its parts afterwards.
    void OnDestroy()
    {
        KJTime.Remove(Show);
    }

    protected virtual void Show()
    {
        transform.localScale = Vector3.one;
    }
}
