using System.Collections;

public static class GameLoader
{
    /// <summary>
    /// Reads GlobalSave and the current GameSave from disk, then yields once.
    /// </summary>
    public static IEnumerator LoadAllAsync()
    {
        GlobalSave.Reload();
        GameSave.TryGetCurrent(out _);
        yield return null;
    }

    /// <summary>
    /// Keeps one value in the current save, if there is one, and writes it.
    /// </summary>
    public static void PartialSaveEvent(string key, string value)
    {
        if (GameSave.TryGetCurrent(out GameSave save))
        {
            save.Events[key] = value;
            save.Write();
        }
    }
}
