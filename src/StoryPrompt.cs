/*
 * On Start, opens the story popup for storyUID unless the story manager's Check already reports
 * it. This only happens when the profile's zone and max fight both match zone and fight, or when
 * zone is -1.
 */
using UnityEngine;

public class StoryPrompt : MonoBehaviour
{
    [SerializeField]
    string storyUID;

    [SerializeField]
    int zone;

    [SerializeField]
    int fight;

    void Start()
    {
        // && binds tighter than ||, so a zone of -1 skips both the zone and the fight test.
        if (Profile.Singleton.zoneId == zone && Profile.Singleton.fightMaxId == fight || zone == -1)
        {
            if (Profile.Singleton.storyManager.Check(storyUID) == false)
            {
                StoryPopup.Deploy(storyUID, null);
            }
        }
    }
}
