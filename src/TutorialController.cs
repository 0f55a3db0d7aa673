/*
 * Runs one tutorial chain at a time. StartTutorial checks the chain's conditions, locks input and
 * resets the chain's progress. PrepareNextTutorial schedules ExecuteNextTutorial after the current
 * step's delay, and that call shows the pointer on the step's interactable and advances the index.
 * The step's OnInteract then calls PrepareNextTutorial again. When the steps run out, EndChain
 * records completion and either schedules the end story or unlocks input.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : KJSingleton<TutorialController> {
	public TutorialPointer tutorialPointer;
	
	private TutorialChain chain;
	private Tutorial tutorial;
	
	private string endScriptUID = string.Empty;
	
	/// <summary>
	/// chain is set from a successful start until EndChain clears it.
	/// </summary>
	public bool TutorialInProgress {
		get {
			return chain != null;
		}
	}
	
	protected override void OnInitialize() {
		base.OnInitialize();
	}
	
	#region Tutorial Pointer
	private void ShowPointer(KJInteractable interactable, Tutorial tutorial) {
		tutorialPointer.Show(interactable.gameObject, tutorial);
	}
	
	public void SetTutorialPointer(TutorialPointer newPointer) {
		tutorialPointer = newPointer;
	}
	
	public void HidePointer() {
		tutorialPointer.Hide();
	}
	#endregion
	
	public void StartTutorial(TutorialChain tutorialChain) {
		if(TutorialCondition.Check(tutorialChain.UID)) {
			KJInput.Lock();
			KJInput.LockForTutorialAnimate();

			chain = tutorialChain;
			chain.ResetProgress();
			PrepareNextTutorial();
		}
	}
	
	public void StartTutorial(string UID) {
		StartTutorial( KJSingleton<TutorialPool>.Singleton.tutorialChainDict[ UID ] );
	}
	
	public void PrepareNextTutorial() {
		KJInput.Lock();
		Tutorial nextTutorial = chain.CurrentTutorial;
		
		if(nextTutorial != null) {
			KJTime.Add(KJTime.TimeSpaceType.System, ExecuteNextTutorial, chain.CurrentTutorial.timeDelay, 0);
		}
		else {
			EndChain();
		}
	}
	
	public void ExecuteNextTutorial() {
		// If the step has no linked interactable, nothing is shown and progress does not advance.
		if(chain.CurrentTutorial.interactable != null) {
			tutorial = chain.CurrentTutorial;
			ShowPointer(tutorial.interactable, tutorial);
			chain.IncreaseProgress();
			
			KJTime.Remove( ExecuteNextTutorial );
		}
	}
	
	private void EndChain() {
		Profile.Singleton.tutorialManager.CompleteTutorial(chain.UID);
		// The UID is copied into a field because chain is cleared below, before DeployStory runs
		// on its timer.
		endScriptUID = chain.endScriptUID;
		
		if(endScriptUID != string.Empty) {
			KJTime.Add(KJTime.TimeSpaceType.System, DeployStory, chain.endScriptDelay, 1);
		}
		else {
			KJInput.Unlock();
		}
		
		chain = null;
		tutorial = null;
	}
	
	private void DeployStory() {
		StoryPopup.Deploy(endScriptUID);
	}
}
