/*
 * Shows an instruction text the first time a minigame is played and hides it after a fixed number
 * of seconds. TriggerIfFirstTime checks the save for a completion identifier, fills the text and
 * optionally fades the screen in. A coroutine then waits, fades the screen out and raises the
 * static OnClosed event, which every listener shares. MinigameWon records the identifier, so later
 * checks find the tutorial unneeded.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

// shows the tutorial text the first time and fades it out afterwards
public class HidingGameTutorialManager : MonoBehaviour
{
    [SerializeField]
    private string CompletedEventIdentifier;

    [SerializeField]
    [TextArea]
    private string InstructionText;

    [SerializeField]
    private float seconds = 7f;

    [SerializeField]
    private bool showText = true;

    [SerializeField]
    private GameObject TutorialScreen;

    [SerializeField]
    private TMP_Text TextComponent;

    [SerializeField]
    private CanvasGroup CanvasGroup;

    [Header("Animation")]
    private static float entranceDuration = 1f;

    private static float exitDuration = 1f;

    /// <summary>
    /// Static, so one subscription hears every manager's close; it is raised after the wait even
    /// when showText is off.
    /// </summary>
    public static System.Action OnClosed;
    public float Duration => seconds;

    public void OnValidate()
    {
        setText();
    }
    private void setText()
    {
        TextComponent.text = InstructionText;
    }

    public void TriggerIfFirstTime()
    {
        if(IsTutorialNeeded())
        {
            setText();

            if(showText)
            {
                TutorialScreen.SetActive(true);
                FadeIn(CanvasGroup);
            }

            StartCoroutine(deactivate());
        }
    }

    public bool IsTutorialNeeded()
    {
        // With no save loaded, the tutorial always counts as needed.
        return GameSave.Current == null || !GameSave.Current.EventsCompleted.Contains(CompletedEventIdentifier);
    }

    private IEnumerator deactivate()
    {
        yield return new WaitForSeconds(seconds);

        if (showText)
        {
            FadeAway(CanvasGroup);

        }

        OnClosed?.Invoke();
    }

    // every time the player wins the game, remember so that the tips won't show up sometimes.
    public void MinigameWon()
    {
        GameSave.Current.EventsCompleted.Add(CompletedEventIdentifier);
    }

    public static void FadeAway(CanvasGroup cg)
    {
        // Tweens alpha from 1 to 0 over exitDuration; only alpha changes, and the screen object
        // stays active.
        LeanTween.value(1, 0, exitDuration).setOnUpdate
        (
            (float f) =>
            {
                cg.alpha = f;
                return;
            }
        );
    }
    private static void FadeIn(CanvasGroup cg)
    {
        LeanTween.value(0, 1f, entranceDuration).setOnUpdate
        (
            (float f) =>
            {
                cg.alpha = f;
                return;
            }
        );
    }
}
