/// <summary>
/// A command of a sequence. With lockSequence set, the sequence waits after executing it until
/// Unlock clears the lock; delay is the wait before it runs.
/// </summary>
public class KJSequenceCommand : KJCommand
{
    public float delay;
    public bool lockSequence;

    public void Unlock()
    {
        lockSequence = false;
    }
}
