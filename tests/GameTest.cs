using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (singletons, pools, timers): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the Player, as `dotnet run --project examples/Player`
/// does: the game's statics are put back as they were before the first start, PlayerPrefs go to
/// a file of the test's own, and "Splash" is loaded.
/// </summary>
public abstract class GameTest : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> initialStatics;
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        RestoreStatics();
        Environment.SetEnvironmentVariable("PLAYER_PREFS", prefsFile);
        Game.Boot();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    /// <summary>Runs Player commands, one a line, and returns what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        return string.Concat(lines.Select(Game.Run));
    }

    /// <summary>Loads a scene as the game does, then runs frames until the fade in is over.</summary>
    protected static void Load(string scene)
    {
        KJCore.Singleton.FadeToScene(scene);
        Run("tick 90");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    protected static T Live<T>(int index = 0) where T : Component
    {
        return Game.Live(typeof(T)).Cast<T>().ElementAt(index);
    }

    protected static Profile P { get { return Profile.Singleton; } }

    /// <summary>A serialized field of a scene object, as the inspector shows it.</summary>
    protected static T Field<T>(object owner, string name)
    {
        return (T)Scenes.Get(owner, name);
    }

    /// <summary>A pointer click on a menu button (a popup's buttons are these).</summary>
    protected static void Press(KJMenuButton button)
    {
        button.ButtonCore.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
    }

    /// <summary>The texts that the player sees, as `show` prints them.</summary>
    protected static string Shown()
    {
        return Run("show");
    }

    protected static void AssertNoErrors()
    {
        Assert.Empty(EngineHost.Errors.Select(e => e.ToString()));
    }

    /// <summary>Quits this run as the Player does, then starts it again on the same PlayerPrefs file.</summary>
    protected static void Restart()
    {
        Game.Quit();
        RestoreStatics();
        Game.Boot();
    }

    static IEnumerable<Type> StaticHolders()
    {
        Type[] types = typeof(KJAppStart).Assembly.GetTypes().Concat(typeof(Game).Assembly.GetTypes()).ToArray();
        HashSet<Type> closed = new HashSet<Type>();
        foreach (Type t in types)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && !b.ContainsGenericParameters)
                {
                    closed.Add(b);
                }
            }
        }
        return types.Where(t => !t.ContainsGenericParameters).Concat(closed);
    }

    static void RestoreStatics()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in StaticHolders())
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(flags).Where(f => !f.IsLiteral))
                {
                    initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> s in initialStatics)
        {
            object value = s.Value;
            // A collection that started empty starts empty again.
            if (value is ICollection && ((ICollection)value).Count == 0 && !(value is Array))
            {
                if (s.Key.IsInitOnly)
                {
                    value.GetType().GetMethod("Clear").Invoke(value, null);
                    continue;
                }
                value = Activator.CreateInstance(value.GetType());
            }
            if (!s.Key.IsInitOnly)
            {
                s.Key.SetValue(null, value);
            }
        }
    }
}
