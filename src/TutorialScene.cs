/*
 * At start, links the serialized interactable to the named tutorial step when both are set.
 */
using UnityEngine;

public class TutorialScene : MonoBehaviour {
	[SerializeField] KJInteractable interactable;
	[SerializeField] string tutorial_id;
	
	void Start() {
		if(interactable != null && tutorial_id != string.Empty) {
			KJSingleton<TutorialPool>.Singleton.SetInteractLink(tutorial_id, interactable);
		}
	}
}
