using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The saved game, kept in save.json. Current is null until a game is started or loaded.
/// </summary>
public class GameSave
{
    public enum GameDifficulties { Easy, Normal, Hard }

    public static GameSave Current;

    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public List<string> EventsCompleted = new List<string>();
    public GameDifficulties DifficultyLevel;
    public string Scene = "Game";
    public Dictionary<string, string> Events = new Dictionary<string, string>();

    private static string FilePath => Path.Combine(Application.persistentDataPath, "save.json");

    public void Write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, options));
    }

    /// <summary>
    /// Current, else the save on disk (which becomes Current); false when there is neither.
    /// </summary>
    public static bool TryGetCurrent(out GameSave save)
    {
        if (Current == null && File.Exists(FilePath))
        {
            Current = JsonSerializer.Deserialize<GameSave>(File.ReadAllText(FilePath), options);
        }

        save = Current;
        return save != null;
    }
}
