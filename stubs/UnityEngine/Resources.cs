// Stands in for Unity's Resources API and asset types (TextAsset, Sprite, Texture2D, Material); it is not the engine.
// Text assets come from the .xml files under EngineHost.ResourcesFolder, prefabs from EngineHost.RegisterPrefab;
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

        // A registered prefab, else a text asset.
        public static Object Load(string path) { return EngineHost.LoadPrefab(path) ?? Asset(path, typeof(TextAsset)); }
        public static T Load<T>(string path) where T : Object { return (T)Asset(path, typeof(T)); }

        static Object Asset(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return asset;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                string file = Path.Combine(EngineHost.ResourcesFolder, path + ".xml");
                if (File.Exists(file)) asset = new TextAsset(File.ReadAllBytes(file)) { name = last };
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = last;
            }
            if (!(asset is null)) cache[key] = asset;
            return asset;
        }

        // Drops the loaded-asset cache; objects still referenced stay valid. Registered prefabs stay loaded.
        public static void UnloadUnusedAssets() { cache.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
    }

    public class Texture2D : Object
    {
        internal Texture2D() { }
    }

    // A blank 100 x 100 image.
    public class Sprite : Object
    {
        internal Sprite() { }
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }

    public class Material : Object
    {
        internal Material() { }
    }
}
