/*
 * Defines a tutorial step, which holds a tooltip, a delay, an alignment and a link to the
 * interactable it points at. Also defines a chain that keeps its steps in order, tracks progress
 * with an index cursor and can name a story script to deploy once the chain ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial {
	public string name = "Tutorial Name";
	public string toolTip = "Tutorial Tooltip!";
	public float timeDelay = 0.35f;
	public KJInteractable interactable;
	public KJCameraSubject camSubject;
	public Align align;
	public InteractMode interactMode;
	
	public Tutorial(string name, string toolTip, float timeDelay = 0, Align align = Align.Top) {
		this.name = name;
		this.toolTip = toolTip;
		this.align = align;
		
		// A timeDelay of 0 keeps the 0.35 default, so this constructor cannot give a step a zero
		// delay.
		if(timeDelay != 0) {
			this.timeDelay = timeDelay;
		}
	}
	
	#region Event
	public void OnInteract() {
		NextTutorial();
	}
	#endregion
	
	/// <summary>
	/// The interactable must already be linked through SetLink. The step unlocks tutorial-animation
	/// input and then hands the lock to its interactable.
	/// </summary>
	public void SetInteractLock() {
		KJInput.UnLockForTutorialAnimate();
		interactable.SetTutorialLock(this);
	}
	
	private void NextTutorial() {
		KJSingleton<TutorialController>.Singleton.PrepareNextTutorial();
	}
	
	public void SetLink(KJInteractable interactable, KJCameraSubject camSubject = null, InteractMode interactMode = InteractMode.Press) {
		this.interactable = interactable;
		this.camSubject = camSubject;
		this.interactMode = interactMode;
	}
	
	public enum Align {
		Top,
		Bottom
	}
	
	public enum InteractMode {
		Press,
		Hold
	}
}

public class TutorialChain {
	public string UID;
	private int index = 0;
	
	public string endScriptUID = string.Empty;
	public float endScriptDelay = 1.35f;
	
	public List<Tutorial> tutorialList = new List<Tutorial>();
	
	public TutorialChain(string UID) {
		this.UID = UID;
	}
	
	public void AddTutorial(Tutorial tutorial) {
		tutorialList.Add(tutorial);
	}
	
	public void AddEndScript(string endScriptUID, float delay = 0) {
		this.endScriptUID = endScriptUID;
		
		// As in Tutorial, a delay of 0 keeps the 1.35 default.
		if(delay != 0) {
			endScriptDelay = delay;
		}
	}
	
	public void ResetProgress() {
		index = 0;
	}
	
	public void IncreaseProgress() {
		index++;
	}
	
	/// <summary>
	/// Returns null once index passes the last step. PrepareNextTutorial treats that null as the
	/// signal to end the chain.
	/// </summary>
	public Tutorial CurrentTutorial {
		get {
			if(index >= tutorialList.Count) {
				return null;
			}
			
			return tutorialList[index];
		}
	}
}
