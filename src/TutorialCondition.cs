/*
 * Decides whether a tutorial chain may start. It refuses when tutorials are debug-disabled or the
 * chain is already recorded as done, and it adds extra gates for LevelUp, BuyItem and EquipItem.
 */
using UnityEngine;

public class TutorialCondition {
	
	public TutorialCondition()
	{
	}
	
	public static bool Check(string UID) {
		if(DebugProfile.disableTutorial) {
			return false;
		}
		
		if(Profile.Singleton.tutorialManager.CheckTutorial(UID)) {
			return false;
		}
		
		#region Specific check
		switch(UID) {
			case "LevelUp":
			if(Profile.PlayerUnitProfile.level == 1) {
				return false;
			}
			break;
			
			case "BuyItem":
			if(Profile.Singleton.fightMaxId < 3) {
				return false;
			}
			break;
			
			case "EquipItem":
			// EquipItem waits until BuyItem is recorded as complete.
			if(!Profile.Singleton.tutorialManager.CheckTutorial("BuyItem")) {
				return false;
			}
			break;
		}
		#endregion
		
		return true;
	}
}
