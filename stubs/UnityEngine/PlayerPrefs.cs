// Stand-in for Unity's UnityEngine.PlayerPrefs, kept in a JSON file at EngineHost.PrefsPath, written for this project's callers.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine;

public sealed class PlayerPrefs
{
    private sealed class Store
    {
        public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }

    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
    private static Store store;

    private static Store Data
    {
        get
        {
            if (store == null)
            {
                Load();
            }
            return store;
        }
    }

    internal static void Load()
    {
        store = new Store();
        try
        {
            if (File.Exists(EngineHost.PrefsPath))
            {
                store = JsonSerializer.Deserialize<Store>(File.ReadAllText(EngineHost.PrefsPath), options) ?? store;
            }
        }
        catch (JsonException e)
        {
            Debug.LogWarning("PlayerPrefs: unreadable " + EngineHost.PrefsPath + ": " + e.Message);
        }
    }

    public static void Save()
    {
        string dir = Path.GetDirectoryName(EngineHost.PrefsPath);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(EngineHost.PrefsPath, JsonSerializer.Serialize(Data, options));
    }

    /// <summary>
    /// Every SetInt, SetString and DeleteKey writes the file at once, whereas Unity keeps changes
    /// in memory until Save or application quit.
    /// </summary>
    private static void Set<T>(Dictionary<string, T> into, string key, T value)
    {
        DeleteKey(key);
        into[key] = value;
        Save();
    }

    public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
    public static void SetInt(string key, int value) => Set(Data.ints, key, value);
    public static void SetString(string key, string value) => Set(Data.strings, key, value);
    public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

    public static void DeleteKey(string key)
    {
        Data.ints.Remove(key);
        Data.strings.Remove(key);
        Save();
    }
}
