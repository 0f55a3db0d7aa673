/*
 * Static input helpers on a singleton: a lock mode that decides which objects may react to input,
 * flags for tutorial animation and opening, pointer and canvas-scale conversion, and shared drag
 * state. None lets everything through, All blocks everything, PopUp lets only pop-up callers
 * through, and Exception lets only the one object given to LockForSingle through.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///	Generic touch commander input.
/// </summary>
public class KJInput: KJSingleton<KJInput>
{
    public enum LockMode
    {
        None, All, PopUp, Exception
    }

    public LockMode lockMode
    {
        get
        {
            return _lockMode;
        }
        set
        {
            _lockMode = value;
        }
    }

    LockMode _lockMode;

    static Vector2 screenRatio = Vector2.zero;
    static Vector2 savedCanvasRatio = Vector2.zero;

    GameObject unlockedObject;

    public static bool isDragging = false;
    public static KJButtonCore dragObject = null;
    public static bool dropConfirmed = false;


    public bool lockForTutorialAnimate = false;
    public bool isLockForOpen = false;


    public static void OnEscapeToOpen()
    {
        // Sets the flag once; nothing here clears it.
        if (!Singleton.isLockForOpen)
        {
            Singleton.isLockForOpen = true;            
        }
    }

	// lock for tutorial animate
	public static void LockForTutorialAnimate()
		{
        Singleton.lockForTutorialAnimate = true;
		}
	public static void UnLockForTutorialAnimate()
	{
        Singleton.lockForTutorialAnimate = false;
	}

	public static void Lock()
	{
		Singleton.lockMode = LockMode.All;
	}

	public static void Unlock()
	{
		Singleton.lockMode = LockMode.None;
	}

    //!important DevNote
    //LockMode as PopUp cannot call unlock LockMode
    //or it will be unlocked.
	public static void LockForPopUp()
	{
        Singleton.lockMode = LockMode.PopUp;
	}

	/// <summary>
	/// Replaces any earlier single-object exception.
	/// </summary>
	public static void LockForSingle(GameObject targetObject)
	{
        Singleton.lockMode = LockMode.Exception;
        Singleton.unlockedObject = targetObject;
	}

    public static bool IsLockedForPopUp
    {
        get
        {
            // False for None and PopUp, so pop-ups stay usable under a pop-up lock.
            if (Singleton.lockMode == LockMode.None || Singleton.lockMode == LockMode.PopUp)
            {
                return false;
            }


            return true;
        }
    }
    public static bool IsLocked
    {
        get
        {
            if ( Singleton.lockMode == LockMode.None )
            {
                return false;
            }
            

            return true;
        }
    }

    /// <summary>
    /// isPopUp is only consulted under the PopUp lock; under All every object is refused.
    /// </summary>
    public static bool IsUnlockedFor(GameObject targetObject, bool isPopUp = false)
    {
        if ( Singleton.lockMode == LockMode.None )
        {
            return true;
        }
        else if ( Singleton.lockMode == LockMode.Exception 
            && targetObject == Singleton.unlockedObject)
        {
            return true;
        }
        else if ( Singleton.lockMode == LockMode.PopUp
            && isPopUp)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// The ratio is the reference resolution divided by the screen size on each axis.
    /// </summary>
    public static Vector2 SetRatioForCanvas(CanvasScaler canvasScaler)
    {
        Vector2 referenceResolution = canvasScaler.referenceResolution;

        // The statics keep the last reference resolution and ratio, while GetActualTouchPosition
        // uses the returned value.
        savedCanvasRatio = referenceResolution;
        //Screen.width as screenRatio.x
        screenRatio.x = referenceResolution.x / Screen.width;
        //Screen.height as screenRatio.y
        screenRatio.y = referenceResolution.y / Screen.height;

        return new Vector2(referenceResolution.x / Screen.width, referenceResolution.y / Screen.height);
    }

    public static Vector2 GetActualTouchPosition(Vector2 point, CanvasScaler canvasScaler)
    {
        Vector2 ratio = SetRatioForCanvas(canvasScaler);
        // Example: a 1080x1920 reference on a 540x960 screen gives a ratio of 2, so a touch at
        // (100, 200) maps to (200, 400) in canvas units.
        return new Vector2(point.x * ratio.x, point.y * ratio.y);
    }

    public static bool IsPressing()
    {
        return Input.GetButton("Fire1");
    }

    public static Vector2 PointerPosition
    {
        get 
        {
            Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // The first touch, when there is one, takes precedence over the mouse.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                position.x = touch.position.x;
                position.y = touch.position.y;
            }

            return position;
        }
    }

    public static void StartDrag(KJButtonCore dragTarget)
    {
        isDragging = true;
        // A new drag clears any earlier drop confirmation, while EndDrag leaves dropConfirmed as
        // it is.
        dropConfirmed = false;
        dragObject = dragTarget;
    }

    public static void EndDrag()
    {
        isDragging = false;
        dragObject = null;
    }
}
