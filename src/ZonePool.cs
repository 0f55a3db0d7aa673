using System.Collections.Generic;

/// <summary>
/// The ten zones of the world map. Each zone has five fights (the third a mini-boss, the last a
/// boss) and two training fights; enemies are the UnitPool ids "Z{n}_A", "Z{n}_B", "Z{n}_MINI",
/// "Z{n}_BOSS" of zone n (1-based) and SALAMANDER.
/// </summary>
public class ZonePool : KJSingleton<ZonePool>
{
    public List<Zone> zoneList = new List<Zone>();

    public int Length
    {
        get { return zoneList.Count; }
    }

    protected override void OnInitialize()
    {
        string[] names = { "Patient Zero", "The Silver Strand", "Tera Jungle", "Firewell Factory", "The Hidden Forest",
            "Thunder Labs", "Blackhall Keep", "ZPCI Stronghold", "Ashen Wastes", "Apex Core" };
        for (int i = 0; i < names.Length; i++)
        {
            Zone zone = new Zone();
            zone.name = names[i];
            zone.level = 1 + 3 * i;
            zone.GroundIcon = "Ground" + (i + 1);
            zone.SkyIcon = "Sky" + (i + 1);
            if (i % 2 == 1) zone.MidIcon = "Mid" + (i + 1);
            // Zones 1..8 are unlocked by a zone change: the World plays their start comic once
            // (zone 0 starts with "Comic1"; zone 9 only marks the game as beaten).
            if (i >= 1 && i <= 8) zone.start_comic_id = "StartZone" + i;
            string p = "Z" + (i + 1) + "_";
            // '#' stands for the zone's prefix; '|' separates waves.
            // Sonny fights Patient Zero alone: one enemy a wave there.
            string pair = i == 0 ? "#A" : "#A,#B";
            AddFight(zone, zone.fightList, p, 0, i == 0 ? "#A" : "#A|#A,#B");
            AddFight(zone, zone.fightList, p, 0, pair + "|#B");
            // Firewell Factory's mini-boss is the War Lizard.
            AddFight(zone, zone.fightList, p, 1, i == 3 ? "#A,#B|SALAMANDER" : pair + "|#MINI").hasMiniBoss = true;
            AddFight(zone, zone.fightList, p, 1, pair + "|" + pair);
            AddFight(zone, zone.fightList, p, 2, pair + "|#BOSS").hasBigBoss = true;
            AddFight(zone, zone.trainList, p, 0, "#A,#B");
            AddFight(zone, zone.trainList, p, 0, "#B,#B");
            zoneList.Add(zone);
        }

        // Stories: the opening, each ally joining, the first and the last boss. Profile.Zone never
        // goes past zone 8, so beating its boss (zoneMaxId 9) ends the game.
        zoneList[0].fightList[0].startScript = "Z1_0_1";
        zoneList[0].fightList[4].endScript = "Z1_4_1";
        zoneList[1].fightList[1].endScript = "Z2_1_1";
        zoneList[2].fightList[0].startScript = "Z3_0_1";
        zoneList[4].fightList[0].startScript = "Z5_0_1";
        zoneList[6].fightList[0].startScript = "Z7_0_1";
        zoneList[8].fightList[4].endScript = "Z9_4_1";
    }

    Fight AddFight(Zone zone, List<Fight> list, string prefix, int levelOffset, string waves)
    {
        Fight fight = new Fight();
        fight.zone = zone;
        fight.levelOffset = levelOffset;
        foreach (string w in waves.Split('|'))
        {
            Fight.Wave wave = new Fight.Wave();
            wave.unitIdList.AddRange(w.Replace("#", prefix).Split(','));
            fight.waveList.Add(wave);
        }
        list.Add(fight);
        return fight;
    }
}
