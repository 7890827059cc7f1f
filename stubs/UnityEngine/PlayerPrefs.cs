// Stand-in for Unity's PlayerPrefs (engine is not rebuilt): key/value store kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    internal static Dictionary<string, object> s_Data;

    static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

    static Dictionary<string, object> Data => s_Data ??= !File.Exists(FilePath) ? new Dictionary<string, object>() :
        JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)).ToDictionary(kv => kv.Key, kv => kv.Value[0] == "i" ? int.Parse(kv.Value[1]) : kv.Value[0] == "f" ? float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : (object)kv.Value[1]);

    static void Set(string key, object value)
    {
        Data[key] = value;
        // Unity keeps changes in memory until Save is called or the application quits. This stub
        // rewrites the whole file after every set and after DeleteAll.
        Save();
    }

    static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value);
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static bool HasKey(string key) => Data.ContainsKey(key);

    public static void DeleteAll()
    {
        Data.Clear();
        Save();
    }

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Data.ToDictionary(kv => kv.Key, kv => new[] { kv.Value is int ? "i" : kv.Value is float ? "f" : "s", Convert.ToString(kv.Value, CultureInfo.InvariantCulture) })));
    }
}
