/*
 * Adds scaled frame time to Elapsed every frame after ResetTimer zeroes and starts it; Instance is
 * the last instance whose Awake ran.
 */
using UnityEngine;

public class SpeedrunTimerMB : MonoBehaviour
{
    public static SpeedrunTimerMB Instance { get; private set; }

    public float Elapsed;

    private bool isRunning;

    private void Awake()
    {
        Instance = this;
    }

    public void ResetTimer()
    {
        Elapsed = 0f;
        isRunning = true;
    }

    private void Update()
    {
        if (isRunning)
        {
            Elapsed += Time.deltaTime;
        }
    }
}
