using UnityEngine;

/// <summary>
/// A KJObject seen through the KJCamera: it can give where it sits relative to the camera, which
/// overlays (tutorial pointer) use as a local position.
/// </summary>
public class KJCameraSubject : KJObject
{
    public Vector3 ProjectedVectorWithOffset(Vector3 offset)
    {
        Vector2 camera = KJCamera.Singleton.cameraPosition;
        return Position + offset - new Vector3(camera.x, camera.y, 0f);
    }
}
