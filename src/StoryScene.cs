/*
 * Plays the story script stored on the global manager 0.2 seconds after the scene starts. On
 * completion it calls the stored callback or, when none is set, fades back to the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryScene: MonoBehaviour
{
	[SerializeField]
	private Image bg;

	private void Start ()
	{
		KJTime.Add (DeployStory, 0.2f, 1);
	}

	private void DeployStory ()
	{
		KJ.VoidDelegate onDone = Profile.Singleton.globalManager.onStoryDone;
		if (onDone == null)
		{
			onDone = this.GoToMap;
		}
		StoryPopup.Deploy (Profile.Singleton.globalManager.storyScript, onDone);
	}

	private void GoToMap ()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene ("Map");
	}

}
