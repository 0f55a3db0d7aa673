using UnityEngine;

/// <summary>
/// Stands in a prefab for a shared UI element kept elsewhere in it; linkedObject is that element.
/// </summary>
public class KJUIProxy : MonoBehaviour
{
    public GameObject linkedObject;
}
