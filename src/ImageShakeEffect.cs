/*
 * Jitters a UI image around its anchored position for a set time. Each ImageShake call starts its
 * own coroutine. Every frame, that coroutine moves the image to a random offset of up to magnitude
 * on each axis, and restores the stored position when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ImageShakeEffect : MonoBehaviour
{
    public RectTransform imageRectTransform;
    public float duration;
    public float magnitude;

    public void ImageShake()
    {
        StartCoroutine(Shake());
    }

    private int runningShakes;
    private Vector3 originalPosition;

    IEnumerator Shake()
    {
        // Stored by the first of overlapping shakes, so the image can be put back exactly after the
        // random offsets.
        if (runningShakes++ == 0)
            originalPosition = imageRectTransform.anchoredPosition;

        float elapsed = 0f;

        while (elapsed < duration)
        {
            Debug.Log("Shaking - elapsed time: " + elapsed.ToString());
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            imageRectTransform.anchoredPosition = new Vector2(originalPosition.x + x, originalPosition.y + y);

            elapsed += Time.deltaTime;

            yield return null;
        }

        Debug.Log("Shake finished");
        // A shake that ends while another runs snaps the image back, but the other keeps jittering
        // from the same stored origin.
        runningShakes--;
        imageRectTransform.anchoredPosition = originalPosition;
    }
}
