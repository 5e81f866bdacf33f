using UnityEngine;

/// <summary>
/// Music that plays while Spring Bonnie shares the player's room, as he does at the start.
/// </summary>
public class SameRoomMusic : MonoBehaviour
{
    public MixedAudioPlayer mixedAudio;

    private void Start()
    {
        mixedAudio.PlayAudio();
    }
}
