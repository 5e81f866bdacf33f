/*
 * Drives the title menu. Navigation input moves a SelectionManager, and select input presses the
 * selected Button. The new game, continue, credits and exit handlers share one selected flag, so
 * one choice acts at a time. Start sets up music, loading and the splash screen. Unless the player
 * is returning from the extras menu, an InputSystem.onEvent hook added after two seconds raises
 * OnAnyKey while OnSplash is true.
 */
using System.Collections;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.UI;

public class TitleScreen : SingletonInputListener<TitleScreen>
{
    public static int visitCount = 0;

    public override int Priority => 500000;

    public override bool DefaultInputConsumption => true;
    public void SetReady()
    {
        IsReady = true;
    }
    [SerializeField] private SelectionManager selectionManager;
    [SerializeField] private RectTransform HighlightImage;
    [SerializeField] CanvasGroup CanvasGroup;
    public override bool OnUINavigationInput(InputAction.CallbackContext ctx)
    {
        // While the selected element's parent is inactive in the hierarchy, input returns true
        // before anything is read or moved.
        if (selectionManager.Selected && !selectionManager.Selected.gameObject.GetParent().activeInHierarchy)
            return true;

        // Stored on every phase, so a running HoldMove sees the latest direction and stops once a
        // zero vector arrives.
        holdInputDirection = ctx.ReadValue<Vector2>();
        if (ctx.started)
        {
            // The first step happens at once with half the input vector, e.g. (1,0) moves by
            // (0.5,0); any earlier repeat routine is stopped so only one runs.
            selectionManager.Move(holdInputDirection * 0.5f);
            if (holdRoutine != null)
                StopCoroutine(holdRoutine);

            holdRoutine = StartCoroutine(HoldMove());
        }
        else if (ctx.canceled && holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
            holdRoutine = null;
        }
            
        return base.OnUINavigationInput(ctx);
    }

    public bool IsReady = false;

    private bool selected = false;

    private Coroutine holdRoutine;

    private Vector2 holdInputDirection = new();

    private IEnumerator HoldMove()
    {
        // Repeats happen at 0.5 s, 0.6 s, 0.7 s and so on after the press, for as long as the
        // stored direction is nonzero.
        yield return new WaitForSeconds(0.5f);
        while (holdInputDirection.sqrMagnitude != 0)
        {
            selectionManager.Move(holdInputDirection * .5f);
            yield return new WaitForSeconds(0.1f);
        }
        holdRoutine = null;
    }

    public override bool OnSelectInput(InputAction.CallbackContext ctx)
    {
        // A visible splash is clicked even when the press has not started or IsReady is false, and
        // the same call can then also click the selected Button.
        if (ActiveSplash?.activeSelf ?? false)
        {
            ActiveSplash.GetComponent<Button>()?.onClick?.Invoke();
        }
        if (ctx.started && IsReady)
        {
            if (selectionManager.Selected is Button b)
                b.onClick?.Invoke();
        }
        if (holdRoutine != null)
            StopCoroutine(holdRoutine);
        holdRoutine = null;
        return DefaultInputConsumption;
    }

    public void OnSelectableChanged(Selectable newSelectable)
    {
        HighlightImage.transform.position = newSelectable.transform.position;
    }

    public void OnNewGame()
    {
        // This guard is shared by all four menu actions; OnNewGame never clears it, so later calls
        // are ignored until OnEnable resets it.
        if (selected)
            return;

        selected = true;
        GameManager.StartNewGame();
    }
    public void SelectDifficulty(int index)
    {
        // The index is cast straight to the enum, so menu indices must follow the enum's order.
        GameSave.Current.DifficultyLevel = (GameSave.GameDifficulties)index;
    }
    public void OnContinue()
    {
        if (selected)
            return;

        selected = true;
        // Without a current save the flag is cleared again, so another option can still be chosen.
        if (GameSave.TryGetCurrent(out _))
        {
            SpeedrunTimerMB.Instance.ResetTimer();
            GameManager.LoadGame(true);
            OnContinueEvent.Invoke();
        }
        else
            selected = false;
    }

    public void OnCredit()
    {
        if (selected)
            return;
        
        selected = true;
        if (CanvasGroup)
            LeanTween.alphaCanvas(CanvasGroup, 1f, 1f);
        this.InvokeDelayed(1, () => SceneFader.LoadScene("CreditsScene"));
    }

    public void OnExit()
    {
        if (selected)
            return;
        
        selected = true;
        if (CanvasGroup)
            LeanTween.alphaCanvas(CanvasGroup, 1f, 1f);
        AudioManager.Cleanup();

        if (GlobalSave.Current.HasKey("Cinematic"))
            GlobalSave.Current.DeleteKey("Cinematic");
        
        // GameInput's object is destroyed at 0.2 s and the application quits at 1 s, as the
        // one-second fade started above ends.
        this.InvokeDelayed(0.2f, () => Destroy(GameInput.Instance.gameObject));
        this.InvokeDelayed(1, () =>
        {
            Application.Quit();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        selected = false;
    }

    [SerializeField]
    private GameObject ActiveSplash;
    [SerializeField]
    private GameObject ActiveBSplash;

    public bool OnSplash = true;

    [SerializeField] private UnityEvent OnAnyKey;
    [SerializeField] private UnityEvent OnContinueEvent;
    [SerializeField] private UnityEvent OnExtraMenuSceneBack;

    [SerializeField] private Animator TitleScreenAnimator;
    [SerializeField] private MixedAudioPlayer IntroSFX;

    protected virtual void Start()
    {
        RichPresenceManager.Set_MainMenu();
        Debug.Log("RICH PRESENCE: MAIN MENU");

        Cursor.visible = true;
        StartCoroutine(GameLoader.LoadAllAsync());
        AudioManagerCommands.StopMusicAllInstantly();
        CCTVSystem.Cleanup();
        // One second later the alternate track is chosen if AudioManager reports it enabled, and
        // GameLoader.LoadAllAsync is started again.
        this.InvokeDelayed(1f, () =>
        {
            if(AudioManager.Instance && AudioManager.Instance.IsTitleAltMusicEnabled())
                AudioManager.Instance?.SetCurrentMusic("Alt Main Menu");
            else
                AudioManager.Instance?.SetCurrentMusic("Main Menu");
            
            StartCoroutine(GameLoader.LoadAllAsync());
        });
        // Returning from the extras menu skips the intro animation and never adds the any-key
        // handler; a fresh visit plays IntroSFX first.
        if(!ExtrasPanel.FromExtraMenu)
        {
            if(IntroSFX)
                IntroSFX.PlayAudio();
            this.InvokeDelayed(2f, () => InputSystem.onEvent += AnyKeyEventHandling);
        }
        else
        {
            TitleScreenAnimator.SetTrigger("Skip");
            OnExtraMenuSceneBack?.Invoke();
        }

        AudioMixerReferenceScript.Instance.GetMainMixer.SetFloat("MusicMasterVolume", VolumeConversion.LinearToDecibel(1f));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        InputSystem.onEvent -= AnyKeyEventHandling;
    }

    public void AnyKeyEventHandling(InputEventPtr eventPtr, InputDevice device)
    {
        if (ActiveBSplash?.activeSelf ?? false)
            return;
        
        // Only state events on the splash count. After the splash, no event fires OnAnyKey again.
        if (!OnSplash || !eventPtr.IsA<StateEvent>())
            return;
        
        foreach (var control in device.allControls)
        {
            // Only button, d-pad and key controls count, so axis movement alone never ends the
            // splash.
            if (control is UnityEngine.InputSystem.Controls.ButtonControl or UnityEngine.InputSystem.Controls.DpadControl or UnityEngine.InputSystem.Controls.KeyControl)
            {
                if (control.IsPressed())
                {
                    OnSplash = false;
                    OnAnyKey?.Invoke();
                    break;
                }
            }
        }
    }
}
