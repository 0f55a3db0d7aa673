/*
 * Handles the map's menu buttons, where each press either fades to another scene through KJCore or
 * opens a popup. Play enters the current fight, first routing through the story scene when the
 * fight has a start script, and switches to training once the zone is cleared. Training shows an
 * explanation popup until it has been used once. Update opens settings on Escape unless a popup or
 * tutorial is active.
 */
using UnityEngine;

public class MenuScene : MonoBehaviour
{
	private static KJ.VoidDelegate dl;

	public void OnPressPlay()
	{
		if (Profile.Singleton.HasClearedZone)
		{
			OnPressFarm();
		}
		else
		{
			Profile.Singleton.SetFightToCurrent();
			if (Profile.Singleton.Fight.startScript != null)
			{
				// GoToCombat is handed over as the story's completion callback, so combat starts
				// only after the script finishes.
				Profile.Singleton.globalManager.GoToStoryScene(Profile.Singleton.Fight.startScript, delegate
				{
					GoToCombat();
				});
			}
			else
			{
				GoToCombat();
			}
		}
	}



	private void GoToCombat()
	{
		Resources.UnloadUnusedAssets();
		KJCanary.Singleton.StopBGMusic();
		KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Combat");
	}

	public void OnPressFarm()
	{
		if (!Profile.Singleton.hasLearntTraining)
		{
			// TRAIN goes through OnFirstTrain, which closes this popup before training starts.
			StandardPopup.Deploy("TRAINING", "Training can help if you're having difficulty with a battle, or just want more loot and power, by letting you fight weaker enemies."
				, "BACK", KJPopUp.Back, "TRAIN", OnFirstTrain, StandardPopup.ButtonColor.Red, StandardPopup.ButtonColor.Green);
		}
		else
		{
			this.OnTrain();
		}
	}

	private void OnFirstTrain()
	{
		KJPopUp.Close();
		OnTrain();
	}

	private void OnTrain ()
	{
		Profile.Singleton.hasLearntTraining = true;
		// Training is available only after the first zone. Entering it clears the losing streak,
		// which also hides the training badge MapScene shows when the streak exceeds 2.
		if (Profile.Singleton.zoneMaxId > 0)
		{
			Profile.Singleton.losingStreak = 0;
			Resources.UnloadUnusedAssets();
			KJCanary.Singleton.StopBGMusic();
			Profile.Singleton.SetFightToTraining();
			KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Combat");
		}
		else
		{
			StandardPopup.Deploy("Locked", "This section is currently locked."
				, "CLOSE", ClosePopUp, string.Empty, null, StandardPopup.ButtonColor.White, StandardPopup.ButtonColor.White);
		}
	}

	public void OnPressItem()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene("Inventory");
	}

	public void OnPressAbility()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene("AbilityTree");
	}

	public void OnPressParty()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene("Party");
	}

	public void OnPressShop()
	{
		// Opening the shop clears newShop and saves it, so the map's shop badge stays off on later
		// visits.
		if(this.NewShop)
		{
			Profile.Singleton.newShop = false;
			Profile.Singleton.Save();
		}
		KJSingleton<KJCore>.Singleton.FadeToScene("Shop");
	}

	private bool NewShop
	{
		get
		{
			return Profile.Singleton.zoneMaxId > 0 && Profile.Singleton.zoneId == Profile.Singleton.zoneMaxId && Profile.Singleton.newShop;
		}
	}

	public void OnPressWorld()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene("World");
	}
	
	public void OnSave()
	{

		SavePopUp.Deploy(SavePopUp.Mode.Save);
	}

	public void TestStory()
	{
		StoryPopup.Deploy("T_0", null);
	}

	public void BackToSplash()
	{
		KJSingleton<KJCore>.Singleton.FadeToScene("Splash");
	}

	public void ShowSettings()
	{
		SettingsPopup.Deploy();
	}

	public void ClosePopUp()
	{
		KJPopUp.Close();
	}

    public void OnLoad()
    {
		SavePopUp.Deploy(SavePopUp.Mode.Load);
    }

	private void Update()
	{
		// Without this check, Escape would open settings on top of an open popup or in the middle
		// of a tutorial.
		if (KJPopUp.Singleton.IsShowing  || KJSingleton<TutorialController>.Singleton.TutorialInProgress)
		{
			return;
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			KJInput.OnEscapeToOpen();
            ShowSettings();
		}
	}
}
