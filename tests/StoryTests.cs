/*
 * Checks story data and the story popup's behaviour. The first test walks the zone, tutorial,
 * story and unit pools directly. The others let the core start, load a scene, then deploy
 * StoryPopup or place StoryPrompt components and advance dialogue with clicks and ticks. They
 * check the text dump, the speaker holders read through Side, and the profile's unit and story
 * records.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Story data (XML/script, XML/character), the story popup, StoryPrompt and the Story scene.</summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// Looked up again on each use, so it always refers to the popup currently live.
    /// </summary>
    static StoryPopup Popup { get { return Live<StoryPopup>(); } }

    static VStoryCharacter Side(string field)
    {
        // Reads the popup's speaker holder stored in the named field, leftCharacter or
        // rightCharacter.
        return Field<VStoryCharacter>(Popup, field);
    }

    // The Splash scene starts the game's core, then the scene is loaded as the game fades to it.
    static void Start(string scene)
    {
        Run("tick 30");
        Load(scene);
    }

    [Fact]
    public void EveryStoryTheCodeNamesIsBuiltAndEachJoiningSpeakerIsItsUnit()
    {
        StoryPool pool = KJSingleton<StoryPool>.Singleton;
        // Gathers every script id the data names: each fight's non-null start and end scripts,
        // each tutorial chain's non-empty end script, and T_0, which the tutorial prompter tests
        // use.
        var named = KJSingleton<ZonePool>.Singleton.zoneList.SelectMany(z => z.fightList)
            .SelectMany(f => new[] { f.startScript, f.endScript }).Where(s => s != null)
            .Concat(KJSingleton<TutorialPool>.Singleton.tutorialChainDict.Values.Select(c => c.endScriptUID).Where(s => s != string.Empty))
            .Concat(new[] { "T_0" }).ToList();
        // Every named script must hold at least one dialogue entry. The id is passed as the
        // message so a failure names the script.
        Assert.All(named, id => Assert.True(pool.scriptDic[id].Length > 0, id));
        // A story that adds a unit to the party names it as its speaker does, and a speaker that is
        // a party unit carries that unit's name.
        foreach (StoryScript script in pool.scriptList)
        {
            foreach (StoryDialogue join in script.dialogueList.Where(d => d.type == StoryDialogue.Type.JoinParty))
            {
                // For a JoinParty step the line holds the unit id, which gives the speaker name
                // the script must contain.
                string unitName = KJSingleton<UnitPool>.Singleton.unitDic[join.line].name;
                Assert.Contains(script.dialogueList, d => d.character != null && d.character.IDS == join.line && d.character.name == unitName);
            }
            // Speakers with an empty IDS are not party units and are skipped.
            foreach (StoryCharacter speaker in script.dialogueList.Select(d => d.character).Where(c => c != null && c.IDS != string.Empty))
            {
                Assert.Equal(KJSingleton<UnitPool>.Singleton.unitDic[speaker.IDS].name, speaker.name);
            }
        }
        AssertNoErrors();
    }

    [Fact]
    public void PopupPlaysDialogueStepByStepUnlocksTheJoiningUnitAndRecordsTheStory()
    {
        Start("Map");
        bool done = false;
        // The callback only records that it ran. It must not fire until the last step is
        // dismissed.
        StoryPopup.Deploy("Z2_1_1", () => done = true);
        Run("tick 40");
        // Darkara and Sonny are both left speakers: Darkara, the one not named Sonny, moves right.
        string shown = Shown();
        Assert.Contains("text: Darkara", shown);
        Assert.Contains("text: You two look like you could use a hand.", shown);
        // The third argument is the precision in decimal places, so x must round to 330.0 at one
        // decimal.
        Assert.Equal(330, Side("rightCharacter").x, 1);
        Assert.Equal("Darkara", Side("rightCharacter").character.name);
        // The opening left speaker stands on its side, dimmed.
        Assert.Equal(-330, Side("leftCharacter").x, 1);
        Assert.Equal("Sonny", Side("leftCharacter").character.name);

        Run("click StoryPopup", "tick 40");
        Assert.Contains("text: We could. Welcome aboard.", Shown());
        // S2 is still locked while its welcome line shows. The next step unlocks it and makes it
        // active.
        Assert.False(Profile.Singleton.unitManager["S2"].isUnlocked);

        Run("click StoryPopup", "tick 5");
        Assert.True(Profile.Singleton.unitManager["S2"].isUnlocked);
        Assert.True(Profile.Singleton.unitManager["S2"].isActive);
        Assert.Contains("text: Darkara has joined the party.", Shown());
        Assert.False(done);

        // Dismissing the last step closes the popup, runs the callback, records the story and
        // releases the input lock.
        Run("click StoryPopup", "tick 5");
        Assert.True(done);
        Assert.True(Profile.Singleton.storyManager.Check("Z2_1_1"));
        Assert.DoesNotContain("popup: StoryPopup", Shown());
        Assert.False(KJInput.IsLocked);
        AssertNoErrors();
    }

    [Fact]
    public void HeaderNarrationAndDeathAreShownOnTheirHolders()
    {
        Start("Map");
        StoryPopup.Deploy("Z1_0_1");
        Run("tick 40");
        string shown = Shown();
        Assert.Contains("text: Patient Zero", shown);
        Assert.Contains("text: CHAPTER 1", shown);
        Run("click StoryPopup", "tick 40");
        shown = Shown();
        Assert.Contains("text: The lab alarms are blaring.", shown);
        // The chapter header appears only with the first step.
        Assert.DoesNotContain("CHAPTER", shown);
        // The popup is closed by hand before the second deploy.
        KJPopUp.Close();

        StoryPopup.Deploy("Z9_4_1");
        // Ninety ticks let the death fade finish, ending at pure red with zero alpha.
        Run("tick 90");
        // The dying speaker turns red and fades out.
        VStoryCharacter dying = Side("rightCharacter");
        Assert.Equal("ZPCI Elite", dying.character.name);
        Assert.Equal(new Color(1, 0, 0, 0), dying.Color);
        AssertNoErrors();
    }

    [Fact]
    public void StoryPromptShowsItsStoryOnceForItsZoneAndFight()
    {
        Start("Map");
        // Zone 1 with fight 2 reached matches the prompt's zone 1 and fight 2.
        Profile.Singleton.zoneId = 1;
        Profile.Singleton.fightMaxId = 2;
        // As a scene holds it: the prompt for zone 1, fight 2; another for zone 3.
        StoryPrompt Prompt(int zone)
        {
            // Each call adds a new live prompt, with its fields set by name as a scene would hold
            // them.
            StoryPrompt prompt = new GameObject("Prompt").AddComponent<StoryPrompt>();
            Scenes.Set(prompt, "storyUID", "Z2_1_1");
            Scenes.Set(prompt, "zone", zone);
            Scenes.Set(prompt, "fight", 2);
            return prompt;
        }
        // A prompt for another zone shows nothing.
        Prompt(3);
        Run("tick 2");
        Assert.DoesNotContain("popup: StoryPopup", Shown());
        Prompt(1);
        Run("tick 2");
        Assert.Contains("popup: StoryPopup", Shown());
        // Three clicks finish Z2_1_1, the three-step story played in the popup test above.
        Run("click StoryPopup", "click StoryPopup", "click StoryPopup", "tick 2");
        Assert.True(Profile.Singleton.storyManager.Check("Z2_1_1"));
        // Once the story is recorded, the same prompt no longer shows it.
        Prompt(1);
        Run("tick 2");
        Assert.DoesNotContain("popup: StoryPopup", Shown());
        AssertNoErrors();
    }

    [Fact]
    public void PlayingAFightsStartStoryFromTheMapEndsInCombat()
    {
        Start("Map");
        // Play on the Map leads to the Story scene for the current fight's start script. The loop
        // clicks once per dialogue step, counted from the script's length, and the scene then
        // moves on to Combat.
        Run("call MenuScene.OnPressPlay", "tick 120");
        Assert.Equal("Story", Application.loadedLevelName);
        Assert.Contains("text: Patient Zero", Shown());
        int steps = KJSingleton<StoryPool>.Singleton.scriptDic[Profile.Singleton.Fight.startScript].Length;
        for (int i = 0; i < steps; i++)
        {
            Run("click StoryPopup", "tick 2");
        }
        Run("tick 120");
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.True(Profile.Singleton.storyManager.Check("Z1_0_1"));
        AssertNoErrors();
    }

    [Fact]
    public void StorySceneWithNoCallbackEndsOnTheMap()
    {
        Start("Party");
        // With a null callback, the Story scene falls back to the Map once both steps are read.
        Profile.Singleton.globalManager.GoToStoryScene("Z1_H", null);
        Run("tick 120", "click StoryPopup", "click StoryPopup", "tick 120");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.True(Profile.Singleton.storyManager.Check("Z1_H"));
        AssertNoErrors();
    }
}
