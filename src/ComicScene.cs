using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Comic scene: shows the page named by globalManager.comicPanel (a ComicPanel prefab), plays
/// its music, and after its terminateTime or a tap moves on to its next page or its end scene.
/// With playAllComic set (Settings) every page plays in story order and the scene returns to the map.
/// </summary>
public class ComicScene : MonoBehaviour
{
    [SerializeField]
    Transform holder;

    ComicPanel panel;
    List<string> order;

    void Start()
    {
        if (Profile.Global.playAllComic)
        {
            order = ComicOrder();
            Show(order[0]);
        }
        else
        {
            Show(Profile.Global.comicPanel);
        }
    }

    /// <summary>
    /// The opening comic, each zone's start and end comic, then the ending.
    /// </summary>
    static List<string> ComicOrder()
    {
        List<string> list = new List<string>();
        list.Add("Comic1");
        foreach (Zone zone in KJSingleton<ZonePool>.Singleton.zoneList)
        {
            foreach (string id in new string[] { zone.start_comic_id, zone.end_comic_id })
            {
                if (id != "NULL" && !list.Contains(id)) list.Add(id);
            }
        }
        if (!list.Contains("EndZone1")) list.Add("EndZone1");
        return list;
    }

    void Show(string comicId)
    {
        if (panel != null)
        {
            Destroy(panel.gameObject);
        }
        Profile.Global.comicPanel = comicId;
        panel = (Instantiate(Resources.Load(comicId)) as GameObject).GetComponent<ComicPanel>();
        panel.transform.SetParent(holder, false);

        if (panel.audioName.Length > 0)
        {
            KJCanary.PlayRenderedMusic(panel.audioName);
        }
        if (panel.ambientName.Length > 0)
        {
            KJCanary.Singleton.StopBGMusic();
            KJCanary.Singleton.PlayBGMusic(panel.ambientName);
        }
        KJTime.Add(Next, panel.terminateTime, 1);
    }

    public void OnTap()
    {
        Next();
    }

    void Next()
    {
        // Only once per page: the page is dropped when the scene is left.
        if (panel == null)
            return;
        KJTime.Remove(Next);

        string nextId = panel.nextComicId;
        if (order != null)
        {
            int i = order.IndexOf(Profile.Global.comicPanel) + 1;
            nextId = i < order.Count ? order[i] : "NULL";
        }
        if (nextId != "NULL")
        {
            Show(nextId);
            return;
        }

        ComicPanel last = panel;
        panel = null;
        if (order != null)
        {
            Profile.Global.playAllComic = false;
            KJSingleton<KJCore>.Singleton.FadeToScene("Map");
        }
        else if (last.checkForFightStart && Profile.Singleton.Fight.startScript != null)
        {
            // As MenuScene.OnPressPlay: the fight's start story, then the fight.
            Profile.Global.GoToStoryScene(Profile.Singleton.Fight.startScript, GoToCombat);
        }
        else if (last.checkForFightStart)
        {
            GoToCombat();
        }
        else
        {
            KJSingleton<KJCore>.Singleton.FadeToScene(last.endScene);
        }
    }

    void GoToCombat()
    {
        Resources.UnloadUnusedAssets();
        KJCanary.Singleton.StopBGMusic();
        KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Combat");
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            OnTap();
        }
    }
}
