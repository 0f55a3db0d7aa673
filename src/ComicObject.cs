using UnityEngine;

/// <summary>
/// A part of a comic page that stays hidden until showDelay has passed, then appears (a page left
/// early never shows it: KJTime drops the timer of a destroyed behaviour). Init runs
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

    protected virtual void Show()
    {
        transform.localScale = Vector3.one;
    }
}
