using System.Collections.Generic;
using Sonny;

/// <summary>
/// Every kind of unit by id: the party (S1, the player, first; then S2, E1, E2, E3), the War
/// Lizard, and four enemies per zone z in 1..10: "Z{z}_A", "Z{z}_B", "Z{z}_MINI" and "Z{z}_BOSS".
/// Stats are calibrated at level 1; DataFor gives a copy at a fight's level.
/// </summary>
public class UnitPool : KJSingleton<UnitPool>
{
    public Dictionary<string, UnitData> unitDic = new Dictionary<string, UnitData>();
    public List<UnitData> unitList = new List<UnitData>();

    // id|name|icon|type (N, M mini-boss, B boss, A ally)|power|defense|speed|life (ratings in
    // tenths)|abilities|sound (F flesh, M metal, B beast)|tip
    static readonly string[] units = {
        "S1|Sonny|UnitSonny2|A|36|24|20|60|SP_STRIKE;SP_REGENERATE;SP_BASH|F|",
        "S2|Darkara|UnitZPCI|A|22|20|22|30|A_SLASH;A_CLEAVE;A_MEND|F|",
        "E1|Rook|UnitE1|A|24|18|24|28|A_SHOT;A_CLEAVE;A_NOVA|F|",
        "E2|Wren|UnitE2|A|20|24|18|34|A_SLASH;A_MEND;A_NOVA|M|",
        "E3|Vesper|UnitE3|A|26|16|22|26|A_SHOT;A_MEND;A_CLEAVE|F|",
        "SALAMANDER|War Lizard|UnitSalamander|B|13|12|9|25|Z4_SCORCH;Z4_FLAMEJET;Z4_MELTDOWN;G_ENRAGE|B|The War Lizard is immune to fire.",
    };

    // per zone: enemy word|strike;special;super|boss name|sound|boss tip
    static readonly string[] zones = {
        "Patient|ZPCI_SHOT;ZPCI_BURST;ZPCI_ORBITAL|Subject Zero|M|Subject Zero calls down an orbital strike once its focus is full.",
        "Strand|Z2_PINCH;Z2_TIDE;Z2_MAELSTROM|Vileclaw|B|Vileclaw grows stronger when hurt: finish it quickly.",
        "Jungle|Z3_MAUL;Z3_SPORES;Z3_OVERGROWTH|Tera Matriarch|B|The Matriarch's spores hit hardest on the wounded.",
        "Factory|Z4_SCORCH;Z4_FLAMEJET;Z4_MELTDOWN|Foreman Krell|M|Krell's flame jets hit hard; fire resistance blunts them.",
        "Forest|Z5_LASH;Z5_BRAMBLE;Z5_WILDGROWTH|The Hidden One|B|The Hidden One drains life with its brambles.",
        "Lab|Z6_ZAP;Z6_ARC;Z6_TESLA|Angel of Light|M|The Angel of Light's arcs can strike twice as hard.",
        "Keep|Z7_REND;Z7_CURSE;Z7_HAUNT|The Ghost Baron|F|The Ghost Baron's curse feeds on your health.",
        "Stronghold|ZPCI_SHOT;ZPCI_BURST;ZPCI_ORBITAL|Leon the Inquisitor|M|Leon the Inquisitor's burst hits hardest on the wounded.",
        "Ashen|Z9_CINDER;Z9_ASHSTORM;Z9_CATACLYSM|Ash Tyrant|B|The Ash Tyrant's ash storm grows fiercer when it is hurt.",
        "Apex|Z9_CINDER;Z9_ASHSTORM;Z9_CATACLYSM|Apex Sovereign|M|The Apex Sovereign is the strongest foe of all.",
    };

    // role id|name after the zone word|type|power|defense|speed|life|abilities (#0 strike, #1 special,
    // #2 super)|tip (a boss gives its zone's)
    static readonly string[] roles = {
        "A|Drone|N|8|6|8|8|G_STRIKE;#1|Drones fall fast: clear them first to cut the damage you take.",
        "B|Brute|N|10|8|10|10|#0;#1;G_MEND|Brutes mend their allies: strike them down before the others.",
        "MINI|Champion|M|12|10|10|20|#0;#1;G_ENRAGE|A Champion hits twice as hard below half health: heal before you finish it.",
        "BOSS||B|11|12|10|25|#0;#1;#2;G_ENRAGE|",
    };

    protected override void OnInitialize()
    {
        foreach (string row in units)
        {
            Add(row);
        }
        unitDic["SALAMANDER"].elementDict[Element.Fire].defense = 100;

        for (int z = 1; z <= zones.Length; z++)
        {
            string[] zone = zones[z - 1].Split('|');
            string[] set = zone[1].Split(';');
            foreach (string roleRow in roles)
            {
                string[] role = roleRow.Split('|');
                bool isBoss = role[2] == "B";
                string id = "Z" + z + "_" + role[0];
                string abilities = role[7].Replace("#0", set[0]).Replace("#1", set[1]).Replace("#2", set[2]);
                Add(id + "|" + (isBoss ? zone[2] : zone[0] + " " + role[1]) + "|" + id + "|" + role[2] + "|"
                    + role[3] + "|" + role[4] + "|" + role[5] + "|" + role[6] + "|" + abilities + "|" + zone[3]
                    + "|" + (isBoss ? zone[4] : role[8]));
            }
        }
    }

    void Add(string row)
    {
        string[] cols = row.Split('|');
        UnitData data = new UnitData();
        data.UDID = cols[0];
        data.name = cols[1];
        data.icon = cols[2];
        data.unitType = (UnitData.UnitType)"NMBA".IndexOf(cols[3]);
        data.powerBase = int.Parse(cols[4]) / 10f;
        data.defenseBase = int.Parse(cols[5]) / 10f;
        data.speedBase = int.Parse(cols[6]) / 10f;
        data.lifeBase = int.Parse(cols[7]) / 10f;
        data.abilityIdList = cols[8].Split(';');
        data.soundHit = (UnitData.HitSound)"FMB".IndexOf(cols[9]);
        data.soundDeath = (UnitData.DeathSound)"FMB".IndexOf(cols[9]);
        if (cols[10] != string.Empty)
        {
            data.tip.Add(cols[10]);
        }
        // Bosses are drawn larger, so they stand higher.
        if (data.unitType == UnitData.UnitType.Boss)
        {
            data.yGraphicOffset = 30;
        }
        data.CalibrateStats();
        unitDic.Add(data.UDID, data);
        unitList.Add(data);
    }

    /// <summary>
    /// A copy of the unit's data calibrated at the given level, e.g. an enemy at its fight's Level.
    /// </summary>
    public UnitData DataFor(string id, int level)
    {
        UnitData data = new UnitData();
        data.CopyFrom(unitDic[id]);
        data.level = level;
        data.CalibrateStats();
        return data;
    }
}
