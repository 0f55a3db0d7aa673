using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pop-up layer: pop-ups are loaded by prefab name onto a canvas kept across scene loads. The newest
/// is shown on top, and input is locked to pop-ups while any is open.
/// </summary>
public class KJPopUp : KJSingleton<KJPopUp>
{
    GameObject canvasObject;
    List<KJPopUpContent> stack = new List<KJPopUpContent>();
    KJInput.LockMode lockModeBefore;

    /// <summary>
    /// Makes the pop-up canvas. Scenes call this on start, so the canvas is made once.
    /// </summary>
    public new void Initialize()
    {
        if (canvasObject != null)
        {
            return;
        }

        canvasObject = new GameObject("KJPopUp");
        canvasObject.AddComponent<Canvas>();
        Object.DontDestroyOnLoad(canvasObject);
    }

    public bool IsShowing
    {
        get
        {
            return stack.Count > 0;
        }
    }

    KJPopUpContent Top
    {
        get
        {
            return stack[stack.Count - 1];
        }
    }

    /// <summary>
    /// A fresh pop-up from Resources; it wakes at once so the caller can fill it, and stays hidden
    /// until Deploy.
    /// </summary>
    public static T GetNew<T>(string prefabName) where T : KJPopUpContent
    {
        GameObject go = Object.Instantiate(Resources.Load(prefabName)) as GameObject;
        go.transform.SetParent(Singleton.canvasObject.transform, false);
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    public static void Deploy(KJPopUpContent content)
    {
        KJPopUp p = Singleton;
        if (p.stack.Count == 0)
        {
            p.lockModeBefore = KJInput.Singleton.lockMode;
            KJInput.LockForPopUp();
        }
        else if (p.Top.isCommon)
        {
            p.Pop();
        }
        else
        {
            p.Top.gameObject.SetActive(false);
        }

        p.stack.Add(content);
        content.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes every open pop-up and gives input back.
    /// </summary>
    public static void Close()
    {
        KJPopUp p = Singleton;
        while (p.stack.Count > 0)
        {
            p.Pop();
        }
        p.Unlock();
    }

    /// <summary>
    /// Closes the top pop-up and shows again the one under it.
    /// </summary>
    public static void Back()
    {
        KJPopUp p = Singleton;
        p.Pop();
        if (p.stack.Count > 0)
        {
            p.Top.gameObject.SetActive(true);
        }
        else
        {
            p.Unlock();
        }
    }

    void Pop()
    {
        KJPopUpContent top = Top;
        stack.RemoveAt(stack.Count - 1);
        top.gameObject.SetActive(false);
        Object.Destroy(top.gameObject);
    }

    void Unlock()
    {
        // A lock set while the pop-ups were open (a tutorial's) stays as it is.
        if (KJInput.Singleton.lockMode == KJInput.LockMode.PopUp)
        {
            KJInput.Singleton.lockMode = lockModeBefore;
        }
    }
}
