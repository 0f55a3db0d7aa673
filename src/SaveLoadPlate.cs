using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save slot on the Load scene and in the save pop-up: shows the slot's preview (zone, fight,
/// level, cash, or EMPTY) and hands its pick and reset presses to the delegates it was deployed with.
/// </summary>
public class SaveLoadPlate : MonoBehaviour
{
    [SerializeField]
    Text zoneText;
    [SerializeField]
    Text detailText;

    Profile profile;
    KJ.VoidDelegate onPick;
    KJ.VoidDelegate onReset;

    /// <summary>
    /// The profile holds only preview data (DataController.LoadPreview); hasData 0 marks an
    /// unused slot.
    /// </summary>
    public void Deploy(Profile profile, KJ.VoidDelegate onPick, KJ.VoidDelegate onReset)
    {
        this.profile = profile;
        this.onPick = onPick;
        this.onReset = onReset;

        if (profile.hasData == 0)
        {
            zoneText.text = "EMPTY";
            detailText.text = string.Empty;
        }
        else
        {
            zoneText.text = KJSingleton<ZonePool>.Singleton.zoneList[profile.zoneMaxId].name;
            detailText.text = "FIGHT " + (profile.fightMaxId + 1) + "   LEVEL " + profile.level + "   $" + profile.Gold;
        }
    }

    public void OnPick()
    {
        onPick();
    }

    /// <summary>
    /// Deletes the slot's progress keys, then lets the owner rebuild its plates.
    /// </summary>
    public void OnReset()
    {
        DataController.Reset(profile);
        onReset();
    }
}
