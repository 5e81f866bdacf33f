using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMB<AudioManager>
{
    [SerializeField]
    private AudioSource musicSource;

    [SerializeField]
    private List<AudioClip> tracks = new List<AudioClip>();

    /// <summary>
    /// Plays the named track in a loop on the music source.
    /// </summary>
    public void SetCurrentMusic(string trackName)
    {
        AudioClip track = tracks.Find(t => t.name == trackName);
        if (track == null)
        {
            return;
        }

        musicSource.clip = track;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public bool IsTitleAltMusicEnabled()
    {
        return GlobalSave.Current.GetInt("TitleAltMusic", 0) == 1;
    }

    public void SlideyPiecesAltMusic(bool enabled)
    {
        GlobalSave.Current.SetInt("SlideyPiecesAltMusic", enabled ? 1 : 0);
    }

    /// <summary>
    /// Stops the music and removes the manager.
    /// </summary>
    public static void Cleanup()
    {
        if (Instance)
        {
            Instance.StopMusic();
            Destroy(Instance.gameObject);
        }
    }
}
