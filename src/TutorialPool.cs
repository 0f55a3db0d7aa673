/*
 * Builds every tutorial chain and step at initialization and serves them by key. CreateChain makes
 * a chain the current one, and each CreateTutorial after it appends a step to that chain and
 * records the step by name. The call order therefore decides which chain each step and each
 * AddEndScript belongs to. Scenes later attach interactables to steps by step name through
 * SetInteractLink.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPool : KJSingleton<TutorialPool> {
	public Dictionary<string, TutorialChain> tutorialChainDict;
	
	private Dictionary<string, Tutorial> tutorialDict;
	private TutorialChain chain;
	
	protected override void OnInitialize() {
		base.OnInitialize();
		
		tutorialChainDict = new Dictionary<string, TutorialChain>();
		tutorialDict = new Dictionary<string, Tutorial>();
		
		#region Battle Controls
		CreateChain("Combat");
		CreateTutorial("T1_TapEnemy", "Click on the enemy.", 1.2f, Tutorial.Align.Top);
		// A delay of 0 falls back to the 0.35 s step default.
		CreateTutorial("T1_TapAttack", "Click on this ability to use it.", 0, Tutorial.Align.Bottom);
		
		CreateChain("Heal");
		CreateTutorial("T2_TapSelf", "Click to target self.", 1.2f, Tutorial.Align.Top);
		CreateTutorial("T2_TapHeal", "Click on this ability to use it.", 0, Tutorial.Align.Bottom);
		// With no delay given, the chain keeps its 1.35 s end-script delay before deploying
		// Z1_2_1.
		chain.AddEndScript("Z1_2_1");
		
		CreateChain("EnterFight");
		CreateTutorial("T3_TapCombat", "Click to fight!", 0, Tutorial.Align.Top);
		#endregion
		
		#region Character Level Up
		CreateChain("LevelUp");
		CreateTutorial("T4_TapSkill", "Go to ability page.", 0.35f, Tutorial.Align.Top);
		CreateTutorial("T4_TapBreak", "Click to learn.", 0.85f, Tutorial.Align.Bottom);
		// An empty tooltip makes TutorialPointer hide the text plate for this step.
		CreateTutorial("T4_TapLearn", string.Empty, 0.25f, Tutorial.Align.Top);
		chain.AddEndScript("Z1_H", 0.5f);
		#endregion
		
		#region Buy Item
		CreateChain("BuyItem");
		CreateTutorial("T5_TapShop", "Go to the shop.", 0.35f, Tutorial.Align.Top);
		CreateTutorial("T5_TapItem", "Click to buy item.", 0.85f, Tutorial.Align.Bottom);
		CreateTutorial("T5_TapBuy", string.Empty, 0.25f, Tutorial.Align.Top);
		CreateTutorial("T5_TapBack", string.Empty, 0, Tutorial.Align.Top);
		#endregion
		
		#region Equip Item
		CreateChain("EquipItem");
		CreateTutorial("T6_TapInventory", "Go to the inventory.", 0.35f, Tutorial.Align.Top);
		CreateTutorial("T6_TapItem", "Click to equip item.", 0.85f, Tutorial.Align.Bottom);
		CreateTutorial("T6_TapEquip", string.Empty, 0.25f, Tutorial.Align.Top);
		#endregion
		
		#region Evolve
		CreateChain("Evolve");
		CreateTutorial("T7_TapSelf", "Click to target self.", 0.5f, Tutorial.Align.Top);
		CreateTutorial("T7_TapSkill", "Click and hold.", 0f, Tutorial.Align.Bottom);
		CreateTutorial("T7_TapEvolve", "Click to evolve skill.", 0f, Tutorial.Align.Top);
		#endregion
		
		#region Enter Zone
		// Each zone-entry chain holds a single step with no text, which only points at its linked
		// interactable.
		CreateChain("EnterZone1");
		CreateTutorial("T8_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone2");
		CreateTutorial("T9_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone3");
		CreateTutorial("T10_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone4");
		CreateTutorial("T11_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone5");
		CreateTutorial("T12_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone6");
		CreateTutorial("T13_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone7");
		CreateTutorial("T14_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		
		CreateChain("EnterZone8");
		CreateTutorial("T15_EnterZone", string.Empty, 0, Tutorial.Align.Top);
		#endregion
	}
	
	private void CreateChain(string UID) {
		chain = new TutorialChain(UID);
		// Dictionary.Add throws on a duplicate key, so chain UIDs must be unique.
		tutorialChainDict.Add(UID, chain);
	}
	
	private void CreateTutorial(string name, string toolTip, float timeDelay = 0, Tutorial.Align align = Tutorial.Align.Top) {
		Tutorial t = new Tutorial(name, toolTip, timeDelay, align);
		chain.AddTutorial(t);
		
		// Step names share one dictionary across all chains, so they must also be unique.
		tutorialDict.Add(name, t);
	}
	
	public void SetInteractLink(string UID, KJInteractable interactable, KJCameraSubject camSubject = null, Tutorial.InteractMode interactMode = Tutorial.InteractMode.Press) {
		// Looks up by step name, not chain UID. An unknown name throws KeyNotFoundException.
		Tutorial t = tutorialDict[UID];
		t.SetLink(interactable, camSubject, interactMode);
	}
}
