/*
 * Controls the shop scene. On Start it records Shop as the save scene and sets up the shop panel,
 * the item store and the cash label. The tab handlers page the item store, and Back or Escape
 * fades to the Map scene. VItemStore reads currentCharIndex to choose the unit that shop equips go
 * to.
 */
using UnityEngine;

using UnityEngine.UI;

public class ShopScene : MonoBehaviour 
{
    [SerializeField]
    ShopPanel shopPanel;

    [SerializeField]
    ItemStore itemStore;

    [SerializeField]
    Text gold;

    [SerializeField]
    Text pageText;

    public int currentCharIndex;
    int page = 1;

    void Start() 
    {
        Profile.Singleton.saveScene = "Shop";
        shopPanel.Calibrate();
        itemStore.Calibrate();
        CalibrateGold();
        CalibrateShopName();
    }

    public void CalibrateGold()
    {
        gold.text = "CASH: $" + Profile.Singleton.Gold;
    }

    public void CalibrateShopName()
    {
    }
    
    public void Back() 
    {
        KJCore.Singleton.Transitioner.FadeToScene("Map");
    }

    public void OnTabRightStore()
    {
        itemStore.OnTabRight();
    }

    public void OnTabLeftStore()
    {
        itemStore.OnTabLeft();
    }

   void Update()
   {
       // While a popup is showing, Escape is ignored and the scene stays put.
       if (KJPopUp.Singleton.IsShowing)
           return;

       if (Input.GetKeyUp(KeyCode.Escape))
       {
           Back();
       }
   }
}
