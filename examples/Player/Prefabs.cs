// The prefabs the game loads by name (Resources.Load, KJPopUp.GetNew, KJPool entries), as their
// prefab files would hold them; built on first load, as assets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
    public static void Register()
    {
        comics.Clear();
        EngineHost.RegisterPrefab("Canary", Canary);
        Simple("KJTransitioner", typeof(KJTransitioner));
        // Each popup by the name its Deploy asks KJPopUp for: its class name.
        foreach (Type popup in typeof(KJPopUpContent).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(KJPopUpContent))))
        {
            Simple(popup.Name, popup, popup == typeof(StoryPopup) ? StoryPopupSlots : (Action<GameObject>)PopupButtons);
        }
        // Pooled and instantiated views.
        Simple("Credit", typeof(Credit));
        Simple("NumberPopper", typeof(NumberPopper));
        Simple("Projectile", typeof(Projectile));
        Simple("VUnit", typeof(VUnit), go => Scenes.Set(go.GetComponent<VUnit>(), "combatBarPrefab", Build.Prefab("VCombatBar")));
        Simple("VCombatBar", typeof(VCombatBar));
        Simple("PartyPlate", typeof(PartyPlate));
        Simple("Achievement", typeof(Achievement));
        Simple("AchievementView", typeof(AchievementView), go =>
        {
            // The toast's icon and texts sit under the holder that it hides.
            AchievementView view = go.GetComponent<AchievementView>();
            GameObject holder = Build.Object("Holder", go.transform);
            Scenes.Set(view, "holder", holder);
            Scenes.Set(view, "icon", Build.Add<Image>("Icon", holder.transform));
            Scenes.Set(view, "nameField", Build.Add<Text>("Name", holder.transform));
            Scenes.Set(view, "descField", Build.Add<Text>("Desc", holder.transform));
        });
        Simple("VItemPanel", typeof(VItemPanel));
        Simple("VItemStore", typeof(VItemStore));
        Simple("VShopPanel", typeof(VShopPanel));
        // A KJBar segment: a bare graphic.
        Simple("Segment", typeof(Image));
        // Comic pages: the ones the code names and each zone's start and end comic.
        Comic("Comic1", "Map", true, "It all starts here.");
        Comic("EndZone1", "Legend", false, "And so it ends.");
        foreach (Zone zone in KJSingleton<ZonePool>.Singleton.zoneList)
        {
            Comic(zone.start_comic_id, "Map", false, zone.name);
            Comic(zone.end_comic_id, "World", false, zone.name);
        }
    }

    static void Simple(string name, Type component, Action<GameObject> wire = null)
    {
        EngineHost.RegisterPrefab(name, () =>
        {
            GameObject go = Build.Object(name, null, component);
            if (wire != null)
            {
                wire(go);
            }
            return Build.Finish(go);
        });
    }

    // The story popup's left portrait slot is set to the left side (it enters from and leaves to the left).
    static void StoryPopupSlots(GameObject go)
    {
        VStoryCharacter left = Build.Add<VStoryCharacter>("leftCharacter", go.transform);
        Scenes.Set(left, "align", StoryScript.Align.Left);
        Scenes.Set(go.GetComponent<StoryPopup>(), "leftCharacter", left);
    }

    // A popup's button sprites, named after their fields; a message popup's two buttons sit side by side.
    static void PopupButtons(GameObject go)
    {
        KJPopUpContent popup = go.GetComponent<KJPopUpContent>();
        foreach (System.Reflection.FieldInfo f in popup.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Sprite)))
        {
            f.SetValue(popup, Resources.Load<Sprite>(f.Name));
        }
        for (int i = 1; i <= 2 && (popup is StandardPopup || popup is StatInfoPopup); i++)
        {
            KJUIProxy proxy = Build.Add<KJUIProxy>("buttonProxy" + i, go.transform);
            proxy.linkedObject = Build.Object("Button " + i, go.transform);
            proxy.linkedObject.transform.localPosition = new Vector3(i == 1 ? -130f : 130f, 0f, 0f);
            Scenes.Set(popup, "buttonProxy" + i, proxy);
        }
    }

    static readonly HashSet<string> comics = new HashSet<string>();

    // A page: its settings and music, a flash, and one dialogue line that types out and pops in with its voice.
    static void Comic(string id, string endScene, bool startsFight, string line)
    {
        if (id == "NULL" || !comics.Add(id))
        {
            return;
        }
        EngineHost.RegisterPrefab(id, () =>
        {
            ComicPanel page = Build.Add<ComicPanel>(id);
            page.endScene = endScene;
            page.checkForFightStart = startsFight;
            page.audioName = "RadioSong";
            page.ambientName = "BG_Z1";
            Build.Add<ComicFlash>("Flash", page.transform);
            ComicDialog dialog = Build.Object("Dialog", page.transform, typeof(ComicDialog), typeof(ComicTextPopper)).GetComponent<ComicDialog>();
            Scenes.Set(dialog.GetComponent<ComicTextPopper>(), "textVO", id + "_VO");
            Build.Finish(page.gameObject);
            ((Text)Scenes.Get(dialog, "dialogueField")).text = line;
            return page.gameObject;
        });
    }

    static GameObject Canary()
    {
        GameObject go = Build.Object("Canary", null, typeof(KJCanary), typeof(KCSoundData));
        // Rendered music: the map tunes, the radio song and each zone's ambience ("BG_Z" + zone id + 1).
        Scenes.Set(go.GetComponent<KJCanary>(), "renderedClips", Clips(new[] { "Overworld1", "Overworld2", "RadioSong" }
            .Concat(Enumerable.Range(1, KJSingleton<ZonePool>.Singleton.Length).Select(i => "BG_Z" + i))));
        // Sound effects, by the names the code plays, and each comic page's voice.
        Scenes.Set(go.GetComponent<KCSoundData>(), "clips", Clips(new[] { "startgameclick", "SellItem", "EquipItem", "UnequipItem", "NormalClick", "Death" }
            .Concat(Enum.GetNames(typeof(AbilityData.ProjectileSoundType)))
            .Concat(Enum.GetNames(typeof(UnitData.HitSound))).Concat(Enum.GetNames(typeof(UnitData.DeathSound)))
            .Concat(comics.Select(id => id + "_VO"))));
        // Two layered sets that lead to each other, a clip per track each.
        foreach (KJCanary.SetType type in new[] { KJCanary.SetType.Set1, KJCanary.SetType.Set2 })
        {
            KCSet set = go.AddComponent<KCSet>();
            set.type = type;
            set.setsToGoTo = new[] { type == KJCanary.SetType.Set1 ? KJCanary.SetType.Set2 : KJCanary.SetType.Set1 };
            set.clips = ((KJCanary.TrackType[])Enum.GetValues(typeof(KJCanary.TrackType)))
                .Select(t => new KCSet.KCMiniClip { track = t, audioClip = Resources.Load<AudioClip>(type + "_" + t) }).ToArray();
        }
        return Build.Finish(go);
    }

    static AudioClip[] Clips(IEnumerable<string> names)
    {
        return names.Select(n => Resources.Load<AudioClip>(n)).ToArray();
    }
}
