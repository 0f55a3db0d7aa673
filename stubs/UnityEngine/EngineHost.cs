// Stands in for the Unity engine's player loop (frames, object lifecycle, scene and prefab loading); it is not the engine.
// Host-only API: the game never calls EngineHost; the host program and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> SceneNames = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<bool> builds = new List<bool>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string pendingScene;
        static bool quitDone;

        internal static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[3], mouseUp = new bool[3];

        #region Host API
        public static Vector3 MousePosition { get; set; }
        public static bool QuitRequested { get; internal set; }
        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static string prefsFile = Path.Combine(Environment.CurrentDirectory, "saves", "playerprefs.txt");
        public static string PrefsFile { get { return prefsFile; } set { prefsFile = value; PlayerPrefs.Drop(); } }
        public static Action<string> Log { get; set; } = Console.WriteLine;
        // Exceptions thrown by game code that the player loop caught and logged, as Unity does.
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static List<KeyValuePair<string, IDictionary<string, object>>> AnalyticsEvents { get; } = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static Texture2D CursorTexture { get; internal set; }
        public static Resolution[] Resolutions { get; set; } = DefaultResolutions();

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) SceneNames.Add(name);
            scenes[name] = build;
        }
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; prefabs.Remove(name); }

        public static void PressKey(KeyCode key) { keysThisFrame.Add(key); }

        public static List<Component> FindAll(Type t, bool includeInactive)
        {
            return live.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.Where(t.IsInstanceOfType)).ToList();
        }

        // One frame: Start, Update, destroys, a pending scene load, then the one-frame input is cleared.
        public static void Step(float deltaTime)
        {
            // Only Start and Update are sent each frame. Unity also sends FixedUpdate, LateUpdate
            // and OnGUI, but this loop never does.
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b))
                {
                    if (!b.started) { b.started = true; Call(b, "Start"); }
                    if (Runs(b)) Call(b, "Update");
                }
            Object[] doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in doomed) DestroyNow(o);
            if (pendingScene != null) LoadPending();
            keysThisFrame.Clear();
            Array.Clear(mouseUp, 0, 3);
        }

        public static void Quit()
        {
            // Quit only sets QuitRequested, sends OnApplicationQuit once, and saves PlayerPrefs.
            // Later Step calls still run frames, unlike a Unity player, which exits.
            QuitRequested = true;
            if (quitDone) return;
            quitDone = true;
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Object.Alive(b) && b.awoken && b.go.activeInHierarchy) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject g in live.ToArray()) if (!g.destroyed && g.transform.parent is null) DestroyNow(g);
            live.Clear();
            behaviours.Clear();
            builds.Clear();
            pendingAwake.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            keysThisFrame.Clear();
            foreach (bool[] a in new[] { mouse, mouseUp }) Array.Clear(a, 0, 3);
            MousePosition = Vector3.zero;
            Time.Reset();
            QuitRequested = quitDone = false;
            Application.loadedLevelName = "";
            Application.targetFrameRate = -1;
            Screen.Reset();
            CursorTexture = null;
            prefabs.Clear();
            Resources.UnloadUnusedAssets();
            PlayerPrefs.Drop();
            Errors.Clear();
            AnalyticsEvents.Clear();
        }
        #endregion

        static Resolution[] DefaultResolutions()
        {
            int[] wh = { 640, 480, 800, 600, 1024, 576, 1024, 768, 1280, 720, 1366, 768, 1600, 900, 1920, 1080 };
            var list = new Resolution[wh.Length / 2];
            for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = wh[i * 2], height = wh[i * 2 + 1] };
            return list;
        }

        #region Building contexts: objects made while a scene, prefab or copy is built wake when the outermost build ends
        internal static bool InAsset { get { return builds.Count > 0 && builds[builds.Count - 1]; } }
        internal static void BeginBuild(bool asset) { builds.Add(asset); }
        internal static void EndBuild()
        {
            builds.RemoveAt(builds.Count - 1);
            if (builds.Count > 0) return;
            MonoBehaviour[] list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (MonoBehaviour b in list) Wake(b);
        }

        internal static GameObject LoadPrefab(string name)
        {
            GameObject go;
            if (prefabs.TryGetValue(name, out go)) return go;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(name, out build)) return null;
            BeginBuild(true);
            try { go = build(); }
            finally { EndBuild(); }
            prefabs[name] = go;
            return go;
        }
        #endregion

        #region Lifecycle
        internal static void Created(GameObject go) { if (!go.isAsset) live.Add(go); }

        internal static void Added(Component c)
        {
            var b = c as MonoBehaviour;
            if (b is null || c.go.isAsset) return;
            behaviours.Add(b);
            if (builds.Count > 0) pendingAwake.Add(b);
            else Wake(b);
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy; }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || b.go.isAsset || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.go.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.destroyed || !b.awoken || b.go.isAsset || !b.go.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed || go.activeInHierarchy == wasActive) return;
            foreach (GameObject g in go.Tree(true).ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.activeInHierarchy) Sleep(b);
                    else if (!pendingAwake.Contains(b)) Wake(b);
                }
        }

        internal static void QueueDestroy(Object o) { if (!(o is null) && !destroyQueue.Contains(o)) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Transform) { Log("Error: Can't destroy Transform component of '" + o.name + "'."); return; }
            var go = o as GameObject;
            if (go is null)
            {
                var c = o as Component;
                if (!(c is null))
                {
                    if (c is MonoBehaviour b) { Sleep(b); if (b.awoken) Call(b, "OnDestroy"); behaviours.Remove(b); }
                    c.go.components.Remove(c);
                }
                o.destroyed = true;
                return;
            }
            GameObject[] tree = go.Tree(true).ToArray();
            foreach (GameObject g in tree)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Sleep(b);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b) { if (b.awoken) Call(b, "OnDestroy"); behaviours.Remove(b); }
                    c.destroyed = true;
                }
                g.destroyed = true;
                live.Remove(g);
            }
            go.transform.Link(null);
        }
        #endregion

        #region Scenes
        internal static void RequestScene(string name) { pendingScene = name; }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Log("Error: Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in live.ToArray()) if (!g.destroyed && g.transform.parent is null && !g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            BeginBuild(false);
            try { build(); }
            catch (Exception e) { Error(e); }
            finally { EndBuild(); }
        }
        #endregion

        #region Messages
        internal static void Error(Exception e)
        {
            Errors.Add(e);
            Log("Exception: " + e);
        }

        // Calls a Unity message (Awake, Start, Update...) by name, private or inherited, as Unity does.
        static void Call(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            Dictionary<string, MethodInfo> table;
            if (!messages.TryGetValue(type, out table)) messages[type] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!table.TryGetValue(message, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                table[message] = m;
            }
            if (m == null) return;
            // A message declared as an IEnumerator, such as a coroutine Start, is invoked here and
            // the returned enumerator is dropped, so its body never runs. Unity runs such a Start
            // as a coroutine.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        #endregion
    }
}
