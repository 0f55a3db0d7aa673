/*
 * Drives one animation per instance. Start registers Run with KJTime; Run advances elapsed by the
 * time space's delta, eases the clamped progress and hands it to OnProgress, and once progress
 * reaches 1 it stops and calls OnComplete. Subclasses change what progress does by overriding
 * OnProgress, OnComplete, Reset and CopyTo, while the base passes it to onValue. The static
 * factories set duration, ease and onComplete through Begin, which starts the tween at once, so
 * callers get back a tween that is already running.
 */
using UnityEngine;
using PELVODEX;

/// <summary>
/// Base tween: runs each frame on its time space, feeds the eased progress (0 to 1 over duration)
/// to OnProgress, then stops and calls onComplete. The static factories start the tween they make.
/// </summary>
public class KJTween
{
    public delegate void ValueDelegate(float value);

    /// <summary>
    /// UI by default, and it is also the space whose DeltaTime Run reads each update.
    /// </summary>
    public KJTime.TimeSpaceType timeSpaceType = KJTime.TimeSpaceType.UI;
    public KJObject kjObject;
    public GameObject gameObject;
    public float duration;
    public EaseType ease = EaseType.Linear;
    public VoidDelegate onComplete;
    /// <summary>Receives the eased progress each update (ValueTo and the tweens built on it).</summary>
    public ValueDelegate onValue;

    float elapsed;
    bool isRunning;

    public KJTime.TimeSpace TimeSpace
    {
        get { return KJTime.GetTimeSpaceOf(timeSpaceType); }
    }

    public bool IsRunning
    {
        get { return isRunning; }
    }

    /// <summary>
    /// Resets and runs the tween; it stops by itself with its target object.
    /// </summary>
    public void Start()
    {
        Reset();
        isRunning = true;
        // gameObject wins over kjObject. With either one, KJTime's owner form ends the timer once
        // that object is destroyed or inactive in the hierarchy, and OnComplete is not called.
        // With neither, Run is called every frame until Stop. KJTime replaces an earlier
        // registration of the same Run delegate, so starting twice restarts the tween rather than
        // running it twice per frame.
        GameObject owner = gameObject != null ? gameObject : kjObject != null ? kjObject.gameObject : null;
        if (owner != null)
        {
            KJTime.Add(timeSpaceType, Run, owner);
        }
        else
        {
            KJTime.Add(timeSpaceType, Run, 0f, 0);
        }
    }

    public void Stop()
    {
        isRunning = false;
        KJTime.Remove(Run);
    }

    public virtual void Reset()
    {
        elapsed = 0f;
    }

    void Run()
    {
        elapsed += TimeSpace.DeltaTime;
        // A duration of 0 or less finishes on the first update. Example: with duration 0.5, after
        // 0.2 s the progress is 0.4, which EaseType.In turns into 0.16. An infinite duration keeps
        // progress at 0, so the base never completes such a tween.
        float progress = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
        OnProgress(Ease(ease, progress));
        // The isRunning check skips completion when OnProgress or onValue has already stopped the
        // tween. Stop runs before OnComplete so that a callback which restarts the tween does not
        // have its new registration removed afterwards.
        if (isRunning && progress >= 1f)
        {
            Stop();
            OnComplete();
        }
    }

    protected virtual void OnProgress(float progress)
    {
        if (onValue != null)
        {
            onValue(progress);
        }
    }

    protected virtual void OnComplete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Copies this tween's settings onto tween (a new KJTween when null) aimed at kjObject.
    /// </summary>
    public virtual KJTween CopyTo(KJObject kjObject, KJTween tween = null)
    {
        tween = CopySettings(tween);
        tween.kjObject = kjObject;
        return tween;
    }

    public virtual KJTween CopyTo(GameObject gameObject, KJTween tween = null)
    {
        tween = CopySettings(tween);
        tween.gameObject = gameObject;
        return tween;
    }

    /// <summary>
    /// Copies timing, ease and both callbacks, but not the target, elapsed time or running state.
    /// The delegates are the same instances, so a closure such as ColorTo's onValue still acts on
    /// what it captured.
    /// </summary>
    KJTween CopySettings(KJTween tween)
    {
        if (tween == null)
        {
            tween = new KJTween();
        }
        tween.timeSpaceType = timeSpaceType;
        tween.duration = duration;
        tween.ease = ease;
        tween.onComplete = onComplete;
        tween.onValue = onValue;
        return tween;
    }

    public static float Ease(EaseType ease, float p)
    {
        // With s, BackIn dips below 0 early (p 0.5 gives about -0.088), and BackOut rises above 1
        // before ending at exactly 1. InOut gives 0.5 at p 0.5 from both branches, and unknown
        // types fall through to linear.
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.In: return p * p;
            case EaseType.Out: return p * (2f - p);
            case EaseType.InOut: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.BackIn: return p * p * ((s + 1f) * p - s);
            case EaseType.BackOut: p -= 1f; return p * p * ((s + 1f) * p + s) + 1f;
            default: return p;
        }
    }

    static KJTween Begin(KJTween tween, float duration, VoidDelegate onComplete, EaseType ease)
    {
        tween.duration = duration;
        tween.onComplete = onComplete;
        tween.ease = ease;
        tween.Start();
        return tween;
    }

    #region Factories
    public static KJTween ScaleTo(GameObject target, float scale, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        KJScaleTween tween = new KJScaleTween();
        tween.gameObject = target;
        tween.SetScaleTarget(scale);
        return Begin(tween, duration, onComplete, ease);
    }

    /// <summary>
    /// Shakes until the decaying magnitude dies out (see KJShakeTween), not over a duration.
    /// </summary>
    public static KJTween Shake(GameObject target, float magnitude, float frequency, float decay, Axis axis)
    {
        KJShakeTween tween = new KJShakeTween();
        tween.gameObject = target;
        tween.SetShake(magnitude, frequency, decay, axis);
        // The infinite duration keeps the base progress at 0, so it never completes on time, and
        // onComplete is null here.
        return Begin(tween, float.PositiveInfinity, null, EaseType.Linear);
    }

    public static KJTween Shake(KJObject target, float magnitude, float frequency, float decay, Axis axis)
    {
        KJShakeTween tween = new KJShakeTween();
        tween.kjObject = target;
        tween.SetShake(magnitude, frequency, decay, axis);
        return Begin(tween, float.PositiveInfinity, null, EaseType.Linear);
    }

    public static KJTween MoveTo(KJObject target, Vector3 position, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        return Begin(KJMoveTween.Of(target, null, position), duration, onComplete, ease);
    }

    public static KJTween MoveXTo(KJObject target, float x, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        // The end point is the position at call time with only x replaced.
        Vector3 end = target.Position;
        end.x = x;
        return Begin(KJMoveTween.Of(target, null, end), duration, onComplete, ease);
    }

    public static KJTween MoveXTo(GameObject target, float x, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        Vector3 end = target.transform.localPosition;
        end.x = x;
        return Begin(KJMoveTween.Of(null, target, end), duration, onComplete, ease);
    }

    public static KJTween MoveXBy(KJObject target, float x, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        return Begin(KJMoveTween.Of(target, null, target.Position + new Vector3(x, 0f, 0f)), duration, onComplete, ease);
    }

    public static KJTween ColorTo(KJObject target, Color color, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        // The start colour is captured now, and each update sets the colour afresh from that
        // start.
        Color start = target.Color;
        KJTween tween = new KJTween();
        tween.kjObject = target;
        tween.onValue = p => target.Color = Color.Lerp(start, color, p);
        return Begin(tween, duration, onComplete, ease);
    }

    /// <summary>
    /// Feeds the eased progress, 0 to 1, to onValue over duration.
    /// </summary>
    public static KJTween ValueTo(ValueDelegate onValue, float duration, VoidDelegate onComplete = null, EaseType ease = EaseType.Linear)
    {
        KJTween tween = new KJTween();
        tween.onValue = onValue;
        return Begin(tween, duration, onComplete, ease);
    }
    #endregion
}
