// What Unity's scene and prefab files hold for the game: objects, their components and the
// references the inspector would have set. Unset references are filled by one reflection pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    const int MaxDepth = 4;
    const int DefaultCount = 3;

    // Array sizes the code indexes beyond the default.
    static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
    {
        { "WorldScene.mapButtonList", 8 },      // zones 1..8 (zone ids start at 1; Profile.Zone caps at 8)
        { "ScreenPopup.resulutionBtns", 5 },    // Awake fills five entries (no button calls Resolution5)
    };

    // Serialized fields the code never reads: no live object for them.
    static readonly HashSet<string> Unused = new HashSet<string>
    {
        "PartyScene.partyPlate",
        // Set by the code after the copy is made.
        "VItemPanel.itemController", "TutorialPointer.camSubject", "VUnit.combatBar",
        // KJBar finds these itself on its bar graphics (Finish gives them their gradients).
        "KJBar.mainGradient", "KJBar.backGradient",
    };

    public static GameObject Object(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Object(name, parent, typeof(T)).GetComponent<T>();
    }

    public static GameObject Prefab(string name)
    {
        return Resources.Load(name) as GameObject;
    }

    /// <summary>Fills the unset references of every behaviour under root, then the wiring all scenes share.</summary>
    public static GameObject Finish(GameObject root)
    {
        Fill(root, 0);
        foreach (KJBar bar in root.GetComponentsInChildren<KJBar>(true))
        {
            // Each segment is a copy of this prefab and needs a Graphic.
            bar.segmentPrefab = bar.segmentPrefab ?? Prefab("Segment");
            bar.mainBar.gameObject.AddComponent<KJUIGradient>();
            bar.backBar.gameObject.AddComponent<KJUIGradient>();
        }
        foreach (KJUIProxy proxy in root.GetComponentsInChildren<KJUIProxy>(true))
        {
            // Popups reach their buttons through the proxy's linked object.
            if (proxy.linkedObject.GetComponent<KJMenuButton>() == null)
            {
                Fill(proxy.linkedObject.AddComponent<KJMenuButton>().gameObject, 1);
            }
        }
        foreach (KJMenuButton button in root.GetComponentsInChildren<KJMenuButton>(true))
        {
            // A menu button is clicked through its KJButtonCore; its colours go on its label's gradient.
            if (button.ButtonCore == null)
            {
                button.gameObject.AddComponent<KJButtonCore>();
            }
            if (button.bodyText.GetComponent<GradientColor>() == null)
            {
                button.bodyText.gameObject.AddComponent<GradientColor>();
            }
        }
        return root;
    }

    static void Fill(GameObject go, int depth)
    {
        foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true).ToArray())
        {
            for (Type t = behaviour.GetType(); t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                        && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        FillField(behaviour, f, t.Name + "." + f.Name, depth);
                    }
                }
            }
        }
    }

    static void FillField(MonoBehaviour owner, FieldInfo f, string key, int depth)
    {
        Type type = f.FieldType;
        object value = f.GetValue(owner);
        if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null)
        {
            return;
        }
        bool skip = Unused.Contains(key) || f.Name.ToLowerInvariant().Contains("prefab") || depth >= MaxDepth;
        Type element = type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        if (type == typeof(string))
        {
            f.SetValue(owner, string.Empty);
        }
        else if (element != null)
        {
            // Unity never leaves a serialized array or list null.
            int count = IsPart(element) && !skip ? (Counts.ContainsKey(key) ? Counts[key] : DefaultCount) : 0;
            IList list = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                object part = Part(element, f.Name + " " + i, owner.transform, depth);
                if (type.IsArray) list[i] = part; else list.Add(part);
            }
            f.SetValue(owner, list);
        }
        else if (IsPart(type))
        {
            if (!skip)
            {
                f.SetValue(owner, Part(type, f.Name, owner.transform, depth));
            }
        }
        else if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
            && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            // Unity creates serializable plain classes with their defaults.
            f.SetValue(owner, Activator.CreateInstance(type));
        }
    }

    static bool IsPart(Type t)
    {
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    // A fresh child holding a component of the field's type (an Image for an abstract Graphic).
    static object Part(Type type, string name, Transform parent, int depth)
    {
        Type add = !type.IsAbstract ? type : type.IsAssignableFrom(typeof(Image)) ? typeof(Image) : null;
        if (add == null)
        {
            return null;
        }
        GameObject go = Object(name, parent);
        object part = type == typeof(GameObject) ? go : go.GetComponent(add) ?? go.AddComponent(add);
        Fill(go, depth + 1);
        return part;
    }
}
