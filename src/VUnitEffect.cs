using UnityEngine;

/// <summary>
/// Effects drawn over a unit: the looping effect of its current buff and a colour flash when it is
/// hit or healed.
/// </summary>
public class VUnitEffect : MonoBehaviour
{
	[SerializeField] tk2dSprite effectSprite;
	[SerializeField] tk2dSprite flashSprite;

	EffectPool.BuffEffectType effect = EffectPool.BuffEffectType.None;
	Color flashColor;
	float flashTime;

	const float FlashDuration = 0.3f;

	public void Reset()
	{
		flashTime = 0;
		flashSprite.color = Color.clear;
		SetEffect(EffectPool.BuffEffectType.None);
	}

	public void SetEffect(EffectPool.BuffEffectType effect)
	{
		this.effect = effect;
		effectSprite.gameObject.SetActive(effect != EffectPool.BuffEffectType.None);
		if(effect != EffectPool.BuffEffectType.None)
			KJRender.SetSprite(effectSprite, effect.ToString(), "Effect");
	}

	/// <summary>
	/// Shows the colour at full strength, fading to nothing over 0.3 s.
	/// </summary>
	public void FlashHit(Color color)
	{
		flashColor = color;
		flashTime = FlashDuration;
		flashSprite.color = color;
	}

	void Update()
	{
		if(flashTime <= 0)
			return;

		flashTime -= Time.deltaTime;
		Color c = flashColor;
		c.a *= Mathf.Max(0, flashTime) / FlashDuration;
		flashSprite.color = c;
	}
}
