/*
 * Exercises tutorial chains end to end: their conditions, the controller's start and step advance,
 * the pointer with its tooltip plate, and the input lock that lets only the current step's target
 * through. Click turns a GameObject into a harness command by its index among live KJButtonCore
 * components. Linked and Prompt build tappable objects and prompters as a scene would hold them.
 * Progress is read from the profile's tutorial and story managers and from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tutorial chains: TutorialCondition, TutorialController, TutorialPointer, KJInteractable and KJInput's lock.</summary>
public class TutorialTests : GameTest
{
    static MapButton[] ZoneButtons
    {
        // The World scene's zone buttons, read from its mapButtonList field.
        get { return Field<MapButton[]>(Live<WorldScene>(), "mapButtonList"); }
    }

    // The Player's click on the button of the given object.
    static string Click(GameObject button)
    {
        // The index comes from the live list at call time, so the command must run before buttons
        // are added or removed. IndexOf gives -1 when the object has no live button.
        return "click KJButtonCore " + Game.Live(typeof(KJButtonCore)).ToList().IndexOf(button.GetComponent<KJButtonCore>());
    }

    [Fact]
    public void NewZoneChainPointsAtItsZoneLocksInputToItAndEndsWhenItIsPressed()
    {
        Run("tick 30");
        // Zone max 1 with unlockNewZone set starts the EnterZone1 chain when World loads.
        Profile.Singleton.zoneMaxId = 1;
        Profile.Singleton.unlockNewZone = true;
        Load("World");
        Assert.True(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        TutorialPointer pointer = KJSingleton<TutorialController>.Singleton.tutorialPointer;
        GameObject zone1 = ZoneButtons[0].gameObject;
        Assert.True(pointer.gameObject.activeSelf);
        // The pointer's holder sits on the first zone button's world position.
        Assert.Equal(zone1.transform.position, Field<GameObject>(pointer, "pointerHolder").transform.position);
        // The step has no tooltip: its plate is hidden.
        Assert.False(Field<GameObject>(pointer, "tutorialPlateObject").activeSelf);
        // Input is unlocked only for the pointed button.
        Assert.False(KJInput.IsUnlockedFor(ZoneButtons[1].gameObject));
        Assert.True(KJInput.IsUnlockedFor(zone1));

        // Another button does nothing; the pointed one enters its zone and ends the chain.
        Run(Click(ZoneButtons[1].gameObject), "tick 5");
        Assert.True(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        Run(Click(zone1), "tick 5");
        Assert.False(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        Assert.True(Profile.Singleton.tutorialManager.CheckTutorial("EnterZone1"));
        Assert.False(KJInput.IsLocked);
        // The zone's start comic, then the Map, which saves the profile with the chain recorded.
        Run("tick 90", "call ComicScene.OnTap", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(1, Profile.Singleton.zoneId);
        // The saved tutorial string holds the chain as id*T*True, under the profile UDID followed
        // by tTutorial.
        Assert.Contains("EnterZone1*T*True", PlayerPrefs.GetString(Profile.Singleton.UDID + "tTutorial", ""));
        // A recorded chain does not start again.
        Profile.Singleton.unlockNewZone = true;
        Load("World");
        Assert.False(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        AssertNoErrors();
    }

    // A tappable object a step is linked to, as a scene holds it (TutorialScene links it on start).
    static GameObject Linked(string step)
    {
        // The object gets a button, so Click can find it, and the interactable the step links to.
        GameObject go = new GameObject(step);
        go.AddComponent<KJButtonCore>();
        go.AddComponent<KJInteractable>();
        // The linking TutorialScene is a separate object with its fields set by name. It links on
        // start, so callers must tick before relying on it.
        TutorialScene link = new GameObject("Tutorial " + step).AddComponent<TutorialScene>();
        Scenes.Set(link, "interactable", go.GetComponent<KJInteractable>());
        Scenes.Set(link, "tutorial_id", step);
        return go;
    }

    [Fact]
    public void StepsWaitTheirDelayShowTooltipAboveOrBelowAndTheChainEndsWithItsStory()
    {
        Run("tick 30");
        Load("World");
        GameObject self = Linked("T2_TapSelf"), heal = Linked("T2_TapHeal");
        // Two ticks let both TutorialScene objects start and link.
        Run("tick 2");
        TutorialPointer pointer = KJSingleton<TutorialController>.Singleton.tutorialPointer;
        Transform plate = Field<GameObject>(pointer, "tutorialPlateObject").transform;
        KJSingleton<TutorialController>.Singleton.StartTutorial("Heal");
        Assert.True(KJInput.IsLocked);
        // The first step waits 1.2 s.
        Run("tick 66");
        Assert.False(pointer.gameObject.activeSelf);
        Run("tick 30");
        Assert.True(pointer.gameObject.activeSelf);
        Assert.Contains("text: Click to target self.", Shown());
        // The first tooltip plate sits 150 above the target.
        Assert.Equal(150, plate.localPosition.y);
        Assert.True(KJInput.IsUnlockedFor(self));
        Assert.False(KJInput.IsUnlockedFor(heal));

        // A click on the other step's target is ignored, and the lock stays on self.
        Run(Click(heal), "tick 5");
        Assert.True(KJInput.IsUnlockedFor(self));
        Run(Click(self), "tick 40");
        Assert.Contains("text: Click on this ability to use it.", Shown());
        // The second tooltip goes below, at -150, with the plate image flipped by a y scale of -1.
        Assert.Equal(-150, plate.localPosition.y);
        Assert.Equal(-1, Field<Image>(pointer, "tutorialPlate").rectTransform.localScale.y);
        Assert.True(KJInput.IsUnlockedFor(heal));

        // The end records the chain and keeps input locked until its story has been read.
        Run(Click(heal), "tick 5");
        // The chain is recorded as soon as its last step is pressed, but input stays locked while
        // its end story is pending.
        Assert.True(Profile.Singleton.tutorialManager.CheckTutorial("Heal"));
        Assert.True(KJInput.IsLocked);
        // Ninety ticks bring up the Heal chain's end story. Two clicks finish it, recording Z1_2_1
        // and unlocking input.
        Run("tick 90");
        Assert.Contains("popup: StoryPopup", Shown());
        Run("click StoryPopup", "click StoryPopup", "tick 5");
        Assert.True(Profile.Singleton.storyManager.Check("Z1_2_1"));
        Assert.False(KJInput.IsLocked);
        AssertNoErrors();
    }

    [Fact]
    public void ChainsStartOnlyWhenTheirConditionAllows()
    {
        Run("tick 30");
        Profile p = Profile.Singleton;
        // LevelUp is refused at the start and allowed once the player's level is set to 2.
        Assert.False(TutorialCondition.Check("LevelUp"));
        p.unitManager.Player.level = 2;
        Assert.True(TutorialCondition.Check("LevelUp"));
        p.fightMaxId = 2;
        // BuyItem is refused at fightMaxId 2 and allowed at 3.
        Assert.False(TutorialCondition.Check("BuyItem"));
        p.fightMaxId = 3;
        Assert.True(TutorialCondition.Check("BuyItem"));
        Assert.False(TutorialCondition.Check("EquipItem"));
        // EquipItem opens only after BuyItem is completed, and a completed chain no longer passes
        // its own check.
        p.tutorialManager.CompleteTutorial("BuyItem");
        Assert.True(TutorialCondition.Check("EquipItem"));
        Assert.False(TutorialCondition.Check("BuyItem"));
        // While this static debug switch is set, StartTutorial and the prompter start nothing: no
        // chain, no lock, no story.
        DebugProfile.disableTutorial = true;
        KJSingleton<TutorialController>.Singleton.StartTutorial("Combat");
        Assert.False(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        Assert.False(KJInput.IsLocked);
        Assert.DoesNotContain("popup: StoryPopup", Prompt("Combat"));

        // A scene's prompter shows its story and starts its chain only when the chain may start.
        DebugProfile.disableTutorial = false;
        Assert.Contains("popup: StoryPopup", Prompt("Combat"));
        Assert.True(KJSingleton<TutorialController>.Singleton.TutorialInProgress);
        Assert.True(KJInput.IsLocked);
    }

    static string Prompt(string chain)
    {
        // Builds a prompter as a scene holds it, always with story T_0, and returns the text dump
        // after two ticks.
        TutorialPrompter prompter = new GameObject("Prompter " + chain).AddComponent<TutorialPrompter>();
        Scenes.Set(prompter, "tutorialChainId", chain);
        Scenes.Set(prompter, "storyUID", "T_0");
        return Run("tick 2", "show");
    }
}
