/// <summary>
/// Types a string out, one character (or count characters) per Step.
/// </summary>
public class KJStringSequence
{
    string text = string.Empty;
    int length;

    public void Set(string text)
    {
        this.text = text;
        length = 0;
    }

    public void Step(int count = 1)
    {
        length = System.Math.Min(length + count, text.Length);
    }

    public bool isDone
    {
        get { return length >= text.Length; }
    }

    public string CurrentText
    {
        get { return text.Substring(0, length); }
    }
}
