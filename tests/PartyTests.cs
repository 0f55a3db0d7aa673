/*
 * Unlocks allies and loads the Party screen, then checks the plate layout, what each plate shows
 * and how pressing a plate changes the active party. With allies S2 and E1, plates 0, 1 and 2 are
 * the player, S2 and E1, and E2 would come fourth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Party screen: a plate per unlocked unit, and the active party's rules.</summary>
public class PartyTests : GameTest
{
    static void UnlockAllies(params string[] ids)
    {
        Run("tick 30");
        // Unlocks happen before Party loads, so its plates are built with these units.
        foreach (string id in ids)
        {
            Profile.Singleton.unitManager.UnlockUnit(id);
        }
    }

    static PartyPlate[] Plates()
    {
        // Counts the live PartyPlate objects and fetches each by index, keeping screen order.
        return Enumerable.Range(0, Game.Live(typeof(PartyPlate)).Count()).Select(i => Live<PartyPlate>(i)).ToArray();
    }

    [Fact]
    public void PartyShowsOnePlatePerUnlockedUnitInACentredColumnAndSavesScene()
    {
        UnlockAllies("S2", "E1");
        Load("Party");
        Assert.Equal("Party", Profile.Singleton.saveScene);
        PartyPlate[] plates = Plates();
        Assert.Equal(3, plates.Length);
        // The x values are 0, the y values fall in order with equal steps and sum to 0, so the
        // column is centred: three plates sit at +d, 0 and -d.
        float[] ys = plates.Select(p => p.transform.localPosition.y).ToArray();
        Assert.All(plates, p => Assert.Equal(0f, p.transform.localPosition.x));
        Assert.Equal(0f, ys.Sum(), 3);
        Assert.Equal(ys.OrderByDescending(y => y), ys);
        Assert.Equal(ys[0] - ys[1], ys[1] - ys[2]);
        string shown = Shown();
        foreach (UnitProfile unit in Profile.Singleton.unitManager.UnlockedUnits)
        {
            Assert.Contains("text: " + unit.unitData.name, shown);
        }
        UnitProfile ally = Profile.Singleton.unitManager["E1"];
        Assert.Contains("text: LV " + ally.level, shown);
        Assert.Contains("text: XP 0/" + Mathf.FloorToInt(ally.MaxXP), shown);
        AssertNoErrors();
    }

    [Fact]
    public void PlateTakesItsUnitOutAndBackAndEveryPlateRefreshes()
    {
        UnlockAllies("S2", "E1");
        Load("Party");
        UnitManager units = Profile.Singleton.unitManager;
        Assert.True(units["E1"].isActive);
        // The mark is captured once and read again after each press, so the same plate redraws in
        // place.
        GameObject mark = (GameObject)Scenes.Get(Plates()[2], "activeMark");
        Run("call PartyPlate[2].OnPress");
        Assert.False(units["E1"].isActive);
        Assert.False(mark.activeSelf);
        Run("call PartyPlate[2].OnPress");
        Assert.True(units["E1"].isActive);
        Assert.True(mark.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void FourthUnitReplacesAnAllyAndThePlayerStays()
    {
        UnlockAllies("S2", "E1", "E2");
        UnitManager units = Profile.Singleton.unitManager;
        // Three were active when E2 joined, so it waits outside the party.
        Assert.False(units["E2"].isActive);
        Load("Party");
        // E2 is plate 3. Pressing it while three units are active brings it in and keeps the count
        // at 3.
        Run("call PartyPlate[3].OnPress");
        Assert.Equal(3, units.ActiveUnits.Count);
        Assert.True(units["E2"].isActive);
        Assert.True(units.Player.isActive);
        // S2 is the first ally in list order: it leaves, and its plate shows it.
        Assert.False(units["S2"].isActive);
        Assert.False(((GameObject)Scenes.Get(Plates()[1], "activeMark")).activeSelf);
        // Pressing the player's own plate leaves the player active.
        Run("call PartyPlate[0].OnPress");
        Assert.True(units.Player.isActive);
        AssertNoErrors();
    }

    [Fact]
    public void BackAndEscapeReturnToMap()
    {
        Run("tick 30");
        Load("Party");
        Run("call PartyScene.OnPressBack", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        Load("Party");
        // Escape leads back to the Map just as Back does.
        Run("key Escape", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }
}
