/*
 * Picks one tip string for a fight. It first collects enemy-specific tips from every unit in every
 * wave. It then rebuilds the general tips from the player's progress, and finally rolls a chance
 * to decide which of the two lists to draw from.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipPool : KJSingleton<TipPool> {
	#region CONST
	private const int CHANCE_TO_SHOW_UNIT_TIP = 50;
	private const int CHANCE_TO_SHOW_BOSS_TIP = 75;
	#endregion

	#region VARIABLE

	public List<string> generalTips = new List<string>();
	#endregion

	protected override void OnInitialize() {
	}

	/// <summary>
	/// Rebuilds generalTips from scratch on each call. The first block needs zoneMaxId above 0 and
	/// the second needs CanUseEvo; with neither, the list stays empty.
	/// </summary>
	private void CalibrateTipList() {
		generalTips.Clear();

		if(Profile.Singleton.zoneMaxId > 0) {
			generalTips.Add("The higher a character's speed, the more often they'll attack.");
			generalTips.Add("Sometimes a higher level item is not always better. Ensure you have the right balance of stats.");
			generalTips.Add("Learn your enemy's ability cooldowns and plan around them.");
			generalTips.Add("Every action matters! Think about what you are trying to achieve with each turn.");
			generalTips.Add("Equipping both passive and active skills helps ensure balance.");
			generalTips.Add("If an enemy attacks too fast, you can slow or stun it to give your team more time.");
			generalTips.Add("The Wound ability can be used to direct your team to attack a specific target.");
			generalTips.Add("Use Iron Slam to suppress enemies that use a lot of healing.");
			generalTips.Add("Click and hold an ability to see additional information, such as the hit chance.");
			generalTips.Add("Click on a unit's buff or aura to read about its effects.");
		}

		if(Profile.Singleton.CanUseEvo) {
			generalTips.Add("Sometimes it is more important to evolve a defensive skill than an offensive skill.");
			generalTips.Add("Every strike will fill up your EVO bar. Because of this, multistrike abilities will help you evolve faster.");
			generalTips.Add("You can still evolve an ability that is currently on cooldown.");
			generalTips.Add("Some enemies will have a natural resistance to stuns and Focus drains. Be prepared to work around that.");

		}
	}
	
	public string GetTip(Fight fight) {
		string tip = string.Empty;
		List<string> unitTips = new List<string>();
		
		#region Unit Tip - Get list of tips from all enemies
		for(int i = 0; i < fight.waveList.Count; i++){
			for(int j = 0; j < fight.waveList[i].unitIdList.Count; j++){
				UnitData unitData = KJSingleton<UnitPool>.Singleton.unitDic[ fight.waveList[i].unitIdList[j] ];
				
				for(int k = 0; k < unitData.tip.Count; k++) {
					// A unit's tip list is added only when none of the tips collected so far
					// appear in it. After the list is added, the check fails on the remaining
					// passes of the k loop, so the same list never goes in twice. A repeated unit
					// type in later waves is also skipped.
					if(unitData.tip.Count > 0 && NotReducdance(unitTips, unitData.tip)) {
						unitTips.AddRange(unitData.tip);
					}
				}
			}
		}
		#endregion
		
		// Rolls with 50, then re-rolls with 75 when the fight has a big or mini boss.
		bool showUnitTip = KJDice.Roll(CHANCE_TO_SHOW_UNIT_TIP);
		if(fight.hasBigBoss || fight.hasMiniBoss) {
			showUnitTip = KJDice.Roll(CHANCE_TO_SHOW_BOSS_TIP);
		}
		
		CalibrateTipList();
		
		// && binds tighter than ||. Unit tips are chosen when there are no general tips, or when
		// unit tips exist and the roll passed. If both lists are empty, the empty unitTips list is
		// passed.
		if(generalTips.Count == 0 || unitTips.Count > 0 && showUnitTip) {
			tip = KJDice.TrueRandomMemberOf<string>(unitTips, false);
		}
		else {
			tip = KJDice.TrueRandomMemberOf<string>(generalTips, false);
		}
		
		return tip;
	}

	/// <summary>
	/// Returns false as soon as any collected tip appears in the candidate list. An empty tips list
	/// returns true.
	/// </summary>
	private bool NotReducdance(List<string> tips, List<string> tip) {
		foreach(string text in tips) {
			if(tip.Contains(text))
				return false;
		}
		
		return true;
	}
}
