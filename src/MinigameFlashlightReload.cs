using System.Collections;
using UnityEngine;

/// <summary>
/// A loaded flashlight fires on press. An empty one reloads while the button is held and fires
/// when it is let go after the reload.
/// </summary>
public class MinigameFlashlightReload : MonoBehaviour
{
    [SerializeField]
    private bool loaded = true;

    [SerializeField]
    private float reloadSeconds = 1;

    private bool isHeld;

    public bool IsReloading { get; private set; }

    /// <summary>
    /// True when the press fires; otherwise it starts the reload.
    /// </summary>
    public bool StartInput()
    {
        if (loaded)
        {
            return true;
        }

        isHeld = true;
        StartCoroutine(Reload());
        return false;
    }

    /// <summary>
    /// True when the button was held through a whole reload.
    /// </summary>
    public bool ReleaseInput()
    {
        bool fires = isHeld && loaded;
        isHeld = false;
        return fires;
    }

    private IEnumerator Reload()
    {
        IsReloading = true;
        yield return new WaitForSeconds(reloadSeconds);
        IsReloading = false;
        loaded = true;
    }
}
