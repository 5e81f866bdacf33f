/*
 * Fades a canvas group in or out over a quarter second; isVisible changes at once, not when the
 * fade ends.
 */
using UnityEngine;

public class HidingTutorialEffect : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    public bool isVisible;

    public void Appear()
    {
        isVisible = true;
        LeanTween.alphaCanvas(canvasGroup, 1f, 0.25f);
    }

    public void Disappear()
    {
        isVisible = false;
        LeanTween.alphaCanvas(canvasGroup, 0f, 0.25f);
    }
}
