using System.Collections.Generic;

/// <summary>
/// The player's six ability trees, "T1" to "T6", one per element; each lists the player abilities
/// of its set (UDID prefix) with the points spent on them.
/// </summary>
public class AbilityTreePool : KJSingleton<AbilityTreePool>
{
    public class AbilityTree
    {
        public string treeID;
        public string name;
        public List<Ability> abilityList = new List<Ability>();
    }

    static readonly string[] names = { "Physical", "Fire", "Frost", "Lightning", "Nature", "Shadow" };
    static readonly string[] prefixes = { "SP_", "SF_", "SI_", "SL_", "SN_", "SS_" };

    public Dictionary<string, AbilityTree> dicAbilityTree = new Dictionary<string, AbilityTree>();
    // The tree the ability tree screen shows.
    public string treeID = "T1";

    protected override void OnInitialize()
    {
        for (int i = 0; i < names.Length; i++)
        {
            AbilityTree tree = new AbilityTree();
            tree.treeID = "T" + (i + 1);
            tree.name = names[i];
            foreach (AbilityData data in AbilityPool.Singleton.abilityDataList)
            {
                if (data.UDID.StartsWith(prefixes[i]))
                {
                    tree.abilityList.Add(new Ability(data, null, 0));
                }
            }
            dicAbilityTree.Add(tree.treeID, tree);
        }
    }

    /// <summary>
    /// Takes every point back and shows the first tree, as for a fresh profile.
    /// </summary>
    public void Reset()
    {
        foreach (AbilityTree tree in dicAbilityTree.Values)
        {
            foreach (Ability ability in tree.abilityList)
            {
                ability.level = 0;
            }
        }
        treeID = "T1";
    }

    public Ability Find(string udid)
    {
        foreach (AbilityTree tree in dicAbilityTree.Values)
        {
            Ability ability = tree.abilityList.Find(a => a.UDID == udid);
            if (ability != null) return ability;
        }
        return null;
    }

    /// <summary>
    /// Points spent on the ability; 0 for one that no tree holds.
    /// </summary>
    public int LevelOf(string udid)
    {
        Ability ability = Find(udid);
        return ability == null ? 0 : ability.level;
    }
}
