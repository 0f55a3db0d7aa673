using System.Collections.Generic;

/// <summary>
/// One area of the world map: its fights in order, the training fights, its art and comics
/// ("NULL" when a zone has no comic).
/// </summary>
public class Zone
{
    public string name;
    public int level;
    public List<Fight> fightList = new List<Fight>();
    public List<Fight> trainList = new List<Fight>();
    public string GroundIcon;
    public string SkyIcon;
    public string MidIcon = string.Empty;
    public string start_comic_id = "NULL";
    public string end_comic_id = "NULL";

    public int Length
    {
        get { return fightList.Count; }
    }
}
