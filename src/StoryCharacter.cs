using UnityEngine;

/// <summary>
/// A story speaker. tempAlign overrides align for a while.
/// </summary>
public class StoryCharacter
{
    public string icon;
    public string name;
    public string IDS;

    public StoryScript.Align tempAlign;
    public StoryScript.Align align = StoryScript.Align.Right;

	public StoryCharacter(string name = "", string icon = "", StoryScript.Align align = StoryScript.Align.Right, string ids = "")
    {
        this.name = name;
        this.icon = icon;
        this.align = align;
		this.IDS = ids;
    }
	
	/// <summary>
	/// While tempAlign is Auto the default align is returned, so setting Auto clears the override.
	/// </summary>
	public StoryScript.Align TempAlign
	{
		get
		{
			if (tempAlign == StoryScript.Align.Auto)
			{
				return align;
			}
			else
			{
				return tempAlign;
			}
		}
		set
		{
			tempAlign = value;
		}
	}
}
