/*
 * Keeps one shared instance in memory, read from the JSON file the first time Current is used or
 * whenever Reload runs; Reload drops the in-memory state for a fresh read. GetInt and HasKey only
 * consult the in-memory dictionary, while SetInt and DeleteKey change it and rewrite the whole
 * file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Settings and unlocks shared by every save, kept in global.json; each change is written at once.
/// </summary>
public class GlobalSave
{
    /// <summary>
    /// IncludeFields makes the serializer read and write the public Ints field, which it would
    /// otherwise skip.
    /// </summary>
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    private static GlobalSave current;
    public static GlobalSave Current => current ??= Load();

    public Dictionary<string, int> Ints = new Dictionary<string, int>();

    private static string FilePath => Path.Combine(Application.persistentDataPath, "global.json");

    public static void Reload()
    {
        current = Load();
    }

    private static GlobalSave Load()
    {
        if (!File.Exists(FilePath))
        {
            // This empty instance reaches disk only on the first SetInt or DeleteKey.
            return new GlobalSave();
        }

        return JsonSerializer.Deserialize<GlobalSave>(File.ReadAllText(FilePath), options);
    }

    public int GetInt(string key, int defaultValue)
    {
        return Ints.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public void SetInt(string key, int value)
    {
        Ints[key] = value;
        Write();
    }

    public bool HasKey(string key)
    {
        return Ints.ContainsKey(key);
    }

    public void DeleteKey(string key)
    {
        Ints.Remove(key);
        Write();
    }

    private void Write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, options));
    }
}
