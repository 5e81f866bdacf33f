using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the end screen, then ends its minigame after the given seconds.
/// </summary>
public class MinigameEndscreenControl : MonoBehaviour
{
    [SerializeField]
    private BaseMinigame minigame;

    [SerializeField]
    private CanvasGroup endScreen;

    [SerializeField]
    private float seconds = 2;

    public void Begin()
    {
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        LeanTween.alphaCanvas(endScreen, 1f, 1f);
        yield return new WaitForSeconds(seconds);
        minigame.EndMinigame();
    }
}
