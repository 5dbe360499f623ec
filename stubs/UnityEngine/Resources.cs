// Part of the stand-in for Unity's engine: Resources (reads the Resources folder beside the assemblies) and TextAsset.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string assetName) { data = bytes; objName = assetName; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] textExts = { ".txt", ".csv", ".bytes", ".json", ".html", ".htm", ".xml" };
        static readonly string[] imageExts = { ".png", ".jpg", ".jpeg" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) != stem) continue;
                var ext = Path.GetExtension(file).ToLowerInvariant();
                if (textExts.Contains(ext) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllBytes(file), stem);
                if (!imageExts.Contains(ext)) continue;
                var tex = new Texture2D(2, 2) { name = stem };
                tex.LoadImage(File.ReadAllBytes(file));
                if (systemTypeInstance == typeof(Sprite))
                {
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    sprite.name = stem;
                    return sprite;
                }
                if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D))) return tex;
            }
            return null;
        }

        /// <summary>
        /// This stub does nothing here, while Unity's UnloadAsset frees the asset's data from
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// This stub's operation is already done, while Unity's unload runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }
}
