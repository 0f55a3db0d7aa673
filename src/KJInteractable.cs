using UnityEngine;

/// <summary>
/// Marks an object a tutorial step points at. While the step waits, input is locked to this object;
/// using it (its button's click) hides the pointer and moves the tutorial on.
/// </summary>
public class KJInteractable : MonoBehaviour
{
    Tutorial tutorial;

    public void SetTutorialLock(Tutorial tutorial)
    {
        this.tutorial = tutorial;
        KJInput.LockForSingle(gameObject);
    }

    public void Interact()
    {
        if (tutorial == null)
        {
            return;
        }

        Tutorial t = tutorial;
        tutorial = null;
        KJSingleton<TutorialController>.Singleton.HidePointer();
        t.OnInteract();
    }
}
