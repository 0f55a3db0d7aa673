using UnityEngine;

/// <summary>
/// A unit's bars in the combat UI: life, focus and, for units that can evolve, evolution points.
/// It stays under its unit, and shows and hides by scaling.
/// </summary>
public class VCombatBar : MonoBehaviour
{
	[SerializeField] KJBar hpBar;
	[SerializeField] KJBar fcBar;
	[SerializeField] KJBar epBar;

	[System.NonSerialized] public VUnit vUnit;

	const float OffsetY = -40f;
	const float ShowTime = 0.2f;

	public void SetHP(float percent, bool instant = false)
	{
		hpBar.SetValue(percent, instant);
	}

	public void SetFC(float focus, bool instant = false)
	{
		fcBar.SetValue(focus, instant);
	}

	public void SetEP(float percent, bool instant = false)
	{
		epBar.SetValue(percent, instant);
	}

	public void ShowEvoBar()
	{
		epBar.gameObject.SetActive(true);
	}

	public void HideEvoBar()
	{
		epBar.gameObject.SetActive(false);
	}

	/// <summary>
	/// Enemies' life shows in red.
	/// </summary>
	public void SetBarRed()
	{
		hpBar.barColor = KJBar.BColor.Red;
		hpBar.CalibrateColor();
	}

	public void Show()
	{
		KJTween.ScaleTo(gameObject, 1f, ShowTime, null, PELVODEX.EaseType.BackOut);
	}

	public void Hide(bool instant = false)
	{
		if(instant)
		{
			transform.localScale = Vector3.zero;
		}
		else
		{
			KJTween.ScaleTo(gameObject, 0f, ShowTime);
		}
	}

	void Update()
	{
		if(vUnit != null)
		{
			transform.localPosition = new Vector3(vUnit.x, vUnit.y + OffsetY, 0);
		}
	}
}
