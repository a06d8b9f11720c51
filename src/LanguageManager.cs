using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Shown texts by key, from Resources/Languages/English.json, loaded once. An unknown key returns
/// the key itself.
/// </summary>
public static class LanguageManager {

    static Dictionary<string, string> texts;

    public static string GetText(string key) {
        if (texts == null) {
            TextAsset language = Resources.Load<TextAsset>("Languages/English");
            texts = language == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(language.text);
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
