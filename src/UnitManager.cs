/*
 * Owns every UnitProfile in both a list and a UID dictionary. The list order matters, since index
 * 0 is the player. The constructor seeds five units, with only S1 unlocked and active. The active
 * party is capped at three: activating a unit in a full party first deactivates another one. That
 * unit is never the player or the most recently added unit. XP is split among units with a
 * level-difference factor, and Encode and Decode save all units as one joined string.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitManager {
    #region variables (one place for all important unit manager data)
    public List<UnitProfile> AllUnits;
    public Dictionary<string, UnitProfile> UnitDict;
    /// <summary>
    /// The most recently activated unit, protected from eviction by RemoveActiveUnit; it is cleared
    /// when that unit is deactivated.
    /// </summary>
    private UnitProfile lastAddedUnit;

    /// <summary>
    /// Inactive units receive half the XP in GainXPForActiveAndInactiveParty.
    /// </summary>
    private const float inactiveXpFactor = 0.5f;
    #endregion

    #region initialize (specific initialize step that goes very early)
    public UnitManager () {
        AllUnits = new List<UnitProfile>();
        UnitDict = new Dictionary<string, UnitProfile>();
        AddUnit("S1", true, true, 1);
        AddUnit("S2", false, false, 1);
        AddUnit("E1", false, false, 1);
        AddUnit("E2", false, false, 1);
        AddUnit("E3", false, false, 1);
    }
    #endregion

    #region core
    /// <summary>
    /// Reads DebugProfile's zone and fight: true past zone 1, or in zone 1 beyond fight 2.
    /// </summary>
    public bool ZoneAllyEnable {
        get {
            if ((DebugProfile.zone > 1) || (DebugProfile.zone == 1 && DebugProfile.fight > 2)) {
                return true;
            }
            return false;
        }
    }

    public string Encode () {
        string data = string.Empty;
        for (int i = 0; i < AllUnits.Count; i++) {
            data += UnitProfile.Encode(AllUnits[i]);
            if (i != AllUnits.Count - 1) {
                data += "#UM#";
            }
        }
        Debug.Log("E: " + data);
        return data;
    }

    /// <summary>
    /// Rebuilds both collections from the string. The first encoded unit becomes Player, and a
    /// repeated UID makes UnitDict.Add throw.
    /// </summary>
    public void Decode (string decodeString) {
        AllUnits = new List<UnitProfile>();
        UnitDict = new Dictionary<string, UnitProfile>();
        Debug.Log("D1: " + decodeString);
        string[] split = decodeString.Split(new string[] {"#UM#"}, System.StringSplitOptions.None);
        for (int i = 0; i < split.Length; i++) {
            UnitProfile unitP = UnitProfile.Decode(split[i]);
            AllUnits.Add(unitP);
            UnitDict.Add(unitP.UID, unitP);
        }
    }

    public List<UnitProfile> ActiveUnits {
        get {
            List<UnitProfile> tList = new List<UnitProfile>();
            foreach (UnitProfile uProfile in AllUnits) {
                if (uProfile.isActive) {
                    tList.Add(uProfile);
                }
            }
            return tList;
        }
    }

    public List<UnitProfile> UnlockedUnits {
        get {
            List<UnitProfile> tList = new List<UnitProfile>();
            foreach (UnitProfile uProfile in AllUnits) {
                if (uProfile.isUnlocked) {
                    tList.Add(uProfile);
                }
            }
            return tList;
        }
    }

    /// <summary>
    /// Creates a missing unit as locked, inactive and level 1 before the lookup. The UID must exist
    /// in UnitPool, because the UnitProfile constructor reads it there.
    /// </summary>
    public UnitProfile this[string key] {
        get {
            AddUnit(key);
            return UnitDict[key];
        }
    }

    public UnitProfile Player {
        get {return AllUnits[0];}
    }

    /// <summary>
    /// Deactivates at most one unit: the first active unit in list order that is neither the player
    /// nor lastAddedUnit.
    /// </summary>
    private void RemoveActiveUnit () {
        foreach (UnitProfile unitP in AllUnits) {
            if (unitP == Player) {continue;}
            if (unitP == lastAddedUnit) {continue;}
            if (unitP.isActive) {
                SetUnitInactive(unitP);
                break;
            }
        }
    }

    public void GainXPForActiveAndInactiveParty (float xpGain, float level) {
        foreach (UnitProfile unitP in AllUnits) {
            float divXp = XPGainFor(unitP, xpGain, level);
            if (unitP.isActive) {
                unitP.GainXP(divXp);
            } else {
                unitP.GainXP(divXp * inactiveXpFactor);
            }
        }
    }

    public void GainXPForAllParty (float xpGain, float level) {
        foreach (UnitProfile unitP in AllUnits) {
            float divXp = XPGainFor(unitP, xpGain, level);
            unitP.GainXP(divXp);
        }
    }

    public void GainXPForActiveParty (float xpGain, float level) {
        foreach (UnitProfile unitP in ActiveUnits) {
            float divXp = XPGainFor(unitP, xpGain, level);
            unitP.GainXP(divXp);
        }
    }

    /// <summary>
    /// unitIndex counts positions in ActiveUnits, not AllUnits.
    /// </summary>
    public float XPGainFor (int unitIndex, float xpGain, float level) {
        UnitProfile unit = ActiveUnits[unitIndex];
        return XPGainFor(unit, xpGain, level);
    }

    /// <summary>
    /// factor = 1 + 0.15 × (level − unit level), capped to 0..1.5, and the result is rounded.
    /// Example with 100 XP and level 5: a level-3 unit gets 130, a level-8 unit gets 55 (factor
    /// 0.55), and a level-20 unit gets 0. Level 10 against a level-3 unit would give 2.05, which is
    /// capped to 150.
    /// </summary>
    public float XPGainFor (UnitProfile unitProfile, float xpGain, float level) {
        float  finalXpGain = xpGain;
        float factor = 1;
        float difference = level - unitProfile.level;
        // increae XP gain by 15% per lower unit level
        factor += 0.15f * difference;
        // Do not go extreme
        KJMath.Cap(ref factor, 0, 1.5f);
        finalXpGain = Mathf.Round(finalXpGain * factor);
        return finalXpGain;
    }
    #endregion

    #region Extra
    /// <summary>
    /// Does nothing for a UID that already exists, so its flags and level stay as they are.
    /// </summary>
    public void AddUnit (string UID, bool unlock = false, bool active = false, int level = 1) {
        if (!UnitDict.ContainsKey(UID)) {
            UnitProfile unitProfile = new UnitProfile(UID);
            unitProfile.level = level;
            AllUnits.Add(unitProfile);
            UnitDict.Add(UID, unitProfile);
            unitProfile.isUnlocked = unlock;
            unitProfile.isActive = active;
        }
    }

    /// <summary>
    /// Sets the unit to the current zone's level and replaces each equipment slot with a new item
    /// at that level. Each item's id is UID plus the slot index, for example "S2"+0 gives "S20".
    /// The unit joins the party whenever the active count is not three.
    /// </summary>
    public void UnlockUnit (UnitProfile unitProfile) {
        unitProfile.isUnlocked = true;
        unitProfile.level = Profile.Singleton.Zone.level;
        for (int i = 0; i < unitProfile.equipment.Length; i++) {
            unitProfile.equipment[i] = new Item(unitProfile.UID + i);
            unitProfile.equipment[i].level = unitProfile.level;
        }
        if (ActiveUnits.Count != 3) {
            SetUnitActive(unitProfile);
        }
    }

    public void UnlockUnit (string UID) {
        UnlockUnit(this[UID]);
    }

    public void LockUnit (UnitProfile unitProfile) {
        unitProfile.isUnlocked = false;
    }

    public void LockUnit (string UID) {
        LockUnit(this[UID]);
    }

    public void SetUnitActive (UnitProfile unitProfile) {
        // A unit is evicted only when the party is full and this unit is not already active.
        // Example: with S1, S2 and E1 active and E2 being activated, S1 is skipped as the player
        // and S2 is removed unless it was the last one added.
        if (ActiveUnits.Count == 3 && !unitProfile.isActive) {
            RemoveActiveUnit();
        }
        unitProfile.isActive = true;
        lastAddedUnit = unitProfile;
    }

    public void SetUnitActive (string UID) {
        SetUnitActive(this[UID]);
    }

    public void SetUnitInactive (UnitProfile unitProfile) {
        if (lastAddedUnit == unitProfile) {
            lastAddedUnit = null;
        }
        unitProfile.isActive = false;
    }

    public void SetUnitInactive (string UID) {
        SetUnitInactive(this[UID]);
    }
    #endregion
}
