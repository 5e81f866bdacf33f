/*
 * Each PlayAudio call makes a new child object with its own AudioSource, so sounds can overlap,
 * and source tracks only the latest one. A coroutine destroys a non-looping child after its clip's
 * length; this class never removes looping children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one of its clips, picked at random, on a new child object with an AudioSource.
/// </summary>
public class MixedAudioPlayer : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> clips = new List<AudioClip>();

    [SerializeField]
    private bool loop;

    private AudioSource source;

    /// <summary>
    /// Null when nothing has played, when the latest child was destroyed, or when its sound has
    /// stopped; Unity's bool test on source covers the destroyed case.
    /// </summary>
    public AudioSource PlayingSource => source && source.isPlaying ? source : null;

    public void PlayAudio()
    {
        if (clips.Count == 0)
        {
            return;
        }

        GameObject player = new GameObject(name + " Audio");
        player.transform.SetParent(transform);
        source = player.AddComponent<AudioSource>();
        source.clip = clips[Random.Range(0, clips.Count)];
        source.loop = loop;
        source.Play();

        if (!loop)
        {
            StartCoroutine(DestroyAfter(player, source.clip.length));
        }
    }

    private IEnumerator DestroyAfter(GameObject player, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(player);
    }
}
