using System.Collections.Generic;

/// <summary>
/// One battle of a zone: its waves of UnitPool ids, its level relative to the zone and the
/// stories played before and after it (null when none).
/// </summary>
public class Fight
{
    public class Wave
    {
        public List<string> unitIdList = new List<string>();
    }

    public Zone zone;
    public int levelOffset;
    public bool hasBigBoss;
    public bool hasMiniBoss;
    public List<Wave> waveList = new List<Wave>();
    public string startScript;
    public string endScript;

    public int Level
    {
        get { return zone.level + levelOffset; }
    }

    /// <summary>
    /// Each enemy gives 10 + 4 per fight level; a mini-boss fight gives half again, a boss fight
    /// double.
    /// </summary>
    public float TotalXP
    {
        get
        {
            float xp = 0;
            foreach (Wave wave in waveList)
            {
                xp += wave.unitIdList.Count * (10 + 4 * Level);
            }
            if (hasBigBoss) return xp * 2f;
            if (hasMiniBoss) return xp * 1.5f;
            return xp;
        }
    }
}
