// The game's scenes as their scene files would build them: a KJAppStart (with the scene's pool),
// the main camera, a Canvas and the scene's controllers under the names the code finds them by.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Scene("Splash", c => Build.Add<SplashScene>("Splash Controller", c));
        Scene("Load", c => Build.Add<LoadSceneController>("Load Controller", c));
        Scene("Map", Map);
        Scene("Party", c => Set(Build.Add<PartyScene>("Party Controller", c), "partyPlatePrefab", Build.Prefab("PartyPlate")));
        Scene("Shop", Shop);
        Scene("Inventory", Inventory);
        Scene("Victory", Victory);
        Scene("World", World);
        Scene("Credit", c => Build.Add<CreditScene>("Credit Controller", c), Pool("Credit", 16));
        Scene("Achievement", c => Set(Build.Add<AcheivementScene>("Achievement Controller", c), "prefab", Build.Prefab("Achievement").GetComponent<Achievement>()));
        Scene("Legend", c => Build.Add<LegendScene>("Legend Controller", c));
        Scene("Landing", c => Build.Add<LandingScene>("Landing Controller", c));
        Scene("Story", c => Build.Add<StoryScene>("Story Controller", c));
        Scene("Comic", c => Build.Add<ComicScene>("Comic Controller", c));
        Scene("Combat", c => Build.Add<CombatController>("Combat Controller", c), Pool("NumberPopper", 10), Pool("Projectile", 4));
        // Loaded by the code, held by no controller of its code.
        Scene("AbilityTree", null);
        Scene("CinematicSelect", null);
        Scene("StoryTest", null);
    }

    static KJPool.PoolEntry Pool(string prefab, int count)
    {
        KJPool.PoolEntry entry = new KJPool.PoolEntry();
        entry.prefabName = prefab;
        entry.count = count;
        return entry;
    }

    static void Scene(string name, Action<Transform> build, params KJPool.PoolEntry[] pool)
    {
        EngineHost.RegisterScene(name, () =>
        {
            KJAppStart start = Build.Add<KJAppStart>("KJAppStart");
            start.poolObjects = pool;
            Camera camera = Build.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            GameObject canvas = Build.Object("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            if (build != null)
            {
                build(canvas.transform);
            }
            Build.Finish(start.gameObject);
            Build.Finish(canvas);
            // Scene wiring that needs the filled children.
            foreach (Action wire in late)
            {
                wire();
            }
            late.Clear();
        });
    }

    static readonly List<Action> late = new List<Action>();

    static void Map(Transform canvas)
    {
        MapScene map = Build.Add<MapScene>("Map Controller", canvas);
        MenuScene menu = Build.Add<MenuScene>("Menu Controller", canvas);
        late.Add(() =>
        {
            // The menu buttons' clicks, as their onClick entries in the scene.
            Button(map, "itemButton", menu.OnPressItem);
            Button(map, "partyButton", menu.OnPressParty);
            Button(map, "shopButton", menu.OnPressShop);
            Button(map, "mapButton", menu.OnPressWorld);
            Button(map, "trainingButton", menu.OnPressFarm);
            Button(map, "skillButton", menu.OnPressAbility);
        });
    }

    static void Button(MapScene map, string field, PELVODEX.VoidDelegate onClick)
    {
        KJButtonCore button = (KJButtonCore)Get(map, field);
        button.SetActionDelegate(onClick);
        // LockButton puts the lock on the second active Image under the button: frame and icon.
        Build.Add<Image>("Frame", button.transform);
        Build.Add<Image>("Icon", button.transform);
    }

    static void Shop(Transform canvas)
    {
        ShopScene shop = Build.Add<ShopScene>("Shop Controller", canvas);
        ShopPanel panel = Build.Add<ShopPanel>("ShopPanel", canvas);
        ItemStore store = Build.Add<ItemStore>("ItemStore", canvas);
        Set(panel, "itemPrefab", Build.Prefab("VShopPanel").GetComponent<VShopPanel>());
        Set(store, "itemPrefab", Build.Prefab("VItemStore").GetComponent<VItemStore>());
        Set(shop, "shopPanel", panel);
        Set(shop, "itemStore", store);
    }

    static void Inventory(Transform canvas)
    {
        ItemScene items = Build.Add<ItemScene>("Item Controller", canvas);
        ItemStore store = Build.Add<ItemStore>("ItemStore", canvas);
        ItemPanel panel = Build.Add<ItemPanel>("ItemPanel", canvas);
        Set(store, "itemPrefab", Build.Prefab("VItemStore").GetComponent<VItemStore>());
        Set(panel, "itemPrefab", Build.Prefab("VItemPanel").GetComponent<VItemPanel>());
        Set(panel, "itemController", items);
        Set(items, "itemPanel", panel);
        Set(items, "itemStore", store);
    }

    static void Victory(Transform canvas)
    {
        VictoryScene victory = Build.Add<VictoryScene>("Victory Controller", canvas);
        Set(victory, "partyPlatePrefab", Build.Prefab("PartyPlate"));
        // The party's plates sit on the victory panel, which gives way to the loot card.
        late.Add(() => ((GameObject)Get(victory, "partyHolder")).transform.SetParent(((GameObject)Get(victory, "victoryPanel")).transform, false));
    }

    static void World(Transform canvas)
    {
        WorldScene world = Build.Add<WorldScene>("World Controller", canvas);
        Build.Add<TutorialPointer>("TutorialPointer", canvas);
        late.Add(() =>
        {
            MapButton[] buttons = (MapButton[])Get(world, "mapButtonList");
            foreach (MapButton b in buttons)
            {
                // The button's click presses the zone; a tutorial step may point at it.
                b.gameObject.AddComponent<KJButtonCore>().SetActionDelegate(b.OnPress);
                b.gameObject.AddComponent<KJInteractable>();
            }
            // "EnterZone" + n points at the button of zone n (tutorial steps T8..T15).
            for (int n = 1; n <= 8; n++)
            {
                TutorialScene link = Build.Add<TutorialScene>("Tutorial EnterZone" + n, canvas);
                Set(link, "interactable", buttons[n - 1].GetComponent<KJInteractable>());
                Set(link, "tutorial_id", "T" + (7 + n) + "_EnterZone");
            }
        });
    }

    // Sets a serialized (non-public) field as the inspector would.
    public static void Set(object owner, string field, object value)
    {
        Field(owner, field).SetValue(owner, value);
    }

    public static object Get(object owner, string field)
    {
        return Field(owner, field).GetValue(owner);
    }

    static System.Reflection.FieldInfo Field(object owner, string field)
    {
        return owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
    }
}
