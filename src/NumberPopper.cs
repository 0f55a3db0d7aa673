using UnityEngine;
using UnityEngine.UI;
using Sonny;

/// <summary>
/// Pooled floating text of the combat overlay: pops in at the given point, rises and fades over
/// animateTime, then calls its onComplete and goes back to the pool.
/// </summary>
public class NumberPopper : MonoBehaviour
{
	[SerializeField] Text text;
	[SerializeField] Text detailText;

	public float animateTime = 1.0f;

	Color color = Color.white;
	Vector2 startPosition;
	float size = 1f;
	float time;
	KJ.VoidDelegate onComplete;

	const float RiseDistance = 40f;
	const float CriticalSize = 1.5f;

	public static Color ElementColor(Element element)
	{
		switch(element)
		{
			case Element.Fire:		return new Color(1f, 0.45f, 0.1f, 1f);
			case Element.Frost:		return new Color(0.45f, 0.85f, 1f, 1f);
			case Element.Lightning:	return new Color(1f, 0.95f, 0.3f, 1f);
			case Element.Nature:	return new Color(0.55f, 0.9f, 0.2f, 1f);
			case Element.Shadow:	return new Color(0.7f, 0.35f, 1f, 1f);
			default:				return Color.white;
		}
	}

	public void SetColor(Element element)
	{
		this.color = ElementColor(element);
	}

	public void SetHealColor()
	{
		this.color = new Color(0.3f, 1f, 0.35f, 1f);
	}

	public void Deploy(int number, Vector2 position, bool critical = false)
	{
		Show(number.ToString(), string.Empty, position, critical ? CriticalSize : 1f, null);
	}

	public void Deploy(string text, Vector2 position)
	{
		Show(text, string.Empty, position, 1f, null);
	}

	/// <summary>
	/// Status text with its details under it; onComplete runs when it has faded out.
	/// </summary>
	public void DeployBottomText(string text, string details, Vector2 position, KJ.VoidDelegate onComplete)
	{
		Show(text, details, position, 1f, onComplete);
	}

	void Show(string value, string details, Vector2 position, float size, KJ.VoidDelegate onComplete)
	{
		this.text.text = value;
		this.detailText.text = details;
		this.startPosition = position;
		this.size = size;
		this.onComplete = onComplete;
		this.time = 0;
		Run();
	}

	void Update()
	{
		time += Time.deltaTime;
		Run();
	}

	/// <summary>
	/// Scales in over the first tenth of the time and fades over the last third.
	/// </summary>
	void Run()
	{
		float p = Mathf.Clamp01(time / animateTime);
		transform.localPosition = startPosition + new Vector2(0, RiseDistance * p);
		transform.localScale = Vector3.one * size * Mathf.Min(1f, 0.5f + p * 5f);

		Color c = color;
		c.a = p < 0.67f ? 1f : (1f - p) / 0.33f;
		text.color = c;
		detailText.color = c;

		if(time >= animateTime)
		{
			gameObject.SetActive(false);
			KJ.VoidDelegate done = onComplete;
			onComplete = null;
			if(done != null)
				done();
		}
	}
}
