/*
 * Pops a comic text element in. It starts at zero scale and, after showDelay, tweens to full scale
 * with a back-out ease. It also plays the textVO sound if one is named.
 */
using UnityEngine;
using PELVODEX;

public class ComicTextPopper : MonoBehaviour 
{
	const float showSpeed = 0.25f;

	[SerializeField]
	float showDelay = 0.35f;

	[SerializeField]
	string textVO = string.Empty;

	void Start()
	{
		transform.localScale = Vector3.zero;

		KJTime.Add(Show, showDelay);
	}

	void Show()
	{
		KJTween.ScaleTo(gameObject, 1f, showSpeed, null, EaseType.BackOut);

		// An empty textVO means no sound is played.
		if(textVO.Length > 0)
		{
			KJCanary.PlaySoundEffect(textVO);
		}
	}
}
