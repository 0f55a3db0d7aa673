/*
 * Portrait slot on one side of the dialogue view. Set changes the StoryCharacter shown. If the
 * slot is on screen, or autoSwitch is false, the sprite is replaced where it stands; otherwise it
 * is loaded and slid in. Enter and Exit tween x between inPos and outPos, mirrored by dir. Lighten
 * and Darken fade the gradient between the speaking and idle shades, and Die flashes red and
 * shakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VStoryCharacter : KJObject {

	public StoryCharacter character;
	public Image image;

	[SerializeField] StoryScript.Align align;
	[SerializeField] KJUIGradient gradient;
	[SerializeField] private Material lightMaterial;
	[SerializeField] private Material darkMaterial;

	float outPos = 900;
	float inPos = 330;
	float dir = 1;

	bool isMain = false;
	bool isDead = false;
	bool hasEntered = false;

	KJTweenManager ColorTM;
	KJTweenManager MoveTM;

	float actualColorFactor = 0;
	float colorTweenFactor;
	float colorTweenStart;
	StoryCharacter switchCharacter;

	const float colorTweenTime = 0.15f;
	const float moveTweenTime = 0.35f;

	protected override void Awake()
	{
		ColorTM = new KJTweenManager();
		MoveTM = new KJTweenManager();

		// Left slots use negative x: with dir -1 the on-screen x is -330 and the off-screen x is
		// -900.
		dir = align == StoryScript.Align.Left ? -1 : 1;
		base.Awake();
	}

	public void Set(StoryCharacter newChar, bool autoSwitch = true)
	{		
		if (character != newChar)
		{
            // Stored first because ExecuteSwitch reads it, possibly later as the completion
            // callback of Exit.
            this.switchCharacter = newChar;
            if (hasEntered)
            {
                ExecuteSwitch(false);
            }
            else if (autoSwitch)
            {
                Switch();
            }
            else
            {
                ExecuteSwitch(false);
            }
        }
    }

	/// <summary>
	/// Puts the slot at its off-screen x at once, without a tween, and clears the character, the
	/// highlight and the image.
	/// </summary>
	public void Reset()
	{
		isMain = false;
		actualColorFactor = 0;
		image.enabled = false;
		this.character = null;
		hasEntered = false;
		x = outPos * dir;
		Project();
	}

	public void Switch(){
        if (hasEntered)
        {
            Exit(ExecuteSwitch);
        }
        else
        {
            ExecuteSwitch();
        }
    }

    private void ExecuteSwitch()
    {
        ExecuteSwitch(true);
    }

    private void ExecuteSwitch(bool enter)
    {
        this.character = switchCharacter;

        if (character != null)
        {
            image.enabled = true;

            // Icon names that contain HD load from the Unit HD resource folder; all others load
            // from Unit.
            if (character.icon.Contains("HD"))
            {
                image.sprite = Resources.Load<Sprite>("Unit HD/" + character.icon);
            }
            else
            {
                image.sprite = Resources.Load<Sprite>("Unit/" + character.icon);
            }

            image.material = darkMaterial;
            image.SetNativeSize();

            // A dead main speaker being replaced is lit again; isDead is cleared first because
            // Lighten skips its tween while isDead is set.
            if (isMain && isDead)
            {
                isDead = false;
                Lighten();
            }

            isDead = false;

            if (enter)
                Enter();
        }
        else
        {
            image.enabled = false;
        }
    }

	public void Enter(float forceTime = 0)
	{
		hasEntered = true;
		// A forceTime of 0 means the default of 0.35 s.
		if (forceTime == 0)
			forceTime = moveTweenTime;

		MoveTM.Run(KJTween.MoveXTo(this, inPos * dir, forceTime, null, PELVODEX.EaseType.Out));
	}

	public void Exit(PELVODEX.VoidDelegate onComplete = null, float forceTime = 0)
	{
		hasEntered = false;

		if (forceTime == 0)
			forceTime = moveTweenTime;

		MoveTM.Run(KJTween.MoveXTo(this, outPos * dir, forceTime, onComplete, PELVODEX.EaseType.In));
	}

	public void Die()
	{
		isDead = true;
		image.material = lightMaterial;
		this.Color = new Color(1, 0, 0, 1);
		MoveTM.Run(
			KJTween.Shake(this, 80, 50, 0.9f, PELVODEX.Axis.X)
			);

		ColorTM.Run(
			KJTween.ColorTo(this, new Color(1, 0, 0, 0), 1)
			);
	}

	public void Darken()
	{
		isMain = false;
		// Tweens from the current factor down to 0; starting from 1, the start is 1 and the change
		// is -1.
		colorTweenFactor = 0 - actualColorFactor;
		colorTweenStart = actualColorFactor;
		ColorTM.Run(KJTween.ValueTo(OnColorTween, colorTweenTime));
	}

	public void Lighten()
	{
		// While dead, only isMain is set, so the red fade started by Die keeps control of the
		// colour.
		if (!isDead)
		{
			colorTweenFactor = 1 - actualColorFactor;
			colorTweenStart = actualColorFactor;
			ColorTM.Run(KJTween.ValueTo(OnColorTween, colorTweenTime));
		}
		isMain = true;
	}

	void OnColorTween(float progress)
	{
		// Factor 0 gives a top of 0.8 and a bottom of 0 (darkened); factor 1 gives white at both
		// ends.
		actualColorFactor = colorTweenStart + progress * colorTweenFactor;
		float top = 0.8f + 0.2f * actualColorFactor;
		float bottom = 1 * actualColorFactor;

		gradient.topColor = new Color(top, top, top, 1);
		gradient.bottomColor = new Color(bottom, bottom, bottom, 1);

		image.SetVerticesDirty();
	}

	protected override void SetColor ()
	{
		gradient.topColor = _Color;
		gradient.bottomColor = _Color;
		image.SetVerticesDirty();
	}
}
