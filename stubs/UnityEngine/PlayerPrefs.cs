// Part of the stand-in for Unity's engine: PlayerPrefs, kept as JSON in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> cache;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, int> Ints
        {
            get
            {
                if (cache == null)
                    cache = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return cache;
            }
        }

        public static int GetInt(string key, int defaultValue) { int v; return Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Ints[key] = value; Save(); }
        public static void DeleteKey(string key) { if (Ints.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Ints)); }
    }
}
