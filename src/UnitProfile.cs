/*
 * Stores one unit's persistent state: UID, base data from UnitPool, equipment, active and unlocked
 * flags, level and XP. Combat stats are built elsewhere from these values. GainXP turns surplus XP
 * into level-ups, and the player unit's level-ups also grant ability points through Profile.
 * Encode writes six fields joined by "#UP#", and Decode reads them back in the same order.
 */
using System;
using UnityEngine;

//NOTICE: This class does NOT determine stats
public class UnitProfile {
    #region Variables
    public string UID;

    public UnitData unitData;
    public ItemCollection equipment = new ItemCollection();

    public bool isActive;
    public bool isUnlocked;

    public float xp;

    public int level = 1;
    #endregion

    #region Initialize
    public UnitProfile (string UID) {
        this.UID = UID;
        // The UID must be a key of UnitPool.unitDic; every new unit gets four null equipment
        // slots.
        unitData = KJSingleton<UnitPool>.Singleton.unitDic[UID];
        AddNullEquipment(equipment);
    }
    #endregion

    #region Properties
    public float XPPercent {
        get {
            return xp / MaxXP;
        }
    }

    public  float MaxXP {
        get {
            return Formula.ActualMaxXPForLevel(level);
        }
    }
    #endregion

    #region Core
    /// <summary>
    /// MaxXP depends on the current level, so each pass subtracts the requirement of the level
    /// being left before leveling. XP exactly equal to MaxXP does not level up, because the test is
    /// strictly above 1. Example with requirements of 100 and then 150: gaining 260 leaves 160 at
    /// level 2, then 10 at level 3.
    /// </summary>
    public void GainXP (float xpGain) {
        xp += xpGain;
        while (XPPercent > 1) {
            xp = xp - MaxXP;
            LevelUp();
        }
    }

    public void LevelUp () {
        // Ability points are granted before the level is raised; the player is matched by
        // reference.
        if (this == Profile.PlayerUnitProfile) {
            Profile.Singleton.LevelUp();
        }
        level++;
    }
    #endregion

    #region Save Load
    public static string Encode (UnitProfile unitProfile) {
        string data = string.Empty;
        string[] tList = new string[6];
        tList[0] = unitProfile.UID;
        tList[1] = unitProfile.isActive.ToString();
        tList[2] = unitProfile.isUnlocked.ToString();
        tList[3] = unitProfile.level.ToString();
        tList[4] = unitProfile.xp.ToString();
        tList[5] = ItemCollection.Encode(unitProfile.equipment);
        for (int i = 0; i < tList.Length; i++) {
            data += tList[i];
            if (i != tList.Length - 1) {
                data += "#UP#";
            }
        }
        return data;
    }

    /// <summary>
    /// Fields are read at the indices Encode used. The constructor's null slots are replaced by the
    /// decoded collection and refilled with four null items only when it decodes empty.
    /// </summary>
    public static UnitProfile Decode (string decodeString) {
        string[] tList = decodeString.Split(new string[] {"#UP#"}, StringSplitOptions.None);
        UnitProfile tUnit = new UnitProfile(tList[0]);
        tUnit.isActive = bool.Parse(tList[1]);
        tUnit.isUnlocked = bool.Parse(tList[2]);
        tUnit.level = int.Parse(tList[3]);
        tUnit.xp = float.Parse(tList[4]);
        tUnit.equipment = ItemCollection.Decode(tList[5]);
        if (tUnit.equipment.Length == 0){
            AddNullEquipment(tUnit.equipment);
        }
        return tUnit;
    }

    private static void AddNullEquipment (ItemCollection equipment) {
        for (int i = 0; i < 4; i++) {
            equipment.Add(Item.NullItem);
        }
    }
    #endregion
}

/// <summary>
/// Power and defense for one element; UnitDataFor copies these values from equipment into the
/// unit's element table.
/// </summary>
public class ElementData {
    #region Variables
    public float power;
    public float defense;
    #endregion
}
