/*
 * Routes Unity's pointer events: down presses and may start a drag, up releases and ends a drag
 * this button owns, click runs the action and then any KJInteractable, and enter and exit hover.
 * Only down and click check IsUsable, so the release and hover animations still play on a locked
 * button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Clickable UI element. A click runs its action when the button is enabled, not locked and allowed
/// by KJInput's lock (pop-up input counts when the button sits in a pop-up); it animates the
/// KJButtonAnimatorCore on its object, and a draggable button follows the pointer until released.
/// </summary>
public class KJButtonCore : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool isLocked;
    public bool isDraggable;
    public KJ.VoidDelegate actionVoidDelegate;

    /// <summary>
    /// Runs once this button's drag ends, after KJInput lets go of it.
    /// </summary>
    KJ.VoidDelegate dragEndDelegate;

    public void SetActionDelegate(KJ.VoidDelegate d)
    {
        actionVoidDelegate = d;
    }

    public void SetDragEndDelegate(KJ.VoidDelegate d)
    {
        dragEndDelegate = d;
    }

    KJButtonAnimatorCore Animator
    {
        get
        {
            return GetComponent<KJButtonAnimatorCore>();
        }
    }

    bool IsUsable
    {
        get
        {
            bool isPopUp = false;
            // Walks up from this object through its parents and stops at the first KJPopUpContent.
            for (Transform t = transform; t != null && !isPopUp; t = t.parent)
            {
                isPopUp = t.GetComponent<KJPopUpContent>() != null;
            }
            return enabled && !isLocked && KJInput.IsUnlockedFor(gameObject, isPopUp);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsUsable)
        {
            return;
        }

        if (Animator != null)
        {
            Animator.ToPressed();
        }
        if (isDraggable)
        {
            KJInput.StartDrag(this);
            // Tied to this game object, so the follow runs each UI tick until OnPointerUp removes
            // it.
            KJTime.Add(KJTime.TimeSpaceType.UI, FollowPointer, gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Animator != null)
        {
            Animator.ToReleased();
        }
        // Only the button that KJInput holds as its drag object stops following and fires the
        // drag-end callback.
        if (KJInput.dragObject != this)
        {
            return;
        }

        KJTime.Remove(FollowPointer);
        KJInput.EndDrag();
        if (dragEndDelegate != null)
        {
            dragEndDelegate();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsUsable)
        {
            return;
        }

        if (Animator != null)
        {
            Animator.ToReleased();
        }
        if (actionVoidDelegate != null)
        {
            actionVoidDelegate();
        }

        // Runs after the action, so a waiting tutorial step moves on only after the button's own
        // action has run.
        KJInteractable interactable = GetComponent<KJInteractable>();
        if (interactable != null)
        {
            interactable.Interact();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Animator != null)
        {
            Animator.HoverIn();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Animator != null)
        {
            Animator.HoverOut();
        }
    }

    void FollowPointer()
    {
        transform.position = KJInput.PointerPosition;
    }
}
