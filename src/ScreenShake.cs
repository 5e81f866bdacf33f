using System.Collections;
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    [SerializeField]
    private float magnitude = 10f;

    /// <summary>
    /// Jitters the transform's local position for the given seconds, then puts it back.
    /// </summary>
    public void Shake(float seconds)
    {
        StartCoroutine(ShakeRoutine(seconds));
    }

    private IEnumerator ShakeRoutine(float seconds)
    {
        Vector3 origin = transform.localPosition;
        float elapsed = 0f;
        while (elapsed < seconds)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0f);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = origin;
    }
}
