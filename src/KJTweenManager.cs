/// <summary>
/// Runs one tween at a time: running a tween stops the one it ran before.
/// </summary>
public class KJTweenManager
{
    KJTween current;

    public void Run(KJTween tween)
    {
        if (current != null && current != tween)
        {
            current.Stop();
        }
        current = tween;
        if (!tween.IsRunning)
        {
            tween.Start();
        }
    }
}
