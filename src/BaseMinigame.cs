using UnityEngine;

/// <summary>
/// A minigame that records its result and, when it ends, loads its queued scene or gives the game
/// back its players and HUD.
/// </summary>
public abstract class BaseMinigame : InputListener
{
    public string EVENT_IDENTIFIER;
    protected bool allowEarlyExit;
    public bool ActiveMinigameSuccess;
    public string QueuedCinematics;

    private bool hasWon;

    public void OnStartMinigame()
    {
        Debug.Log("Minigame started: " + name);
    }

    /// <summary>
    /// Records the win and, with a current save, adds EVENT_IDENTIFIER to its completed events.
    /// </summary>
    public void MinigameSuccess(bool writeSave)
    {
        hasWon = true;
        GameSave save = GameSave.Current;
        if (save == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(EVENT_IDENTIFIER) && !save.EventsCompleted.Contains(EVENT_IDENTIFIER))
        {
            save.EventsCompleted.Add(EVENT_IDENTIFIER);
        }

        if (writeSave)
        {
            save.Write();
        }
    }

    public void MinigameFailure(bool writeSave)
    {
        hasWon = false;
        if (writeSave)
        {
            GameSave.Current?.Write();
        }
    }

    public bool getHasWon()
    {
        return hasWon;
    }

    public virtual void EndMinigame()
    {
        if (!string.IsNullOrEmpty(QueuedCinematics))
        {
            SceneFader.LoadScene(QueuedCinematics);
            return;
        }

        Destroy(transform.root.gameObject);

        GameManager manager = SingletonMB<GameManager>.Instance;
        if (manager)
        {
            manager.Oswald.SetActive(true);
            manager.SpringBonnie.SetActive(true);
            manager.EnableHUD();
        }
    }
}
