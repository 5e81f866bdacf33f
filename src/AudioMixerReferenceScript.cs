/*
 * Makes the main mixer reachable through a static Instance, which the latest object to wake
 * replaces.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerReferenceScript : MonoBehaviour
{
    public static AudioMixerReferenceScript Instance { get; private set; }

    [SerializeField]
    private AudioMixer mainMixer;

    public AudioMixer GetMainMixer => mainMixer;

    private void Awake()
    {
        Instance = this;
    }
}
