using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏存档: every value is kept as JSON text under its key, and the whole table is one JSON file
/// under persistentDataPath. Set only changes the table in memory; Save writes the file.
/// </summary>
public static class GameData
{
    private const string fileName = "gamedata.json";
    private static Dictionary<string, string> values = new Dictionary<string, string>();

    private static string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }

    /// <summary>
    /// 读取存档; without a file the table starts empty.
    /// </summary>
    public static void Load()
    {
        values = new Dictionary<string, string>();
        if (File.Exists(FilePath))
        {
            values = JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    /// <param name="prettyPrint">true writes the file indented for reading.</param>
    public static void Save(bool prettyPrint)
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = prettyPrint;
        JsonMapper.ToJson(values, writer);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, writer.ToString());
    }

    public static T Get<T>(string key, T fallback)
    {
        string json;
        if (!values.TryGetValue(key, out json))
        {
            return fallback;
        }
        return JsonMapper.ToObject<T[]>(json)[0];
    }

    /// <summary>
    /// LitJson reads and writes only an object or an array at the top, so a value is kept as a
    /// one-element array: 5 is stored as "[5]".
    /// </summary>
    public static void Set<T>(string key, T value)
    {
        values[key] = JsonMapper.ToJson(new T[] { value });
    }

    public static int GetInt(string key, int fallback)
    {
        return Get<int>(key, fallback);
    }

    public static void SetInt(string key, int value)
    {
        Set<int>(key, value);
    }

    public static bool GetBool(string key, bool fallback)
    {
        return Get<bool>(key, fallback);
    }

    public static void SetBool(string key, bool value)
    {
        Set<bool>(key, value);
    }

    /// <summary>
    /// LitJson has no float support, so floats are kept as double.
    /// </summary>
    public static float GetFloat(string key, float fallback)
    {
        return (float)Get<double>(key, fallback);
    }

    public static void SetFloat(string key, float value)
    {
        Set<double>(key, value);
    }
}
