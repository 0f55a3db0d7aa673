/*
 * Shows three save slots, each with a preview profile loaded from the cloud under the keys SN1_,
 * SN2_ and SN3_. Start calls Refresh, which loads all previews and then hands each plate its
 * profile, its slot's load callback and Reset. Loading a slot replaces the profile singleton and
 * opens the next fight or the saved scene.
 */
using UnityEngine;

using UnityEngine.UI;

public class LoadSceneController : MonoBehaviour {

	#region CONSTRUCTORS

	#endregion CONSTRUCTORS

	#region METHODS

	void Start() {
		Refresh();
	}

	void Refresh() {
		LoadAll();

		SetPlate(plate1, 0);
		SetPlate(plate2, 1);
		SetPlate(plate3, 2);
	}

	void SetPlate(SaveLoadPlate plate, int index) {
		// The index picks which bound Load method the plate calls; an index outside 0 to 2 leaves
		// d null.
		PELVODEX.VoidDelegate d = null;
		switch (index) {
			case 0: d = Load1; break;
			case 1: d = Load2; break;
			case 2: d = Load3; break;
		}
		plate.Deploy(profiles[index], d, Reset);
	}

	void LoadAll() {
		for (int i = 0; i < profiles.Length; i++) {
			profiles[i] = new Profile();
			profiles[i].Initialize();
			// Example: index 0 gets "SN1_", the same prefix Load builds for that slot.
			profiles[i].UDID = "SN" + (i + 1) + "_";
			DataController.LoadPreviewFromCloud(profiles[i]);
		}
	}

	void Load1() { Load(0); }
	void Load2() { Load(1); }
	void Load3() { Load(2); }

	void Load(int index) {
		// The current profile singleton is cleared, and the ability tree pool is reset, before the
		// slot's full profile is loaded.
		Profile.Singleton = null;
        KJSingleton<AbilityTreePool>.Singleton.Reset();
		Profile.Singleton.UDID = "SN" + (index + 1) + "_";
		DataController.LoadProfileFromCloud(Profile.Singleton);
		Profile.Singleton.SetSonnyIcon();

		// Load FPS.
		Application.targetFrameRate = Profile.Singleton.fps;
        Debug.Log(KJSingleton<AbilityTreePool>.Singleton.treeID);

		// Zero for both max ids sends the profile to its next fight; any progress opens the scene
		// stored in saveScene.
		if (Profile.Singleton.fightMaxId == 0 && Profile.Singleton.zoneMaxId == 0) {
			Profile.Singleton.LoadToNextFight ();
		} else {
			KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene (Profile.Singleton.saveScene);
		}
	}

	void Reset() {
		KJCore.Singleton.FadeToScene("Load");
	}

	#endregion METHODS

	#region FIELDS

	#pragma warning disable
	[SerializeField] SaveLoadPlate plate1;
	[SerializeField] SaveLoadPlate plate2;
	[SerializeField] SaveLoadPlate plate3;

	[SerializeField] Text header;

	string profileKey1 = "SN1_";
	string profileKey2 = "SN2_";
	string profileKey3 = "SN3_";

	Profile[] profiles = new Profile[3];
	#pragma warning restore

	#endregion FIELDS

}
