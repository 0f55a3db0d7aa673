using System;

/// <summary>
/// The player's abilities in a profile: the ability grid (ActiveAbilityCollection.idList, the
/// abilities the player fights with) and the save form of the ability trees' levels, which live
/// in AbilityTreePool.
/// </summary>
public class AbilityManager
{
    public class AbilityCollection
    {
        public string[] idList;
    }

    const string TOKEN = "*A*";
    const string TOKEN2 = "*L*";
    const string GRID_TOKEN = "*G*";

    public AbilityCollection ActiveAbilityCollection = new AbilityCollection();

    public AbilityManager()
    {
        ActiveAbilityCollection.idList = new string[] { "SP_STRIKE", "SP_REGENERATE", "SP_BASH" };
    }

    /// <summary>
    /// Every tree ability as UDID*L*level, joined by *A*, trees T1 to T6 in order.
    /// </summary>
    public string EncodeTree()
    {
        string data = string.Empty;
        foreach (AbilityTreePool.AbilityTree tree in KJSingleton<AbilityTreePool>.Singleton.dicAbilityTree.Values)
        {
            foreach (Ability ability in tree.abilityList)
            {
                if (data != string.Empty) data += TOKEN;
                data += ability.UDID + TOKEN2 + ability.level;
            }
        }
        return data;
    }

    /// <summary>
    /// Sets the levels back on the trees; ids no tree holds are skipped.
    /// </summary>
    public void DecodeTree(string decodeString)
    {
        foreach (string entry in decodeString.Split(new string[] { TOKEN }, StringSplitOptions.None))
        {
            string[] pair = entry.Split(new string[] { TOKEN2 }, StringSplitOptions.None);
            Ability ability = KJSingleton<AbilityTreePool>.Singleton.Find(pair[0]);
            if (ability != null)
            {
                ability.level = int.Parse(pair[1]);
            }
        }
    }

    public string EncodeGrid()
    {
        return string.Join(GRID_TOKEN, ActiveAbilityCollection.idList);
    }

    public void DecodeGrid(string decodeString)
    {
        ActiveAbilityCollection.idList = decodeString.Split(new string[] { GRID_TOKEN }, StringSplitOptions.None);
    }
}
