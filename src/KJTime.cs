using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's clock: timers on time spaces, driven once per frame by its own Runner behaviour that
/// lives across scene loads. Adding a delegate that is already registered replaces its timer, so
/// re-adding never stacks; Remove matches by delegate equality.
/// </summary>
public static class KJTime
{
    public enum TimeSpaceType { System, UI }

    public class TimeSpace
    {
        public float DeltaTime { get; internal set; }
    }

    class Timer
    {
        public KJ.VoidDelegate d;
        public TimeSpace space;
        public float delay;
        public float elapsed;
        public int count;
        public bool hasOwner;
        public GameObject owner;
        public bool dead;
    }

    /// <summary>
    /// Alternates on and off every interval, on first, for the given cycles, then calls onComplete.
    /// </summary>
    class Flasher
    {
        public KJ.VoidDelegate on, off, onComplete;
        public int calls;

        public void Step()
        {
            if (calls-- % 2 == 1)
            {
                off();
            }
            else
            {
                on();
            }
            if (calls == 0)
            {
                Remove(Step);
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

    public class Runner : MonoBehaviour
    {
        void Update()
        {
            KJTime.Update(Time.deltaTime);
        }
    }

    static readonly Dictionary<TimeSpaceType, TimeSpace> spaces = new Dictionary<TimeSpaceType, TimeSpace>();
    static readonly List<Timer> timers = new List<Timer>();
    static readonly List<Timer> added = new List<Timer>();
    static Runner runner;

    public static TimeSpace GetTimeSpaceOf(TimeSpaceType type)
    {
        TimeSpace space;
        if (!spaces.TryGetValue(type, out space))
        {
            space = new TimeSpace();
            spaces[type] = space;
        }
        return space;
    }

    /// <summary>
    /// Calls d after delay seconds, count times (0 = until removed: every frame when delay is 0,
    /// else every delay seconds). Count omitted: every frame when delay is 0, otherwise once.
    /// </summary>
    public static void Add(KJ.VoidDelegate d, float delay = 0f, int count = -1)
    {
        Add(TimeSpaceType.System, d, delay, count);
    }

    public static void Add(TimeSpaceType type, KJ.VoidDelegate d, float delay = 0f, int count = -1)
    {
        if (count < 0)
        {
            count = delay > 0f ? 1 : 0;
        }
        Register(new Timer { d = d, space = GetTimeSpaceOf(type), delay = delay, count = count });
    }

    /// <summary>
    /// Calls d every frame until removed, or until owner is destroyed or inactive.
    /// </summary>
    public static void Add(TimeSpaceType type, KJ.VoidDelegate d, GameObject owner)
    {
        Register(new Timer { d = d, space = GetTimeSpaceOf(type), hasOwner = true, owner = owner });
    }

    public static void Remove(KJ.VoidDelegate d)
    {
        foreach (Timer t in timers)
        {
            if (t.d == d)
            {
                t.dead = true;
            }
        }
        added.RemoveAll(t => t.d == d);
    }

    public static void Flash(KJ.VoidDelegate on, KJ.VoidDelegate off, float interval, int cycles, KJ.VoidDelegate onComplete)
    {
        Flasher f = new Flasher { on = on, off = off, onComplete = onComplete, calls = cycles * 2 - 1 };
        on();
        if (f.calls > 0)
        {
            Add(f.Step, interval, 0);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    static void Register(Timer timer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("KJTime");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        Remove(timer.d);
        // Timers added now join at the start of the next update, so none runs twice on one frame's
        // delta or joins a pass already under way.
        added.Add(timer);
    }

    static void Update(float deltaTime)
    {
        foreach (TimeSpace space in spaces.Values)
        {
            space.DeltaTime = deltaTime;
        }
        timers.AddRange(added);
        added.Clear();
        int n = timers.Count;
        for (int i = 0; i < n; i++)
        {
            Timer t = timers[i];
            if (t.dead)
            {
                continue;
            }
            // A timer ends with its owner object, and with the behaviour whose method it calls.
            Object target = t.d.Target as Object;
            if (t.hasOwner && (t.owner == null || !t.owner.activeInHierarchy) || (target is Object && target == null))
            {
                t.dead = true;
                continue;
            }
            t.elapsed += t.space.DeltaTime;
            if (t.elapsed < t.delay)
            {
                continue;
            }
            t.elapsed = t.delay > 0f ? t.elapsed - t.delay : 0f;
            if (t.count > 0 && --t.count == 0)
            {
                t.dead = true;
            }
            t.d();
        }
        timers.RemoveAll(t => t.dead);
    }
}
