using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

/// <summary>
/// A hiding minigame: its Start applies the save's difficulty level, then initializes it.
/// </summary>
public abstract class MechanicHidingMinigame : BaseMinigame
{
    protected bool m_HasWon;
    public bool HasWon => m_HasWon;

    public UnityEvent OnMinigameInstantWin = new UnityEvent();
    public UnityEvent OnMinigameDefeat = new UnityEvent();

    [SerializeField]
    private UnityEvent OnGameInputStarted = new UnityEvent();

    /// <summary>
    /// The accessibility setting that plays the minigame by itself.
    /// </summary>
    protected bool PlayAutomatic => GlobalSave.Current.GetInt("HidingMinigameAutomatic", 0) == 1;

    protected abstract void Initialize();
    protected abstract void DifficultyLevel1();
    protected abstract void DifficultyLevel2();
    protected abstract void DifficultyLevel3();
    public abstract void OnApplicationFocus(bool hasFocus);

    protected virtual void Start()
    {
        ApplyDifficulty();
        Initialize();
    }

    /// <summary>
    /// Calls the level of the save's difficulty; level 1 with no save.
    /// </summary>
    protected void ApplyDifficulty()
    {
        GameSave.TryGetCurrent(out GameSave save);
        switch (save?.DifficultyLevel ?? GameSave.GameDifficulties.Easy)
        {
            case GameSave.GameDifficulties.Hard:
                DifficultyLevel3();
                break;
            case GameSave.GameDifficulties.Normal:
                DifficultyLevel2();
                break;
            default:
                DifficultyLevel1();
                break;
        }
    }

    protected void OnGameInput(InputAction.CallbackContext ctx)
    {
        if (ctx.started)
        {
            OnGameInputStarted?.Invoke();
        }
    }
}
