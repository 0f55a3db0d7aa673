/*
 * Draws the tutorial overlay: a pointer that follows a camera subject or target object each frame,
 * a tooltip plate placed above or below it, pop-in scale tweens and a black backdrop that fades in
 * steps. Awake registers the pointer with TutorialController and hides it. Show animates it in
 * and, 0.2 s later, hands the interaction lock to the step. Hide reverses the tweens, fades the
 * backdrop out and deactivates the pointer after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPointer : MonoBehaviour {
	
	[SerializeField] Text tutorialLabel;
	[SerializeField] KJCameraSubject camSubject;
	[SerializeField] GameObject target;
	[SerializeField] GameObject[] fadeObjectArray;
	
	[SerializeField] Text tutorialText;
	[SerializeField] Image tutorialPlate;
	[SerializeField] GameObject tutorialPlateObject;
	[SerializeField] GameObject pointerHolder;
	[SerializeField] Image blackerImage;
	
	/// <summary>
	/// Current backdrop alpha, the alpha being faded toward, and the amount changed per RunBlacker
	/// tick.
	/// </summary>
	private float alphaValue;
	private float fadeTarget;
	private float fadeGap = 0.050f;
	private Tutorial tutorial;
	
	void Awake() {
		blackerImage.color = new Color(0, 0, 0, 0);
		KJSingleton<TutorialController>.Singleton.SetTutorialPointer(this);
		gameObject.SetActive(false);
	}
	
	public void Show(GameObject target, Tutorial tutorial) {
		gameObject.SetActive(true);
		this.tutorial = tutorial;
		tutorialLabel.text = tutorial.toolTip;
		camSubject = tutorial.camSubject;
		this.target = target;
		
		for(int i = 0; i < fadeObjectArray.Length; i++) {
			GameObject go = fadeObjectArray[i];
			go.transform.localScale = Vector3.zero;
			KJTween.ScaleTo(go, 1, 0.25f);
		}
		
		if(tutorial.align == Tutorial.Align.Top) {
			SetTextTop();
		}
		else {
			SetTextBottom();
		}
		
		// An empty tooltip hides the whole text plate.
		tutorialPlateObject.SetActive(tutorial.toolTip != string.Empty);
		
		KJInput.LockForTutorialAnimate();
		
		FadeBlackerIn();
		// Calling Update directly places the pointer on its target in the same frame it appears.
		Update();
		
		KJTime.Add(KJTime.TimeSpaceType.UI, OnShowComplete, 0.200f);
		// Cancels any OnHideComplete still pending from an earlier Hide, so it cannot deactivate
		// the pointer that was just shown.
		KJTime.Remove(OnHideComplete);
	}
	
	public void Show(GameObject target) {
		gameObject.SetActive(true);
		this.target = target;
		
		for(int i = 0; i < fadeObjectArray.Length; i++) {
			GameObject go = fadeObjectArray[i];
			go.transform.localScale = Vector3.zero;
			KJTween.ScaleTo(go, 1, 0.25f);
		}
		
		KJInput.LockForTutorialAnimate();
		FadeBlackerIn();
		Update();
		
		KJTime.Add(KJTime.TimeSpaceType.UI, OnShowComplete, 0.200f);
		KJTime.Remove(OnHideComplete);
	}
	
	#region Text Orientation
	private void SetTextTop() {
		tutorialPlate.rectTransform.localScale = new Vector3(1, 1, 1);
		KJMath.SetY(tutorialText.transform, 8);
		KJMath.SetY(tutorialPlateObject.transform, 150);
	}
	
	private void SetTextBottom() {
		// A y scale of -1 mirrors the plate vertically for bottom alignment, and the text and
		// plate move below the pointer.
		tutorialPlate.rectTransform.localScale = new Vector3(1, -1, 1);
		KJMath.SetY(tutorialText.transform, -14);
		KJMath.SetY(tutorialPlateObject.transform, -150);
	}
	#endregion
	
	private void Update() {
		// A camera subject takes precedence, and its projection sets localPosition. A plain target
		// copies its world position instead.
		if(camSubject != null) {
			pointerHolder.transform.localPosition = camSubject.ProjectedVectorWithOffset(Vector3.zero);
		}
		else if(target != null) {
			pointerHolder.transform.position = target.transform.position;			
		}
	}
	
	public void Hide() {
		for(int i = 0; i < fadeObjectArray.Length; i++) {
			GameObject go = fadeObjectArray[i];
			KJTween.ScaleTo(go, 0, 0.2f, null, PELVODEX.EaseType.BackIn);
		}
		
		KJTime.Add(OnHideComplete, 0.5f);
		
		FadeBlackerOut();
	}
	
	#region Event
	private void OnHideComplete() {
		gameObject.SetActive(false);
		camSubject = null;
	}
	
	private void OnShowComplete() {
		tutorial.SetInteractLock();
	}
	#endregion
	
	private void FadeBlackerIn() {
		alphaValue = 0;
		fadeTarget = 0.8f;
		KJTime.Add(KJTime.TimeSpaceType.UI, RunBlacker, 0);
	}
	
	private void FadeBlackerOut() {
		// Fading out starts from whatever alpha is current and does not reset it.
		fadeTarget = 0;
		KJTime.Add(KJTime.TimeSpaceType.UI, RunBlacker, 0);
	}
	
	/// <summary>
	/// Moves the alpha 0.05 per tick toward fadeTarget and clamps it so it lands exactly on the
	/// target. For example, fading in from 0 to 0.8 takes about 16 ticks, after which the method
	/// removes itself from the timer.
	/// </summary>
	private void RunBlacker() {
		if(alphaValue < fadeTarget) {
			alphaValue = Mathf.Clamp(alphaValue + fadeGap, 0, fadeTarget);
		}
		else if(alphaValue > fadeTarget) {
			alphaValue = Mathf.Clamp(alphaValue - fadeGap, fadeTarget, 1);
		}
		
		blackerImage.color = new Color(0, 0, 0, alphaValue);
		
		if(alphaValue == fadeTarget) {
			KJTime.Remove(RunBlacker);
		}
		
	}
}
