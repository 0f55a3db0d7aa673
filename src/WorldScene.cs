/*
 * Drives the zone selection screen. It gives each map button a zone id, saves "World" as the
 * resume scene, and, after a zone unlock, hides the back button and starts that zone's tutorial.
 * Picking an unlocked zone loads the Map, or plays the new zone's start comic first.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldScene : MonoBehaviour
{
	[SerializeField] KJMenuButton [] buttonList = null;
	[SerializeField]MapButton[] mapButtonList = null;
	[SerializeField] GameObject backButton = null;

	//////////////////////////////////////////////////////

	void Start ()
	{
		for (int i=0; i < mapButtonList.Length; i++)
		{
			// Zone ids are 1-based: button 0 maps to zone 1.
			mapButtonList[i].SetZoneId(i+1, OnPressZone);
		}

		Profile.Singleton.saveScene = "World";
		Profile.Singleton.Save();

		if(Profile.Singleton.unlockNewZone)
		{
			backButton.SetActive(false);
			KJSingleton<TutorialController>.Singleton.StartTutorial("EnterZone"+Profile.Singleton.zoneMaxId);
		}
	}

	void OnPressZone(int zoneId)
	{	
		// Zones above zoneMaxId are locked, and presses on them are ignored.
		if(Profile.Singleton.zoneMaxId >= zoneId)
		{
			Profile.Singleton.zoneId = zoneId;
			// The start comic plays once, for the newest zone after an unlock; clearing
			// unlockNewZone sends later presses to the Map.
			if(zoneId == Profile.Singleton.zoneMaxId && Profile.Singleton.unlockNewZone && Profile.Singleton.Zone.start_comic_id != "NULL")
			{
				Profile.Singleton.globalManager.comicPanel = Profile.Singleton.Zone.start_comic_id;
				Profile.Singleton.unlockNewZone = false;
				KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Comic");
			}
			else
			{
				KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Map");
			}
		}
	}

	public void OnPressBack()
	{
		KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Map");
	}

	void Update()
	{
		// Escape is ignored while a tutorial runs, so the tutorial cannot be left this way.
		if(KJSingleton<TutorialController>.Singleton.TutorialInProgress)
			return;

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnPressBack();
		}
	}

}
