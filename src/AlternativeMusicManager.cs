/// <summary>
/// Stores 1 in GlobalSave under "AltMusic/" plus the given name.
/// </summary>
public static class AlternativeMusicManager
{
    public static void UnlockAlternativeMusic(string name)
    {
        GlobalSave.Current.SetInt("AltMusic/" + name, 1);
    }
}
