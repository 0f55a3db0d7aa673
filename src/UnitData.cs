using System.Collections.Generic;
using Sonny;

/// <summary>
/// The stats of one kind of unit (UnitPool) or of one party member at its level with its gear
/// (Profile.UnitDataFor). CalibrateStats turns level, base ratings and flat bonuses into each
/// stat's Final value.
/// </summary>
public class UnitData
{
    public enum UnitType { Normal, MiniBoss, Boss, Ally }
    // The names are also the sound effects played when the unit is hit and when it dies.
    public enum HitSound { HitFlesh, HitMetal, HitBeast }
    public enum DeathSound { DeathFlesh, DeathMetal, DeathBeast }

    /// <summary>
    /// One derived stat. Final is its value; a pool such as a unit's HP also keeps its current value.
    /// </summary>
    public class Stat
    {
        public float Final;
        public float current;
        public float max { get { return Final; } }
        public float Percent { get { return current / Final; } }
    }

    #region Variables
    public string UDID;
    public string name;
    public string icon;
    public UnitType unitType;
    public List<string> tip = new List<string>();
    public string[] abilityIdList = new string[0];

    public int level = 1;
    // Ratings per level: 1 is an ordinary enemy's.
    public float powerBase = 1, defenseBase = 1, speedBase = 1, lifeBase = 1;
    public float powerFlat, speedFlat, defenseFlat, lifeFlat;
    // Scales the level-based part of every stat; the party uses 0.5 and makes it up with gear.
    public float globalStatFactor = 1;
    // Percent.
    public float hit = 90, crit = 5;
    public List<AbilityMechanic> itemMechanics = new List<AbilityMechanic>();
    public Dictionary<Element, ElementData> elementDict = new Dictionary<Element, ElementData>();

    public float xGraphicOffset, yGraphicOffset;
    public HitSound soundHit;
    public DeathSound soundDeath;

    public Stat Power = new Stat(), Defense = new Stat(), Speed = new Stat(), Life = new Stat();
    #endregion

    public UnitData()
    {
        foreach (Element element in System.Enum.GetValues(typeof(Element)))
        {
            elementDict.Add(element, new ElementData());
        }
    }

    /// <summary>
    /// Copies every value; the element entries and mechanic list become the copy's own, so bonuses
    /// added to the copy leave the source alone.
    /// </summary>
    public void CopyFrom(UnitData data)
    {
        UDID = data.UDID;
        name = data.name;
        icon = data.icon;
        unitType = data.unitType;
        tip = data.tip;
        abilityIdList = data.abilityIdList;
        level = data.level;
        powerBase = data.powerBase;
        defenseBase = data.defenseBase;
        speedBase = data.speedBase;
        lifeBase = data.lifeBase;
        powerFlat = data.powerFlat;
        speedFlat = data.speedFlat;
        defenseFlat = data.defenseFlat;
        lifeFlat = data.lifeFlat;
        globalStatFactor = data.globalStatFactor;
        hit = data.hit;
        crit = data.crit;
        itemMechanics = new List<AbilityMechanic>(data.itemMechanics);
        foreach (KeyValuePair<Element, ElementData> pair in data.elementDict)
        {
            elementDict[pair.Key].power = pair.Value.power;
            elementDict[pair.Key].defense = pair.Value.defense;
        }
        xGraphicOffset = data.xGraphicOffset;
        yGraphicOffset = data.yGraphicOffset;
        soundHit = data.soundHit;
        soundDeath = data.soundDeath;
        Power.Final = data.Power.Final;
        Defense.Final = data.Defense.Final;
        Speed.Final = data.Speed.Final;
        Life.Final = data.Life.Final;
    }

    /// <summary>
    /// Each stat is rating x (a level curve) x globalStatFactor plus the flat bonus; each point of
    /// flat life (vitality) gives 2 HP. Example: an ordinary enemy at level 5 has 26 power and 80 HP.
    /// </summary>
    public void CalibrateStats()
    {
        float factor = globalStatFactor;
        Power.Final = powerBase * (6 + 4 * level) * factor + powerFlat;
        Defense.Final = defenseBase * (4 + 2 * level) * factor + defenseFlat;
        Speed.Final = speedBase * (10 + level) * factor + speedFlat;
        Life.Final = lifeBase * (30 + 10 * level) * factor + lifeFlat * 2;
    }
}
