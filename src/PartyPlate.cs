using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One unit of the party: name, level and XP. On the Party scene a press moves the unit into or out
/// of the active party; on the Victory scene it shows the XP just gained.
/// </summary>
public class PartyPlate : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text levelText;
    [SerializeField]
    Text xpText;
    [SerializeField]
    GameObject activeMark;

    public KJ.VoidDelegate refreshDelegate;
    public int index;

    UnitProfile unitProfile;
    bool isVictory;
    float xpGain;

    public void Deploy(UnitProfile unitProfile, bool isVictory)
    {
        this.unitProfile = unitProfile;
        this.isVictory = isVictory;
        icon.sprite = Resources.Load<Sprite>("Unit/" + unitProfile.unitData.icon);
        nameText.text = unitProfile.unitData.name;
        Refresh();
    }

    /// <summary>
    /// xpGain is what the unit is about to gain; the plate is built before the gain is applied.
    /// </summary>
    public void DeployWithXP(UnitProfile unitProfile, float xpGain)
    {
        this.xpGain = xpGain;
        Deploy(unitProfile, true);
    }

    public void Refresh()
    {
        levelText.text = "LV " + unitProfile.level;
        if (isVictory)
        {
            xpText.text = "+" + xpGain + " XP";
        }
        else
        {
            xpText.text = "XP " + Mathf.FloorToInt(unitProfile.xp) + "/" + Mathf.FloorToInt(unitProfile.MaxXP);
        }
        activeMark.SetActive(unitProfile.isActive);
    }

    /// <summary>
    /// The player always fights, so only the other units change sides; SetUnitActive drops
    /// another unit when three are already active.
    /// </summary>
    public void OnPress()
    {
        if (isVictory || unitProfile == Profile.PlayerUnitProfile)
            return;

        if (unitProfile.isActive)
        {
            Profile.Singleton.unitManager.SetUnitInactive(unitProfile);
        }
        else
        {
            Profile.Singleton.unitManager.SetUnitActive(unitProfile);
        }
        refreshDelegate();
    }

    public void SetX(float x)
    {
        KJMath.SetX(transform, x);
    }

    public void SetY(float y)
    {
        KJMath.SetY(transform, y);
    }
}
