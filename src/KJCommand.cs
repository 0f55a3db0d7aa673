/// <summary>
/// Base command with a display name and empty, overridable Execute and Undo.
/// </summary>
public class KJCommand
{
    public string name = "Untitled Command";

    public virtual void Execute()
    {
    }

    public virtual void Undo()
    {
    }
}
