/*
 * Holds the player's saved progress as one lazily created shared instance: zone and fight
 * positions, training count, gold, ability points and chosen skill trees. The instance owns the
 * item, ability, unit, global, tutorial and story managers and creates them during initialization.
 * Other code reaches them through static shortcuts such as Global, Inventory and
 * PlayerUnitProfile. The Zone and Fight properties resolve the current battle from zoneId, fightId
 * and the training flag, and IncreaseProgress moves the frontier forward. UnitDataFor turns a
 * stored UnitProfile into combat-ready UnitData by adding its equipment bonuses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Profile {
    #region Variables (one place for all important profile data)
    public const string version = "Version 1.6.8";
    public string UDID = "SN1_";

    //zoneId tells the zone number so far
    public int zoneId;
    //fightId tells the fighting stage for the zone
    public int fightId;
    /// <summary>
    /// Furthest zone and fight reached. IncreaseProgress advances these only while the current
    /// position equals them, and SetFightToCurrent copies them back into zoneId and fightId.
    /// </summary>
    public int zoneMaxId;
    public int fightMaxId;
    //if the shop has level but not fight unlock, give any number you want for this
    public int level = 1;
    //trainsPerStar refers to how many times of trainings per star gain
    public int trainingCount = 1; //for each complete combat fight, you will gain 1 trainingCount. you spend trainingCount by going to training mode
    private const int trainsPerStar = 1;

    /// <summary>
    /// LevelUp raises both of these by one, so the maximum counts every point the player has ever
    /// earned.
    /// </summary>
    public int abilityPoints;
    public int abilityPointsMax;

    private int _Gold = 100;

    //list of items on this player
    public List<Item> shopItem = new List<Item>();

    public ItemManager itemManager;
    public AbilityManager abilityManager;
    public UnitManager unitManager;
    public GlobalManager globalManager;
    public TutorialManager tutorialManager;
    public StoryManager storyManager;

    //these are boolean data to tell us something important
    public int fps = 60;
    public string saveScene = "Map";
    public int hasData;
    public int losingStreak;
    public bool unlockNewZone;
    public bool newShop = true;

    //Rateme stuff
    public const int MINIMUM_ZONE_FOR_RATEME = 3;
    public const int MINIMUM_FIGHT_FOR_RATEME = 2;
    public const int GAP_FOR_RATEME = 15;
    public int ratemeGap = GAP_FOR_RATEME;
    public const int MAXIMUM_TIMES_FOR_RATEME = 3;
    public int ratemeCount = 0;
    public string appleId = "YOUR_APPLE_APP_ID";

    //This is the list to store skilltree for the character. It uses the slot for skilltree now because we need more flexibility
    private List<string> _skillTrees = new List<string>();

    /// <summary>
    /// Backing store for Singleton; the setter can replace it, for example with a loaded instance.
    /// </summary>
    private static Profile _Singleton;

    /// <summary>
    /// The getter rereads the flag from the achievement controller on every call and refreshes the
    /// backup field. The setter writes both, so the achievement data stays the source of truth. It
    /// needs a "Physiotherapy" entry to exist.
    /// </summary>
    public bool CannotBeCompletePhysiotherapy {
        get {
            _cannotBeCompletePhysiotherapy = KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("Physiotherapy").cantbeComplete;
            return _cannotBeCompletePhysiotherapy;
        }
        set { 
            _cannotBeCompletePhysiotherapy = value;
            KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("Physiotherapy").cantbeComplete = _cannotBeCompletePhysiotherapy;
        }
    }

    /// <summary>
    /// Same pattern as CannotBeCompletePhysiotherapy, for the "Adamant" achievement entry.
    /// </summary>
    public bool CannotBeCompleteAdamant {
        get {
            _cannotBeCompleteAdamant = KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("Adamant").cantbeComplete;
            return _cannotBeCompleteAdamant;
        }
        set { 
            _cannotBeCompleteAdamant = value;
            KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("Adamant").cantbeComplete = _cannotBeCompleteAdamant;
        }
    }

    //backup variables
    bool _cannotBeCompletePhysiotherapy;
    bool _cannotBeCompleteAdamant;

    /// <summary>
    /// Index into Zone.trainList, picked by SetFightToTraining and read by Fight while training.
    /// </summary>
    private int trainingIndex;
    public bool hasLearntUpgrade = false;
    public bool hasLearntTraining = false;
    #endregion

    #region Initialize (specific initialize step that goes very early)
    /// <summary>
    /// _Singleton is assigned before OnInitialize runs. Code reached during initialization that
    /// reads Singleton therefore gets this same instance and does not start a second construction.
    /// The debug zone setup runs only once the managers exist.
    /// </summary>
    public static Profile Singleton {
        get {
            if (_Singleton == null) {
                _Singleton = new Profile();
                _Singleton.OnInitialize();
                if (DebugProfile.isEnable) {
                    DebugProfile.LevelForZone(0);
                }
            }
            return _Singleton;
        }
        set {
            _Singleton = value;
        }
    }

    /// <summary>
    /// Replaces every manager with a fresh instance, so earlier unit, item and tutorial state on
    /// this object is discarded.
    /// </summary>
    public void Initialize () {
        OnInitialize();
    }

    /// <summary>
    /// Also sets the player unit's icon to the same default that SetSonnyIcon uses for tree T1.
    /// </summary>
    void OnInitialize () {
        KJCanary.EnableSoundEffects();
        abilityManager = new AbilityManager();
        itemManager = new ItemManager();
        unitManager = new UnitManager();
        globalManager = new GlobalManager();
        tutorialManager = new TutorialManager();
        storyManager = new StoryManager();
        KJSingleton<AbilityTreePool>.Initialize();
        KJSingleton<UnitPool>.Singleton.unitList[0].icon = "UnitSonny2";
    }
    #endregion

    #region Facade (most common Profile function calls)
    /// <summary>
    /// Called from UnitProfile.LevelUp when the player unit levels. AbilityPoints is static and
    /// writes to the Singleton instance, while abilityPointsMax writes to this object.
    /// </summary>
    public void LevelUp () {
        AbilityPoints++;
        abilityPointsMax++;
    }

    /// <summary>
    /// When the current zone is behind the furthest zone, this only logs an error. Otherwise it
    /// jumps to the frontier fight and sets the comic panel before fading, so the Comic scene can
    /// read it.
    /// </summary>
    public void LoadToNextFight () {
        if (Singleton.HasClearedZone) {
            UnityEngine.Debug.LogError("Farming not implemented");
        } else {
            Singleton.SetFightToCurrent();
            globalManager.comicPanel = "Comic1";
            KJSingleton<KJCore>.Singleton.FadeToScene("Comic");
        }
    }

    private void GoToCombat () {
        KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Combat");
    }
    #endregion

    #region Core (extra Profile functions)
    /// <summary>
    /// Clears only the learnt flags and the tutorial and story progress; zones, gold, units and
    /// skill trees stay as they are.
    /// </summary>
    public void Reset () {
        hasLearntUpgrade = false;
        hasLearntTraining = false;
        tutorialManager.Reset();
        storyManager.Reset();
    }

    public void Save () {
        DataController.Save(this);
    }

    /// <summary>
    /// DataController must fill the fields first, because the icon depends on the loaded ability
    /// levels and the frame rate on the loaded fps.
    /// </summary>
    public void Load () {
        DataController.Load(this);
        //this is a rare place where directly call SetSonnyIcon is allowed since we need it for load
        SetSonnyIcon();
        Application.targetFrameRate = Singleton.fps;
    }

    /// <summary>
    /// Sums DisplayLevel over the abilities of trees T1 to T6 and gives the icon to the tree with
    /// the strictly highest sum above 2. Ties keep the earlier tree, and if no tree passes 2 the
    /// icon is left unchanged. Example: T1 sums to 3 and T4 to 5; T1 sets "UnitSonny2" and raises
    /// the bar to 3, then T4 beats it and sets "Sonny4". Each of the six keys must exist in
    /// dicAbilityTree.
    /// </summary>
    public void SetSonnyIcon () {
        int highestLevel = 2;
        for (int treeIndex = 1; treeIndex < 7; treeIndex++) {
            var tree = KJSingleton<AbilityTreePool>.Singleton.dicAbilityTree["T" + treeIndex];
            int treeLevel = 0;
            for (int i = 0; i < tree.abilityList.Count; i++) {
                Ability ability = tree.abilityList[i];
                treeLevel += ability.DisplayLevel;
            }
            if (treeLevel > highestLevel) {
                highestLevel = treeLevel;
                if (treeIndex == 1) {
                    KJSingleton<UnitPool>.Singleton.unitList[0].icon = "UnitSonny2";
                } else {
                    KJSingleton<UnitPool>.Singleton.unitList[0].icon = "Sonny" + treeIndex;
                }
            }
        }
    }

    /// <summary>
    /// SkillTree is never empty, so index 0 always exists; names are joined with commas.
    /// </summary>
    public string TreesString () {
        string result = KJSingleton<AbilityTreePool>.Singleton.dicAbilityTree[SkillTree[0]].name;
        for (int i = 1; i < SkillTree.Count; i++) {
            result = result + "," + KJSingleton<AbilityTreePool>.Singleton.dicAbilityTree[SkillTree[i]].name;
        }
        return result;
    }

    /// <summary>
    /// Expects at least one active ability id, because idList[0] is read before the loop.
    /// </summary>
    public string AbilitysString () {
        string[] idList = abilityManager.ActiveAbilityCollection.idList;
        string result = idList[0];
        for (int i = 1; i < idList.Length; i++) {
            result = result + "," + idList[i];
        }
        return result;
    }

    public void ShowRateMe (bool isVictory) {
    }

    /// <summary>
    /// Example: ["T1","T3"] becomes "T1#ABG#T3", which DecodeSkillTree splits on the same
    /// separator.
    /// </summary>
    public string EncodeSkillTree() {
        string result = string.Empty;
        for (int i = 0; i < SkillTree.Count; i++) {
            result += SkillTree[i];
            if (i != SkillTree.Count - 1) {
                result += "#ABG#";
            }
        }
        return result;
    }

    /// <summary>
    /// HaveLearn reads SkillTree, which puts "T1" back into the list just cleared on its first
    /// call. T1 therefore always comes first and is not counted among the three added ids, and
    /// repeated ids are skipped. Example: "T2#ABG#T3" gives [T1,T2,T3], and "T1#ABG#T2" gives
    /// [T1,T2].
    /// </summary>
    public void DecodeSkillTree(string decodeString) {
        string[] treeIDs = decodeString.Split(new string[] {"#ABG#"}, StringSplitOptions.None);
        _skillTrees.Clear();
        int count = 3; // max skilltree number
        foreach (string treeID in treeIDs) {
            if (!HaveLearn(treeID) && count > 0) {
                _skillTrees.Add(treeID);
                count--;
            }
        }
    }

    /// <summary>
    /// Reading this property changes state: an empty list receives "T1" first.
    /// </summary>
    public List<string> SkillTree {
        get {
            if (_skillTrees.Count == 0) {
                _skillTrees.Add("T1");
            }
            return _skillTrees;
        }
    }

    /// <summary>
    /// Linear search through SkillTree, so calling it while the list is empty inserts "T1".
    /// </summary>
    public bool HaveLearn (string treeID) {
        foreach (string learntTreeID in SkillTree) {
            if (treeID == learntTreeID) {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Properties
    /// <summary>
    /// zoneId is bounded by KJMath.Cap to 0..8 in place before it is used as an index, so a bad
    /// saved value is corrected on its first read.
    /// </summary>
    public Zone Zone {
        get {
            KJMath.Cap(ref zoneId, 0, 8);
            return KJSingleton<ZonePool>.Singleton.zoneList[zoneId];
        }
    }

    public Fight Fight {
        get {
            if (globalManager.isTraining) {
                return Zone.trainList[trainingIndex];
            } else {
                return Zone.fightList[fightId];
            }
        }
    }

    /// <summary>
    /// Example: a furthest zone with level 10 whose furthest fight has levelOffset 2 gives 12.
    /// </summary>
    public int MaxZoneLevel {
        get {
            Zone z = KJSingleton<ZonePool>.Singleton.zoneList[zoneMaxId];
            return z.level + z.fightList[fightMaxId].levelOffset;
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||. The result is true when zoneMaxId is above 2, or zoneMaxId
    /// is 2 and fightMaxId is above 3. Example: (2,4) is true, (2,3) is false, and (3,0) is true.
    /// </summary>
    public bool CanUseEvo {
        get {
            if ((zoneMaxId > 1) && (fightMaxId > 3) || (zoneMaxId > 2)) {
                return true;
            }
            return false;
        }
    }

    public void SetFightToCurrent () {
        zoneId = zoneMaxId;
        fightId = fightMaxId;
        globalManager.isTraining = false;
    }

    /// <summary>
    /// trainingIndex is chosen from the current Zone before the flag flips, so Fight then reads a
    /// valid training entry. One training count is spent, and the count never drops below zero.
    /// </summary>
    public void SetFightToTraining () {
        trainingIndex = KJDice.TrueRandomIndexOf(Zone.trainList);
        DecreaseStar();
        globalManager.isTraining = true;
    }

    private void DecreaseStar() {
        if (trainingCount > 0) {
            trainingCount--;
        }
    }

    public int Star {
        get {
            return trainingCount;
        }
    }

    /// <summary>
    /// True only while the current zone is behind the furthest zone reached.
    /// </summary>
    public bool HasClearedZone {
        get {
            return (zoneId < zoneMaxId);
        }
    }

    /// <summary>
    /// Progress moves only from the frontier fight. If a fight remains in the zone, the next fight
    /// becomes the frontier. Otherwise, if a zone remains, the next zone starts at fight 0 and the
    /// shop items are reset. From the last fight of the last zone nothing changes. Example:
    /// Zone.Length 5 with fightId and fightMaxId both 4 moves on to the next zone.
    /// </summary>
    public void IncreaseProgress () {
        if (zoneId == zoneMaxId) {
            if ((fightId == fightMaxId) && (fightId < Zone.Length - 1)) {
                    fightId++;
                    fightMaxId++;
            } else if ((fightId == fightMaxId) && (zoneId < KJSingleton<ZonePool>.Singleton.Length - 1)) {
                zoneId++;
                zoneMaxId++;
                fightId = 0;
                fightMaxId = 0;
                itemManager.ResetShopItem();
            }
        }
        AddNewAbility();
    }

    public void AddNewAbility () {
    }

    public UnitData _unitData {
        get {
            return UnitDataFor(PlayerUnitProfile);
        }
    }

    /// <summary>
    /// Builds a new array on each read, so callers can change it freely.
    /// </summary>
    public UnitData[] UnlockedUnits {
        get {
            List<UnitProfile> unitPList = unitManager.UnlockedUnits;
            UnitData[] tList = new UnitData[unitPList.Count];
            for (int i = 0; i < unitPList.Count; i++) {
                tList[i] = UnitDataFor(unitPList[i]);
            }
            return tList;
        }
    }

    public UnitData[] CombatUnitDataArray {
        get {
            List<UnitProfile> units = unitManager.ActiveUnits;
            UnitData[] tList = new UnitData[units.Count];
            for (int i = 0; i < units.Count; i++) {
                tList[i] = UnitDataFor(units[i]);
            }
            return tList;
        }
    }

    /// <summary>
    /// Starts from a copy of the unit's base data, sets the level and adds the flat equipment
    /// bonuses. Element power and defense are assigned from the equipment rather than added, and
    /// every equipment element key must already exist in finalData.elementDict. Every caller here
    /// keeps applyCharacterFactor true, so globalStatFactor is 0.5. CalibrateStats runs last so it
    /// sees every change.
    /// </summary>
    private UnitData UnitDataFor (UnitProfile unitProfile, bool applyCharacterFactor = true) {
        UnitData finalData = new UnitData();
        finalData.CopyFrom(unitProfile.unitData);
        //start with level stats
        finalData.level = unitProfile.level;
        //get equipment 
        ItemCollection equipmentBonus = unitProfile.equipment;
        finalData.powerFlat += equipmentBonus.Power;
        finalData.speedFlat += equipmentBonus.Speed;
        finalData.defenseFlat += equipmentBonus.Defense;
        finalData.lifeFlat += equipmentBonus.Vitality;
        if (applyCharacterFactor) {
            finalData.globalStatFactor = 0.5f;
        }
        finalData.hit += equipmentBonus.HitFlat;
        finalData.crit += equipmentBonus.CritFlat;
        finalData.itemMechanics = equipmentBonus.Mechanics;
        Dictionary<Sonny.Element, ElementData> equipmentElements = equipmentBonus.ElementDict;
        foreach (KeyValuePair<Sonny.Element, ElementData> entry in equipmentElements) {
            finalData.elementDict[entry.Key].power = entry.Value.power;
            finalData.elementDict[entry.Key].defense = entry.Value.defense;
        }

        // CHARACTER SPECIFIC CODES
        if (unitProfile == PlayerUnitProfile) {
            // Only the player profile, matched by reference, receives the active ability ids.
            finalData.abilityIdList = abilityManager.ActiveAbilityCollection.idList;
        }
        finalData.CalibrateStats();
        return finalData;
    }
    #endregion

    #region Getters & Setters
    public int Gold {
        get {return _Gold;}
        set {_Gold = value;}
    }

    /// <summary>
    /// Reads through Singleton rather than this instance.
    /// </summary>
    public UnitProfile UnitByIndex (int index) {
        return Singleton.unitManager.AllUnits[index];
    }

    /// <summary>
    /// The player is always the first unit in AllUnits.
    /// </summary>
    public static UnitProfile PlayerUnitProfile {
        get {return Singleton.unitManager.Player;}
    }
    
    public static GlobalManager Global {
        get {return Singleton.globalManager;}
    }

    public static ItemCollection Equipment {
        get {return PlayerUnitProfile.equipment;}
    }

    public static ItemCollection Inventory {
        get {return Singleton.itemManager.Inventory;}
    }

    public static int Level {
        get {return PlayerUnitProfile.level;}
    }

    public static int AbilityPoints {
        get {return Singleton.abilityPoints;}
        set {Singleton.abilityPoints = value;}
    }
    #endregion
}
