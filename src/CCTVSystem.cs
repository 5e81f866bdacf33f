/*
 * Keeps the latest woken instance; Cleanup destroys its object if it is still present.
 */
using UnityEngine;

public class CCTVSystem : MonoBehaviour
{
    public static CCTVSystem Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public static void Cleanup()
    {
        if (Instance)
        {
            Destroy(Instance.gameObject);
        }
    }
}
