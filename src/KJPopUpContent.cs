using UnityEngine;

/// <summary>
/// Base of every pop-up that KJPopUp shows. A common pop-up (a plain message) is closed when another
/// pop-up is deployed over it; any other waits underneath until KJPopUp.Back returns to it.
/// </summary>
public class KJPopUpContent : MonoBehaviour
{
    public bool isCommon = true;
}
