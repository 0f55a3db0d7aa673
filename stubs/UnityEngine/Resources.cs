// Stands in for Unity's Resources API and asset types (TextAsset, Sprite, Texture2D, Material); it is not the engine.
// Text assets come from files under EngineHost.ResourcesFolder, prefabs from EngineHost.RegisterPrefab;
// images, materials and sounds are blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = EngineHost.LoadPrefab(path);
                if (!(go is null)) return any || type == typeof(GameObject) ? go : go.GetComponent(type);
                if (!any) return null;
            }
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return asset;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (any || type == typeof(TextAsset))
            {
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
                    if (File.Exists(file)) { asset = new TextAsset(File.ReadAllBytes(file)) { name = last }; break; }
                }
            }
            else if (!type.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = last;
            }
            if (!(asset is null)) cache[key] = asset;
            return asset;
        }

        // Drops the loaded-asset cache; objects still referenced stay valid. Registered prefabs stay loaded.
        public static AsyncOperation UnloadUnusedAssets()
        {
            ClearCache();
            return new AsyncOperation { isDone = true };
        }
        internal static void ClearCache() { cache.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(100, 100) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        internal Sprite() { texture = new Texture2D(); rect = new Rect(0, 0, texture.width, texture.height); }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
    }

    public class Material : Object
    {
        internal Material() { }
    }
}
