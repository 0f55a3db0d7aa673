using UnityEngine;
using PELVODEX;

/// <summary>
/// Moves and shakes the main camera. cameraPosition is where the camera is meant to be; a shake
/// adds a passing offset on top of it.
/// </summary>
public class KJCamera : KJSingleton<KJCamera>
{
    public enum ShakeAxis { X, Y }

    public Vector2 cameraPosition;
    Vector2 shakeOffset;
    float shakeMagnitude, shakeDecay, shakeTimeLeft;
    ShakeAxis shakeAxis;
    readonly KJTweenManager moveTM = new KJTweenManager();

    protected override void OnInitialize()
    {
        Camera camera = Camera.main;
        if (camera != null)
        {
            cameraPosition = camera.transform.localPosition;
        }
    }

    /// <summary>
    /// Jolts the camera back and forth on one axis each frame; the magnitude shrinks by decay each
    /// frame and the shake ends after time seconds or once it is under 0.1. With camera shake turned
    /// off in the display settings it does nothing.
    /// </summary>
    public static void Shake(float magnitude, ShakeAxis axis, float decay, float time)
    {
        if (!KJSingleton<AchievementManager>.Singleton.enableShaking)
        {
            return;
        }
        KJCamera c = Singleton;
        c.shakeMagnitude = magnitude;
        c.shakeAxis = axis;
        c.shakeDecay = decay;
        c.shakeTimeLeft = time;
        KJTime.Add(KJTime.TimeSpaceType.System, c.RunShake, 0f, 0);
    }

    /// <summary>
    /// Glides the camera to position over time with the ease; a positive speed instead sets the time
    /// from the distance (units per second); a negative one keeps time.
    /// </summary>
    public static void MoveCameraTo(Vector2 position, float speed, EaseType ease, float time)
    {
        KJCamera c = Singleton;
        Vector2 start = c.cameraPosition;
        if (speed > 0f)
        {
            time = Vector2.Distance(start, position) / speed;
        }
        c.moveTM.Run(KJTween.ValueTo(p =>
        {
            c.cameraPosition = start + (position - start) * p;
            c.Apply();
        }, time, null, ease));
    }

    void RunShake()
    {
        shakeTimeLeft -= KJTime.GetTimeSpaceOf(KJTime.TimeSpaceType.System).DeltaTime;
        shakeMagnitude *= -shakeDecay;
        if (shakeTimeLeft <= 0f || Mathf.Abs(shakeMagnitude) < 0.1f)
        {
            shakeMagnitude = 0f;
            KJTime.Remove(RunShake);
        }
        shakeOffset = shakeAxis == ShakeAxis.X ? new Vector2(shakeMagnitude, 0f) : new Vector2(0f, shakeMagnitude);
        Apply();
    }

    void Apply()
    {
        Camera camera = Camera.main;
        if (camera != null)
        {
            Vector3 p = camera.transform.localPosition;
            camera.transform.localPosition = new Vector3(cameraPosition.x + shakeOffset.x, cameraPosition.y + shakeOffset.y, p.z);
        }
    }
}
