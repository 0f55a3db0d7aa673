/*
 * Fills a pop-up with a unit's name and one entry per ability, then deploys it; OnClose closes it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the abilities a unit fights with (ItemPanel's ability button).
/// </summary>
public class UnitAbilityPopup : KJPopUpContent
{
    [SerializeField]
    Text headerField;
    [SerializeField]
    Text bodyField;

    public static UnitAbilityPopup Deploy(Unit unit)
    {
        UnitAbilityPopup p = KJPopUp.GetNew<UnitAbilityPopup>("UnitAbilityPopup");
        p.headerField.text = unit.name.ToUpper();
        string body = string.Empty;
        for (int i = 0; i < unit.abilityList.Count; i++)
        {
            AbilityData data = unit.abilityList[i].data;
            // Entries after the first start on a new line, and an empty description adds no line,
            // so two abilities give NAME LV n, its text, then NAME LV m.
            body += (i > 0 ? "\n" : string.Empty) + data.name.ToUpper() + " LV " + unit.abilityList[i].DisplayLevel
                + (data.description.Length > 0 ? "\n" + data.description : string.Empty);
        }
        p.bodyField.text = body;
        KJPopUp.Deploy(p);
        return p;
    }

    public void OnClose()
    {
        KJPopUp.Close();
    }
}
