using UnityEngine;

/// <summary>
/// An int range; Next() gives a random count from Min to Max, both included.
/// </summary>
[System.Serializable]
public class IntRange
{
    public int Min;
    public int Max;

    public IntRange(int min, int max)
    {
        Min = min;
        Max = max;
    }

    public int Next()
    {
        return Random.Range(Min, Max + 1);
    }
}
