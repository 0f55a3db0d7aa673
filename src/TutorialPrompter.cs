/*
 * On start, shows the story popup if the chain's conditions pass, then asks TutorialController to
 * start the chain.
 */
using UnityEngine;

public class TutorialPrompter : MonoBehaviour {
	[SerializeField] string tutorialChainId;
	[SerializeField] string storyUID;
	
	void Start() {
		RunTutorial();
	}
	
	void RunTutorial() {
		if(TutorialCondition.Check(tutorialChainId)) {
			StoryPopup.Deploy(storyUID);
		}
		
		KJSingleton<TutorialController>.Singleton.StartTutorial(tutorialChainId);
	}
}
