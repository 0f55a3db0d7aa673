using Sonny;

/// <summary>
/// Sequencer command that hands its status text to the view when the sequencer reaches it; the
/// view unlocks it once the text has been shown.
/// </summary>
public class StatusTextCommand : KJSequenceCommand
{
	public delegate void DisplayDelegate(string text, string details, Element element);

	string text;
	string details;
	Element element;
	DisplayDelegate onDisplay;

	public StatusTextCommand(string text, string details, Element element, DisplayDelegate onDisplay)
	{
		this.text = text;
		this.details = details;
		this.element = element;
		this.onDisplay = onDisplay;
	}

	public override void Execute()
	{
		onDisplay(text, details, element);
	}
}
