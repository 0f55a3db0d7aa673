/*
 * Builds the post-fight results screen from Profile.Singleton.Fight and Profile.Global.wonFight.
 * On a win, Start pays gold, fills one plate per active unit, grants XP, rolls loot and advances
 * progress; on a loss it shows a tip and may send a boss-loss analytics event. OnPress then moves
 * through the states Start left behind: the item panel first if loot was rolled, then an end
 * story, a new zone or the map. tempMaxZone holds the zone maximum from before progress was raised
 * and serves as the zone list index for the story.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryScene : MonoBehaviour
{
	[SerializeField] Text headerText = null;
	[SerializeField] Text goldText = null;
	[SerializeField] GameObject partyPlatePrefab = null;
	[SerializeField] GameObject partyHolder = null;
	[SerializeField] GameObject victoryPanel = null;
	[SerializeField] VictoryItemPanel itemPanel = null;
	[SerializeField] GameObject tipHolder = null;
	[SerializeField] Text tip = null;

	List<PartyPlate> partyPlateList;
	/// <summary>
	/// Negative so that each later plate sits lower on the Y axis.
	/// </summary>
	float plateGap = -110;
	bool gainedItem;

	const float DEFEATED_GOLD_FACTOR = 0f;

	Item item;
	Fight fight;

	int tempMaxZone;

	//////////////////////////////////////////////////////

	void Start ()
	{
		KJCanary.Singleton.PlayMapMusic();
		KJCanary.Singleton.PlayBGMusic(Profile.Singleton.zoneId+1);

		// Captured before IncreaseProgress, so CheckForUnlockTree and OnPress can compare with or
		// use the zone maximum as it was before this fight.
		tempMaxZone = Profile.Singleton.zoneMaxId;

		victoryPanel.gameObject.SetActive(true);
		itemPanel.gameObject.SetActive(false);

		tipHolder.SetActive(false);

		//preset
		fight = Profile.Singleton.Fight;
		float xpGain = Profile.Singleton.Fight.TotalXP;
		int level = Profile.Singleton.Fight.Level;
		int goldReward = Formula.GoldValue(level);
		// Random.Range with ints excludes the upper bound, so with goldReward 60 the bonus is 10
		// to 19 and goldGained is 70 to 79.
		int goldGained = goldReward + UnityEngine.Random.Range(10,10+goldReward/6);
		// Boss doubling happens before the non-training 1.25 factor, so 70 becomes 140 and then
		// 175.
		if (fight.hasBigBoss || fight.hasMiniBoss) goldGained *= 2;
		if (!Profile.Singleton.globalManager.isTraining) {
			goldGained = Mathf.RoundToInt(goldGained * 1.25f);
		}

		if (Profile.Global.wonFight)
		{
			Profile.Singleton.Gold += goldGained;
			Profile.Singleton.losingStreak = 0;

			headerText.text = "VICTORY";
			goldText.text = "Gained $" + goldGained;

			partyPlateList = new List<PartyPlate>();
			// Centers the plate column on zero: with three units the offset is 2 * -110 * -0.5 =
			// 110, so the plates land at Y 110, 0 and -110.
			float offset = (Profile.Singleton.unitManager.ActiveUnits.Count-1) * plateGap * -0.5f;

			for (int i=0; i<Profile.Singleton.unitManager.ActiveUnits.Count; i++){
				DeployPartyPlate(Profile.Singleton.unitManager.ActiveUnits[i], i, offset, xpGain, level);
			}
			// Plates only show active units, but this call grants XP to the inactive party as
			// well.
			Profile.Singleton.unitManager.GainXPForActiveAndInactiveParty(xpGain, level);

			//loot
			item = LootTable.GetItem();
			// A non-null item makes the first OnPress open the item panel instead of leaving the
			// scene.
			if (item != null){
				gainedItem = true;
			}

			//gain progress
			if (!Profile.Singleton.globalManager.isTraining){
				Profile.Singleton.IncreaseProgress();
			}

			//change zone
			if (ChangeZone){
				Profile.Singleton.newShop = true;

				OnEnterNewZone();
			}
		}
		else
		{
			// The losing streak only grows once the profile has at least one Star.
			if (Profile.Singleton.Star > 0)
			{
				Profile.Singleton.losingStreak++;
			}
			headerText.text = "DEFEATED";
			goldText.text = string.Empty;

			CalibrateTip();

			if (fight.hasBigBoss)
			{
				OnLoseToBoss();
			}
		}

		// TriggerAchievement is handed to KJTime.Add rather than called directly from Start.
		KJTime.Add(TriggerAchievement, 1f, 1);
	}

	void OnEnterNewZone()
	{
		string reason = "enternewzone";
		Dictionary<string,object> parameters = new Dictionary<string,object>();
		parameters.Add("zone",Profile.Singleton.zoneMaxId);
		parameters.Add("trees",Profile.Singleton.TreesString());
		parameters.Add("abilityset",Profile.Singleton.AbilitysString());
		UnityEngine.Analytics.Analytics.CustomEvent(reason,parameters);
	}

	void OnLoseToBoss()
	{
		Debug.Log("Event sent");

		string reason = "onlosetoboss";
		Dictionary<string,object> parameters = new Dictionary<string,object>();
		parameters.Add("zone",Profile.Singleton.zoneMaxId);
		parameters.Add("trees",Profile.Singleton.TreesString());
		parameters.Add("abilityset",Profile.Singleton.AbilitysString());
		UnityEngine.Analytics.Analytics.CustomEvent(reason,parameters);
	}

	/// <summary>
	/// Runs for both wins and losses; each EventCheck receives wonFight, and the condition
	/// achievement state is reset at the end either way.
	/// </summary>
	void TriggerAchievement()
	{
		if(ChangeZone)
		{
			KJSingleton<AchievementManager>.Singleton.EventClearZone(Profile.Singleton.zoneMaxId);
		}
		if(fight.hasMiniBoss)
		{
			if(Profile.Singleton.zoneMaxId == 3)
			{
				// Reads the first unit id of the second wave, so that fight needs at least two
				// waves and a unit in the second.
				KJSingleton<AchievementManager>.Singleton.EventCheck("WatchtheWorldBurn",Profile.Global.wonFight,fight.waveList[1].unitIdList[0]);
			}
			if(Profile.Singleton.zoneMaxId == 4)
			{
				KJSingleton<AchievementManager>.Singleton.EventCheck("Spellbreaker",Profile.Global.wonFight,string.Empty);
			}
		}
		if(fight.hasBigBoss && Profile.Singleton.zoneMaxId == 2)
		{
			KJSingleton<AchievementManager>.Singleton.EventCheck("TheArtofCombo",Profile.Global.wonFight,string.Empty);
		}
		if(Profile.Singleton.zoneMaxId > 8)
		{
			KJSingleton<AchievementManager>.Singleton.EventCheck("Physiotherapy",Profile.Global.wonFight,string.Empty);
			KJSingleton<AchievementManager>.Singleton.EventCheck("Adamant",Profile.Global.wonFight,string.Empty);
		}

		ResetConditionAchievment();
	}

	void ResetConditionAchievment()
	{
		KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.ResetConditionAchievment();
	}

	void CalibrateTip()
	{
		tipHolder.SetActive(true);
		tip.text = KJSingleton<TipPool>.Singleton.GetTip(fight);
	}

	/// <summary>
	/// True only when the zone maximum is above zero and has risen past the value saved at Start.
	/// </summary>
	bool CheckForUnlockTree()
	{
		if(Profile.Singleton.zoneMaxId>0 && Profile.Singleton.zoneMaxId > tempMaxZone)
			return true;
		
		return false;
	}

	void ProceedToGainItem()
	{
		victoryPanel.gameObject.SetActive(false);
		itemPanel.gameObject.SetActive(true);
		GetItem();

	}

	/// <summary>
	/// The plate shows the per-unit share from XPGainFor, and offset shifts every plate by the same
	/// amount so the column stays centered.
	/// </summary>
	void DeployPartyPlate(UnitProfile unitProfile, int index, float offset, float xpGain, float level){
		PartyPlate partyPlate = Instantiate(partyPlatePrefab).GetComponent<PartyPlate>();
		partyPlate.DeployWithXP(unitProfile, Profile.Singleton.unitManager.XPGainFor(unitProfile, xpGain, level));
		partyPlate.transform.parent = partyHolder.transform;
		partyPlate.transform.localScale = Vector3.one;
		partyPlate.SetX(0);
		partyPlate.SetY(plateGap * index + offset);

		partyPlateList.Add(partyPlate);
	}

	//////////////////////////////////////////////////////

	// Click from Plate
	public void OnPress()
	{
		// GetItem clears gainedItem, so the next press falls through to the branches below.
		if (gainedItem)
		{
			ProceedToGainItem();
		}
		else if (Profile.Global.wonFight && fight.endScript != null)
		{
			// Both the story and comic zone are taken from the pre-fight zone maximum;
			// PostStoryScene later reads zoneComic for its end comic.
			Profile.Singleton.globalManager.zoneStory = KJSingleton<ZonePool>.Singleton.zoneList[tempMaxZone];
			Profile.Singleton.globalManager.zoneComic = KJSingleton<ZonePool>.Singleton.zoneList[tempMaxZone];
			Profile.Singleton.globalManager.GoToStoryScene(fight.endScript, PostStoryScene);

		}
		else if (ChangeZone)
		{
			Profile.Singleton.unlockNewZone = true;
			KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("World");
		}
		else
		{
			KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Map");
		}
	}

	void GetItem()
	{
		gainedItem = false;
		// A level of 0 means the loot has no level yet, so it takes the fight's level.
		if (item.level == 0) item.level = fight.Level;
		Profile.Inventory.Add(item);
		itemPanel.Deploy(item);
	}

	void PostStoryScene()
	{
		// Past zone 8 the EndZone1 comic plays whether or not the zone changed.
		if (Profile.Singleton.zoneMaxId > 8)
		{
			Profile.Singleton.globalManager.comicPanel = "EndZone1";

			KJSingleton<KJCore>.Singleton.FadeToScene("Comic");
			
		}
		else if (ChangeZone)
		{
			Profile.Singleton.unlockNewZone = true;

			// The text "NULL" marks a zone with no end comic; zoneComic is cleared once its comic
			// has been queued.
			if(Profile.Singleton.globalManager.zoneComic.end_comic_id != "NULL")
			{
				Profile.Singleton.globalManager.comicPanel = Profile.Singleton.globalManager.zoneComic.end_comic_id;
				Profile.Singleton.globalManager.zoneComic = null;
				KJSingleton<KJCore>.Singleton.FadeToScene("Comic");
			}
			else
			{
				KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("World");
			}
		}
		else
		{
			KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Map");
		}	
	}

	bool ChangeZone{
		get{
			// A win counts as clearing the zone only when fightMaxId is back at 0 and the fight
			// was not training.
			return Profile.Global.wonFight && Profile.Singleton.fightMaxId == 0 && !Profile.Global.isTraining;
		}
	}
}
