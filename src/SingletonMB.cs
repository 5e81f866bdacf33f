using UnityEngine;

/// <summary>
/// MonoBehaviour with one instance reachable through Instance.
/// </summary>
public abstract class SingletonMB<T> : MonoBehaviour where T : SingletonMB<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
