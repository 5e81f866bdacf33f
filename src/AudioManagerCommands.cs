/// <summary>
/// Stops the AudioManager's music if one exists, leaving the manager in place.
/// </summary>
public static class AudioManagerCommands
{
    public static void StopMusicAllInstantly()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopMusic();
        }
    }
}
