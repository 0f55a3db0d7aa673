using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Inventory scene's controller ("Item Controller"): which unit is being equipped (index), its
/// equipment bonuses, the cash label, and the way back to the map.
/// </summary>
public class ItemScene : MonoBehaviour
{
    [SerializeField]
    ItemPanel itemPanel;
    [SerializeField]
    ItemStore itemStore;
    [SerializeField]
    Text gold;
    [SerializeField]
    Text unitName;
    [SerializeField]
    Text stats;

    public int index;

    void Start()
    {
        Profile.Singleton.saveScene = "Inventory";
        itemPanel.Calibrate();
        itemStore.Calibrate();
        CalibrateProfile();
        CalibrateGold();
    }

    /// <summary>
    /// Redraws the selected unit's name, level and the bonuses its equipment gives.
    /// </summary>
    public void CalibrateProfile()
    {
        UnitProfile unit = Profile.Singleton.UnitByIndex(index);
        ItemCollection equipment = unit.equipment;
        unitName.text = unit.unitData.name + "  LV " + unit.level;
        stats.text = "POWER +" + equipment.Power + "\nDEFENSE +" + equipment.Defense
            + "\nSPEED +" + equipment.Speed + "\nVITALITY +" + equipment.Vitality;
    }

    public void CalibrateGold()
    {
        gold.text = "CASH: $" + Profile.Singleton.Gold;
    }

    public void OnPressLeft()
    {
        SelectUnit(index - 1);
    }

    public void OnPressRight()
    {
        SelectUnit(index + 1);
    }

    /// <summary>
    /// Only unlocked units can be picked, as ItemPanel's arrows show.
    /// </summary>
    void SelectUnit(int newIndex)
    {
        index = Mathf.Clamp(newIndex, 0, Profile.Singleton.UnlockedUnits.Length - 1);
        itemPanel.Calibrate();
        CalibrateProfile();
    }

    public void OnTabLeftStore()
    {
        itemStore.OnTabLeft();
    }

    public void OnTabRightStore()
    {
        itemStore.OnTabRight();
    }

    public void Back()
    {
        KJCore.Singleton.Transitioner.FadeToScene("Map");
    }

    void Update()
    {
        if (KJPopUp.Singleton.IsShowing)
            return;

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }
    }
}
