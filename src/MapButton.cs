using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A zone on the World map: shows the zone's name, or a lock while the zone is beyond the furthest
/// reached, and hands its zone id to the scene when pressed.
/// </summary>
public class MapButton : MonoBehaviour
{
    public delegate void ZoneDelegate(int zoneId);

    [SerializeField]
    Text label;
    [SerializeField]
    GameObject lockHolder;

    int zoneId;
    ZoneDelegate onPress;

    public void SetZoneId(int zoneId, ZoneDelegate onPress)
    {
        this.zoneId = zoneId;
        this.onPress = onPress;
        label.text = KJSingleton<ZonePool>.Singleton.zoneList[zoneId].name;
        lockHolder.SetActive(zoneId > Profile.Singleton.zoneMaxId);
    }

    public void OnPress()
    {
        onPress(zoneId);
    }
}
