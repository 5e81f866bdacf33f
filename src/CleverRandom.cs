using UnityEngine;

/// <summary>
/// A float range; Next() gives a random value inside it.
/// </summary>
[System.Serializable]
public class CleverRandom
{
    public float Min;
    public float Max;

    public float Next()
    {
        return Random.Range(Min, Max);
    }
}
