/*
 * Persists a Profile into PlayerPrefs and loads it back, one save slot at a time, along with
 * achievements and screen options that all slots share. Every key is the current profileKey prefix
 * followed by one of the suffix strings below. Each public profile method therefore stores the
 * profile and switches profileKey to its UDID before any SetX or LoadX call. SaveAchievement and
 * LoadAchievement briefly swap the prefix to settingsKey and then restore it, so they can run in
 * the middle of a slot save. Save also builds one "$"-separated string of the whole profile for
 * SaveToSteam.
 */
using UnityEngine;
using System;
using System.IO;



public class DataController
{
	/// <summary>
	/// Last profile handed to a public entry point. EncodeProfileToSteam reads this field, so it
	/// holds the right data only after Save has assigned it.
	/// </summary>
	static Profile profile;
	/// <summary>
	/// Field separator in the encoded strings built below.
	/// </summary>
	const string Token = "$";

	/// <summary>
	/// Slot 1's prefix until a profile method replaces it with the UDID. Achievements and screen
	/// settings are one set for the whole game: they are always written and read under this
	/// first prefix, which Splash reads before any slot is chosen.
	/// </summary>
	static string profileKey = "SN1_";
	/// <summary>
	/// Static initializers run in textual order, so this captures profileKey's starting value
	/// before any method reassigns profileKey, and keeps that prefix for the rest of the run.
	/// </summary>
	static readonly string settingsKey = profileKey;
	
	/// <summary>
	/// Key suffixes. The stored key is the prefix followed by the suffix; for example, with
	/// profileKey "P2_" the gold total is stored under "P2_tGold".
	/// </summary>
	static string tLevel		= "tLevel";
	static string tZoneId		= "tZoneId";
	static string tFightId		= "tFightId";
	static string tZoneMax		= "tZoneMax";
	static string tFightMax		= "tFightMax";
	
	static string tStar			= "tStar";
	static string tGold			= "tGold";
	static string tAbilityPoints= "tAbilityPoints";
	static string tUnitManager	= "tUnitManager";
	static string tAbilityTree	= "tAbilityTree";
	static string tAbilityGrid	= "tAbilityGrid";
	static string tSkillTree	= "tSkillTree";
	static string tInventory	= "tInventory";
	static string tTutorial		= "tTutorial";
	static string tStory		= "tStory";
	static string tHasData		= "tHasData";	
	static string tHasUpgrade	= "tHasUpgrade";
	static string tHasTraining	= "tHasTraining";
	static string tFPS			= "tFPS";
	static string tLosingStreak	= "tLosingStreak";
	static string tSaveScene	= "tSaveScene";
	static string tUnlockNewZone= "tUnlockNewZone";
	static string tNewShop		= "tNewShop";
		
	static string tRateMeCount	= "tRateMeCount";
	static string tRateMeGap	= "tRateMeGap";
	static string tAchievementManager = "tAchievementManager";
	
	static string tWidth = "tWidth";
	static string tHeight = "tHeight";
	static string tFullScreen = "tFullScreen";
	static string tShaking = "tShaking";
	
	/// <summary>
	/// This class never writes or reads these two public suffixes. Only the matching profile values
	/// go into the encoded profile string.
	/// </summary>
	public static string tCannotBeCompletePhysiotherapy = "tCannotBeCompletePhysiotherapy";
	public static string tCannotBeCompleteAdamant = "tCannotBeCompleteAdamant";
	
	public static void Save(Profile _profile)
	{
		// Both assignments must come before the first SetInt. Otherwise the values land under
		// whatever prefix the previous call left behind.
		profile = _profile;
		profileKey = profile.UDID;

		// Marks the slot as used. Load and LoadPreview stop early when this reads 0.
		SetInt(tHasData, 1);

		SetInt(tLosingStreak, profile.losingStreak);
		SetInt(tFPS, profile.fps);
		
		SetInt(tStar, profile.trainingCount);
		SetInt(tLevel, profile.unitManager.Player.level);
		SetInt(tZoneId, profile.zoneId);
		SetInt(tFightId, profile.fightId);
		SetInt(tZoneMax, profile.zoneMaxId);
		SetInt(tFightMax, profile.fightMaxId);
		SetInt(tGold, profile.Gold);
		SetInt(tAbilityPoints, profile.abilityPoints);
		SetInt(tRateMeCount, profile.ratemeCount);
		SetInt(tRateMeGap, profile.ratemeGap);
		SetString(tSaveScene, profile.saveScene);
		
		SetString(tNewShop, profile.newShop.ToString());
		SetString(tUnlockNewZone, profile.unlockNewZone.ToString());
		SetString(tHasUpgrade, profile.hasLearntUpgrade.ToString());
		SetString(tHasTraining, profile.hasLearntTraining.ToString());
		
		SetString(tUnitManager, profile.unitManager.Encode());
		SetString(tAbilityTree, profile.abilityManager.EncodeTree());
		SetString(tAbilityGrid, profile.abilityManager.EncodeGrid());
		SetString(tTutorial, profile.tutorialManager.Encode());
		SetString(tStory, profile.storyManager.Encode());
		SetString(tSkillTree, profile.EncodeSkillTree());
		
		SetString(tInventory, ItemCollection.Encode(profile.itemManager.Inventory));
	
		// Writes the shared settings under settingsKey and restores the slot prefix, so the
		// PlayerPrefs.Save flush below includes them.
		SaveAchievement();
		PlayerPrefs.Save();
		
		SaveToSteam(profileKey, EncodeProfileToSteam());
		
		SaveSettings();
	}
	
	public static void SaveSettings()
	{
		SaveAchievement();
	}
	
	static string EncodeAchievementsToSteam()
	{
		string encode = KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.Encode() + 
		Token + KJSingleton<AchievementManager>.Singleton.screenWidth;
		encode += Token + KJSingleton<AchievementManager>.Singleton.screenHeight;
		encode += Token + KJSingleton<AchievementManager>.Singleton.fullScreen.ToString();
		encode += Token + KJSingleton<AchievementManager>.Singleton.enableShaking.ToString() + Token;
		return encode;
	}

	static string EncodeProfileToSteam()
	{
		// Fields follow a fixed order after a leading version number 1. Each field is preceded by
		// Token, and the string ends with one; with losingStreak 3 and fps 60 it begins "1$3$60$".
		// Anything that splits this string must use the same order.
		string encode = 1			// version
		+ Token + profile.losingStreak 			// losingSteak
		+ Token + profile.fps						// fps
		+ Token + profile.trainingCount			// star 
		+ Token + profile.unitManager.Player.level		// level
		+ Token + profile.zoneId					// zone
		+ Token + profile.fightId					// fight
		+ Token + profile.zoneMaxId				// maxzone
		+ Token + profile.fightMaxId				// maxfight
		+ Token + profile.Gold					// gold
		+ Token + profile.abilityPoints			// ap
		+ Token + profile.ratemeCount				// rateme
		+ Token + profile.ratemeGap
		+ Token + profile.saveScene
		+ Token + profile.newShop.ToString()		// new shop
		+ Token + profile.unlockNewZone.ToString() // unlock zone
		+ Token + profile.hasLearntUpgrade.ToString() // learnt upgrade
		+ Token + profile.hasLearntTraining.ToString() // learnt training
		+ Token + profile.unitManager.Encode()			// heroes
		+ Token + profile.abilityManager.EncodeTree()		// ability tree
		+ Token + profile.abilityManager.EncodeGrid()		// ability grid
		+ Token + profile.tutorialManager.Encode()		// tutorial
		+ Token + profile.storyManager.Encode()			// story
		+ Token + profile.EncodeSkillTree()				// skill tree
		+ Token + ItemCollection.Encode(profile.itemManager.Inventory) // item inventory
		+ Token + profile.CannotBeCompletePhysiotherapy
		+ Token + profile.CannotBeCompleteAdamant + Token;
		
		Debug.Log("ENcode " + encode);
		return encode;
	}
	
	public static void SaveToSteam(string fileName, string fileData)
	{
	}
	
	public static void LoadAchievementsFromCloud()
	{
		LoadAchievement();
	}
		
	/// <summary>
	/// Delegates to Load, which assigns profile and profileKey again, so the result matches a
	/// direct Load call on the same local PlayerPrefs.
	/// </summary>
	public static void LoadProfileFromCloud(Profile _profile)
	{
		profile = _profile;
		profileKey = profile.UDID;
		
		DataController.Load(_profile);
	}
	
	static void ClearNullInventory(ItemCollection inventory)
	{
		// Copies the kept items into a new collection and then refills the original list, so every
		// holder of the same ItemCollection sees the filtered result. Order is kept: [A, NullItem,
		// B] becomes [A, B].
		ItemCollection tmp = new ItemCollection();
		
		for(int i=0; i<inventory.itemList.Count; i++)
		{
			// An item is dropped when its UDID is empty or it is the shared Item.NullItem
			// instance.
			if(inventory.itemList[i].UDID.Length > 0 && inventory.itemList[i] != Item.NullItem)
			{
				tmp.Add(inventory.itemList[i]);
			}
		}
		
		inventory.itemList.Clear();
		inventory.itemList.AddRange(tmp.itemList);
	}
	
	/// <summary>
	/// Delegates to LoadPreview, in the same way LoadProfileFromCloud delegates to Load.
	/// </summary>
	public static void LoadPreviewFromCloud(Profile _profile)
	{
		profile = _profile;
		profileKey = profile.UDID;
		
		DataController.LoadPreview(_profile);
	}
	
	public static void SaveAchievement()
	{
		// Remembers the slot prefix so it can be restored at the end. Without the restore, the
		// slot writes that follow in Save would go under the shared prefix.
		string slotKey = profileKey;
		profileKey = settingsKey;
		SetString(tAchievementManager, KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.Encode());
		
		SetInt(tWidth, KJSingleton<AchievementManager>.Singleton.screenWidth);
		SetInt(tHeight, KJSingleton<AchievementManager>.Singleton.screenHeight);
		SetString(tFullScreen, KJSingleton<AchievementManager>.Singleton.fullScreen.ToString());
		SetString(tShaking, KJSingleton<AchievementManager>.Singleton.enableShaking.ToString());
		profileKey = slotKey;
	}
	
	public static void LoadAchievement()
	{
		string slotKey = profileKey;
		profileKey = settingsKey;
		KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.Decode(LoadString(tAchievementManager));
		KJSingleton<AchievementManager>.Singleton.screenWidth = LoadInt(tWidth);
		KJSingleton<AchievementManager>.Singleton.screenHeight = LoadInt(tHeight);
		// Missing fullScreen and shaking keys default to true, while missing width and height come
		// back as 0. bool.Parse throws if the stored text is not a boolean.
		KJSingleton<AchievementManager>.Singleton.fullScreen = bool.Parse(LoadString(tFullScreen,"true"));
		KJSingleton<AchievementManager>.Singleton.enableShaking = bool.Parse(LoadString(tShaking, "true"));
		profileKey = slotKey;
	}
		
	public static void LoadPreview(Profile _profile)
	{
		profile = _profile;
		profileKey = profile.UDID;
		
		// Fills only the star count, level, zone and fight positions, gold and ability points.
		// Managers, flags and inventory are left untouched.
		profile.hasData = LoadInt(tHasData);
		
		// first time load
		if(profile.hasData == 0)
			return;
	
		profile.trainingCount = LoadInt(tStar);
		profile.level = LoadInt(tLevel);
		profile.zoneId = LoadInt(tZoneId);
		profile.fightId = LoadInt(tFightId);
		profile.zoneMaxId = LoadInt(tZoneMax);
		profile.fightMaxId = LoadInt(tFightMax);
	
		profile.Gold = LoadInt(tGold);
		profile.abilityPoints = LoadInt(tAbilityPoints);

	}
	
	public static void Load(Profile _profile)
	{
		profile = _profile;
		profileKey = profile.UDID;
		
		profile.hasData = LoadInt(tHasData);
		
		// first time load
		if(profile.hasData == 0)
			return;
		
		profile.losingStreak = LoadInt(tLosingStreak);
		// fps, trainingCount and saveScene fall back to the value already on the Profile when
		// their key is missing. The other integers fall back to 0.
		profile.fps = LoadInt(tFPS, profile.fps);
		
		profile.trainingCount = LoadInt(tStar, profile.trainingCount);
		profile.level = LoadInt(tLevel);
		profile.zoneId = LoadInt(tZoneId);
		profile.fightId = LoadInt(tFightId);
		profile.zoneMaxId = LoadInt(tZoneMax);
		profile.fightMaxId = LoadInt(tFightMax);
		profile.saveScene = LoadString(tSaveScene, profile.saveScene);
		profile.ratemeCount = LoadInt(tRateMeCount);
		profile.ratemeGap = LoadInt(tRateMeGap);
		
		// Missing flags default to true for newShop and false for the other three. Save writes
		// these strings with bool.ToString, which bool.Parse accepts.
		profile.newShop = bool.Parse(LoadString(tNewShop, "true"));
		profile.unlockNewZone = bool.Parse(LoadString(tUnlockNewZone, "false"));
		profile.hasLearntUpgrade = bool.Parse(LoadString(tHasUpgrade, "false"));
		profile.hasLearntTraining = bool.Parse(LoadString(tHasTraining, "false"));

		profile.Gold = LoadInt(tGold);
		profile.abilityPoints = LoadInt(tAbilityPoints);
		
		profile.unitManager.Decode(LoadString(tUnitManager));
		profile.abilityManager.DecodeTree(LoadString(tAbilityTree));
		profile.abilityManager.DecodeGrid(LoadString(tAbilityGrid));
		profile.tutorialManager.Decode(LoadString(tTutorial));
		profile.storyManager.Decode(LoadString(tStory));
		profile.DecodeSkillTree(LoadString(tSkillTree));
		profile.itemManager.Inventory = ItemCollection.Decode(LoadString(tInventory));
		// Filters the decoded inventory in place, dropping empty entries.
		ClearNullInventory(profile.itemManager.Inventory);
	}
	
	public static void Reset(Profile _profile)
	{
		profile = _profile;
		profileKey = profile.UDID;
		
		// Deleting tHasData makes a later Load or LoadPreview read 0 and return at once. Keys not
		// deleted here, such as tNewShop, are therefore not read again for this slot until Save
		// rewrites them.
		ResetKey(tHasData);
		ResetKey(tLosingStreak);
		ResetKey(tRateMeCount);
		ResetKey(tRateMeGap);
		ResetKey(tFPS);
		ResetKey(tStar);
		ResetKey(tLevel);
		ResetKey(tSaveScene);
		ResetKey(tZoneId);
		ResetKey(tFightId);
		ResetKey(tZoneMax);
		ResetKey(tFightMax);
		ResetKey(tGold);
		ResetKey(tAbilityPoints);
		ResetKey(tUnitManager);
		ResetKey(tAbilityTree);
		ResetKey(tAbilityGrid);
		ResetKey(tTutorial);
		ResetKey(tStory);
		ResetKey(tSkillTree);
		ResetKey(tInventory);
	}
	
	static void SetInt(string key, int value)
	{
		// Prefix and suffix are joined with no separator. All six helpers build keys the same way,
		// so a read finds a value only if it was written under the same profileKey.
		PlayerPrefs.SetInt(profileKey + key, value);
	}
	
	static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(profileKey + key, value);
	}
	
	static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(profileKey + key, value);
	}
	
	static int LoadInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(profileKey + key, defaultValue);
	}
	
	static string LoadString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(profileKey + key, defaultValue);
	}
	
	static float LoadFloat(string key, float defaultValue = 0)
	{
		return PlayerPrefs.GetFloat(profileKey + key, defaultValue);
	}
	
	static void ResetKey(string key)
	{
		PlayerPrefs.DeleteKey(profileKey + key);
	}
	
	public static void DeleteSteamAppID()
	{
		// Editor runs skip the whole check.
		if(Application.isEditor)
			return;
		
		if(File.Exists("steam_appid.txt"))
		{
			try
			{
				File.Delete("steam_appid.txt");
			}
			catch(System.Exception e)
			{
				Debug.Log(e.Message);
			}
			
			// Checked again because a failed delete is only logged above. If the file is still
			// there, the game logs an error and quits.
			if(File.Exists("steam_appid.txt"))
			{
				Debug.LogError("Cannot delete steam_appid.txt. Quitting...");
				Application.Quit();
			}
		}
	}
}
