/// <summary>
/// A command of a sequence. With lockSequence set, the sequence waits after executing it until
/// Unlock, which clears the lock and tells the owner (onUnlock) to go on; delay is the wait before
/// it runs.
/// </summary>
public class KJSequenceCommand : KJCommand
{
    public float delay;
    public bool lockSequence;
    public KJ.VoidDelegate onUnlock;

    public void Unlock()
    {
        bool wasLocked = lockSequence;
        lockSequence = false;
        if (wasLocked && onUnlock != null)
        {
            onUnlock();
        }
    }
}
