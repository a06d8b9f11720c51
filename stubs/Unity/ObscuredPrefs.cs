// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: plain prefs kept in a JSON file under
// Application.persistentDataPath, read back at first use.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static bool GetBool(string key) { return GetString(key) == "True"; }

        public static void SetBool(string key, bool value) { Prefs[key] = value.ToString(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FilePath);
        }
    }
}
