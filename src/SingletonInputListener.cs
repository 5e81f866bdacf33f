/// <summary>
/// Input listener with one instance reachable through Instance.
/// </summary>
public abstract class SingletonInputListener<T> : InputListener where T : SingletonInputListener<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
