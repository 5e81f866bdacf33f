/*
 * Runs a reaction minigame in which a character peeks from a chosen side and the player must fire
 * the flashlight before a reaction threshold runs out. PeekChance (a probability roll) and
 * GuarunteedPeek both start ProcessPeeking. That coroutine waits a delay and plays the peek, then
 * auto-flashes, waits for the tutorial press, or waits out the threshold, and triggers defeat
 * unless the character was blinded. OnFlashlightInput turns presses into an on-time flash, an
 * early flash or a reload. An on-time flash with battery wins; early or battery-less flashes lead
 * to a kill. SetSpecialCases should run before any peek.
 */
using System.Collections;
using System.Collections.Generic;
using NoxLibrary;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static MechanicHidingMinigame;

public class TableReactionHidingMinigame : MechanicHidingMinigame
{
    [SerializeField]
    private Animator PeekAnimator;

    /// <summary>
    /// Mirrored on x for a left-side entrance, so one set of animations serves both sides.
    /// </summary>
    [SerializeField]
    private GameObject AnimationsToFlip;

    [SerializeField]
    private Animator FlashlightAnimator;

    [SerializeField]
    private TableGameTiming TimingControl;

    [SerializeField]
    private MixedAudioPlayer KillSfx;

    [SerializeField]
    private MixedAudioPlayer PeekSFX;

    [SerializeField]
    private MixedAudioPlayer FlashlightSFX;

    [SerializeField]
    private MixedAudioPlayer SuccessSFX;

    [SerializeField]
    private MixedAudioPlayer ReloadSfx;

    [SerializeField]
    private GameObject MinigamePressIcon;

    [SerializeField]
    private HidingTutorialEffect TutorialEffect;

    [SerializeField]
    private Animator NoBatteryUI;

    [SerializeField]
    private MinigameFlashlightReload FlashlightReload;


    /// <summary>
    /// Set when the peek animation starts; a press after that counts as on time rather than early.
    /// </summary>
    [field: Header("Debug")]
    [field: SerializeField]
    private bool hasPeeked;

    [SerializeField]
    private bool isOutOfTime;

    [SerializeField]
    private bool hasFlashed;

    [SerializeField]
    private bool disregardBettery;

    [SerializeField]
    private bool guarunteedPeek;

    [SerializeField]
    private bool isSideLeft;

    [SerializeField]
    private bool hasFlashlight;

    [SerializeField]
    private bool blindTimeInTutorial;

    [SerializeField]
    private bool wereSpecialCasesSet;

    [SerializeField]
    private bool flashedOnTimeNoBattery;

    [field: SerializeField]
    public bool isTutorial {get; private set;}

    [SerializeField]
    private bool m_hasBlinded;
    public bool HasSuccessfullyBlinded => m_hasBlinded;

    [SerializeField]
    private bool isKillInitiated;

    [SerializeField]
    private float PeekProbability = 0.3f;

    [SerializeField]
    private float reactionThresholdSeconds = 0.3f;

    [SerializeField]
    private float flashlightNoChargeTimingDelay = 0.23f;

    [SerializeField]
    private float instantJumpscareReaction = 0.5f;

    [SerializeField]
    private bool isActivated = true;

    /// <summary>
    /// Starts at infinity, so a reaction-time log before any peek reads as negative infinity.
    /// </summary>
    [SerializeField]
    private float peekTime = float.PositiveInfinity;

    [Header("Difficulty Settings")]

    [SerializeField]
    private CleverRandom Level3Difficulty_EndAnimationDelay;

    [SerializeField]
    private float L1_PeekProbability = 0.14f;

    [SerializeField]
    private float L3_PeekProbability = 0.18f;

    [SerializeField]
    private float L1_ReactionSeconds = 1.1f;

    [SerializeField]
    private float L3_ReactionSeconds = 0.3f;

    [SerializeField]
    private float L1_instantJumpscareReaction = 0.7f;

    [SerializeField]
    private float L2_instantJumpscareReaction = 0.5f;

    [SerializeField]
    private float L3_instantJumpscareReaction = 0.2f;

    [SerializeField]
    private IntRange L3_BonniePasses = new IntRange(1, 3);


    /// <summary>
    /// Raised from OnDestroy with the peek side, only after a peek that ended in a win.
    /// </summary>
    public static System.Action<bool> PlayerMustEscape;
    private bool didGoldBonniePeek;
    public override void OnApplicationFocus(bool hasFocus)
    {
    }

    protected override void Initialize()
    {
    }

    public void SetSpecialCases(bool flashlight, bool tutorial)
    {
        wereSpecialCasesSet = true;

        hasFlashlight = flashlight;

        isTutorial = tutorial;
    }


    /// <summary>
    /// Always peeks, unlike PeekChance, and does nothing once a kill has begun. Without a
    /// flashlight the player cannot blind the character, so the round ends in defeat.
    /// </summary>
    public void GuarunteedPeek(bool isLeft)
    {
        if (isKillInitiated)
        {
            return;
        }

        isSideLeft = isLeft;

        ApplyDifficulty();

        float delay;
        if (!isTutorial)
        {
            // Replaces the threshold set so far: with instantJumpscareReaction at 0.2, the player
            // gets 0.2 seconds after a random 0.01 to 0.8 second wait.
            reactionThresholdSeconds = instantJumpscareReaction;
            delay = UnityEngine.Random.Range(0.01f, 0.8f); 
        }
        else
        {
            // tutorial goes faster
            reactionThresholdSeconds = 1f; // usually gold sticks out wait for 1s to see it
            delay = 0f;
        }

        StartCoroutine(ProcessPeeking(delay, isLeft));
    }

    /// <summary>
    /// Returns true when a peek was started or a kill is already under way, and false when there is
    /// no flashlight or the roll fails.
    /// </summary>
    public bool PeekChance(float peekDelay, bool isLeft)
    {
        // sometimes the player doesn't have a flashlight. 
        // when the player doesn't have this direction does not contribute to the peek decision.
        if (!hasFlashlight)
        {
            return false;
        }

        if (isKillInitiated)
        {
            return true;
        }

        isSideLeft = isLeft;

        if (rollPeekProbability())
        {
            StartCoroutine(ProcessPeeking(peekDelay, isLeft));
            return true;
        }

        return false;
    }

    public bool PlayerMadeMistake => hasFlashed;

    /// <summary>
    /// Without a prior SetSpecialCases call, the flashlight and tutorial flags keep their inspector
    /// values and only a warning is logged.
    /// </summary>
    private IEnumerator ProcessPeeking(float peekDelay, bool isLeft)
    {
        if (!wereSpecialCasesSet)
        {
            Debug.LogWarning("Table peeking should not occur without setting flashlight and tutorial flags.");
        }


        // store a start time
        float delayStartTime = Time.time;

        // wait for delay (peek speed)
        while ((Time.time - delayStartTime) < peekDelay)
        {
            // this can only interrupt once when player has hasFlashed.
            if (PlayerMadeMistake)
            {
                // An early flash during the delay has already started Defeat, so the peek never
                // shows.
                yield break;
            }
            yield return null;
        }

        animationFlipping(isLeft);

        if (hasFlashlight && !isTutorial)
        {
            MinigamePressIcon.SetActive(true);
        }

        PeekAnimator.Play("Peek");
        PeekSFX.PlayAudio();

        hasPeeked = true;
        didGoldBonniePeek = true;
        // Recorded for the reaction-time log in OnFlashlightInput.
        peekTime = Time.time;

        // automatic option
        float preFlashDelay = Mathf.Min(0.3f, reactionThresholdSeconds - 0.05f);
        // The automatic flash lands shortly before the threshold, and the two waits add up to it.
        // A threshold of 1.1 gives a flash at 0.3 s, then 0.8 s more; a threshold of 0.2 gives
        // 0.15 s, then 0.05 s.
        if (hasFlashlight && PlayAutomatic)
        {
            yield return new WaitForSeconds(preFlashDelay);

            flashOnTime();
            yield return new WaitForSeconds(reactionThresholdSeconds - preFlashDelay);
        }
        // tutorial option
        else if (hasFlashlight && isTutorial && !hasFlashed)
        {
            // The tutorial waits with no time limit until the player flashes.
            TutorialEffect.Appear();
            MinigamePressIcon.SetActive(true);

            // wait until player has flashed.
            yield return new WaitUntil(() => hasFlashed);

            // tutorial peeking lasts as long as player has minigame open.
            blindTimeInTutorial = true;
        }
        else
        {

            yield return new WaitForSeconds(reactionThresholdSeconds);
        }

        // A battery-less on-time flash adds a taunt and a short extra delay before the defeat
        // below, since m_hasBlinded stays false.
        if (flashedOnTimeNoBattery)
        {
            PeekAnimator.Play("NoChargeTaunt");
            yield return new WaitForSeconds(flashlightNoChargeTimingDelay);
        }

        // check if player has hasFlashed
        if (!m_hasBlinded)
        {
            // Setting this first makes later presses ignored while the kill plays.
            isOutOfTime = true;

            // fail state
            StartCoroutine(Defeat(0f, chooseSide: false));
        }
    }

    /// <summary>
    /// A true side sets x scale to -1; false restores 1.
    /// </summary>
    void animationFlipping(bool entranceSide)
    {
        int scale = 1;
        if (entranceSide)
        {
            scale = -1;
        }

        AnimationsToFlip.transform.localScale = new Vector3(scale, 1, 1);
    }

    private bool rollPeekProbability()
    {
        if (guarunteedPeek)
        {
            return true;
        }

        // A PeekProbability of 0.14 peeks on about 14 percent of calls, and 0 never peeks.
        float roll = UnityEngine.Random.Range(0f, 1f);
        return roll < PeekProbability;
    }
    
    /// <summary>
    /// The order of the early returns matters. The tutorial is told about every input, even while
    /// automatic play is on, but only one flash per round counts, and none once time has run out.
    /// Every path returns DefaultInputConsumption.
    /// </summary>
    public override bool OnFlashlightInput(InputAction.CallbackContext ctx)
    {
        // sometimes player doesn't have a flashlight.         
        if (!hasFlashlight)
        {
            return DefaultInputConsumption;
        }

        // report input to tutorial
        OnGameInput(ctx);

        // disable inputs while automatic option is on
        if (PlayAutomatic)
        {
            return DefaultInputConsumption;
        }

        // don't allow player mistake
        if (hasFlashed)
        {
            return DefaultInputConsumption;
        }

        if (ctx.started)
        {
            Log.Message($"Reaction time: {Time.time - peekTime}. Qualifying: {reactionThresholdSeconds}");
        }

        if (isOutOfTime)
        {
            return DefaultInputConsumption;
        }

        

        // reload ahead of peeking.
        if (ctx.started && !FlashlightReload.IsReloading)
        {
            FlashlightSFX.PlayAudio();


            // Hidden by reaction threshold
            if (hasPeeked)
            {
                // In non-tutorial rounds, any press after the peek and before the out-of-time flag
                // counts as on time; the window is the threshold wait in ProcessPeeking.
                flashOnTime();
            }
            // player reloaded the flashlight
            else if (FlashlightReload.StartInput())
            {
                // When StartInput reports true, the press counts as an early flash, except while
                // the tutorial effect is visible.
                if (!TutorialEffect.isVisible)
                {
                    flashEarly();
                }
                
            }
            else
            {
                // Otherwise the press only plays the reload sound.
                reloadEfects();
            }

            // after the player makes an input, turn off tutorial,
            // but this could cause a bug when the player pressed too fast for tutorial,
            // since flashing is unknown.
            MinigamePressIcon.SetActive(false);
            TutorialEffect.Disappear();

        }
        else if (ctx.canceled && FlashlightReload.ReleaseInput())
        {
            // should be visible only when the player hasn't been blinded yet
            if (!TutorialEffect.isVisible)
            {
                // A release that ReleaseInput accepts also counts as an early flash.
                flashEarly();
            }
            
        }

        return DefaultInputConsumption;
    }

    private void reloadEfects()
    {
        ReloadSfx.PlayAudio();
    }

    /// <summary>
    /// Marks the round as a mistake, which stops a pending ProcessPeeking delay. It then schedules
    /// a kill two seconds later with the jumpscare flipped to the Bonnie side.
    /// </summary>
    private void flashEarly()
    {
        hasFlashed = true;

        if (HasBattery())
        {
            FlashlightAnimator.Play("PowerOn");
        }
        else
        {
            FlashlightAnimator.Play("NoPower");
            NoBatteryUI.Play("NoBattery");
        }

        StartCoroutine(Defeat(2f, chooseSide: true));
    }

    /// <summary>
    /// With battery, this wins after ProcessSuccess. Without battery it sets flashedOnTimeNoBattery
    /// and leaves m_hasBlinded false, so ProcessPeeking ends in defeat.
    /// </summary>
    private void flashOnTime()
    {
        hasFlashed = true;
        if (HasBattery())
        {
            PeekAnimator.Play("Blind");
            FlashlightAnimator.Play("PowerOn");
            SuccessSFX.PlayAudio();
            m_hasBlinded = true;
            StartCoroutine(ProcessSuccess());
        }
        else
        {
            flashedOnTimeNoBattery = true;
            FlashlightAnimator.Play("NoPower");
            NoBatteryUI.Play("NoBattery");
            // kill it if continued
        }
    }

    /// <summary>
    /// The win is reported half a second after the blind animation starts.
    /// </summary>
    private IEnumerator ProcessSuccess()
    {
        yield return new WaitForSeconds(0.5f);

        m_HasWon = true;
        FlashlightAnimator.Play("Away");
        OnMinigameInstantWin?.Invoke();
    }


    

    bool HasBattery()
    {
        if (disregardBettery)
        {
            return true;
        }

        // A missing battery system counts as having battery.
        return SingletonMB<BatterySystem>.Instance == null || SingletonMB<BatterySystem>.Instance.HasBattery;
    }

    IEnumerator Defeat(float delay, bool chooseSide)
    {
        // Set before the delay, so peeks requested during it are refused.
        isKillInitiated = true;

        yield return new WaitForSeconds(delay);

        PeekAnimator.Play("Kill");
        StartCoroutine(ProcessKill(chooseSide));

        // keep track of who jumpscared the player.
        GameLoader.PartialSaveEvent("RecentlyLostMinigame", "HidingFlashlightFailure");

        OnMinigameDefeat?.Invoke();
    }

    IEnumerator ProcessKill(bool chooseSide)
    {
        // One frame passes after Play("Kill") before the animations are hidden and the kill's
        // progress is read.
        yield return null;
        TimingControl.GetAnimations.gameObject.SetActive(false);

        if (chooseSide)
        {
            TimingControl.flipJumpscareToBonnieSide();
        }

        // Screen shake, jumpscare and sound start once layer 0 reaches a tenth of its current
        // state.
        yield return new WaitUntil(() => PeekAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.1f);

        TimingControl.ScreenShake.Shake(0.1f);
        TimingControl.OnJumpscareAppear();
        KillSfx.PlayAudio();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Raised only when a peek happened and the base class reports a win.
        if (didGoldBonniePeek && HasWon)
        {
            PlayerMustEscape?.Invoke(isSideLeft);
        }
    }


    // Difficulty
    protected override void DifficultyLevel1()
    {
        // Level 1 sets the threshold that PeekChance peeks wait; GuarunteedPeek replaces it with
        // instantJumpscareReaction or 1.
        PeekProbability = L1_PeekProbability;
        reactionThresholdSeconds = L1_ReactionSeconds;
        instantJumpscareReaction = L1_instantJumpscareReaction;
    }

    /// <summary>
    /// Level 2 changes only the guaranteed-peek reaction time and keeps the other serialized
    /// values.
    /// </summary>
    protected override void DifficultyLevel2()
    {
        instantJumpscareReaction = L2_instantJumpscareReaction;
    }

    protected override void DifficultyLevel3()
    {
        // Level 3 also hands the timing control its end-animation delay and a range of passes.
        TimingControl.EndAnimationDelay = Level3Difficulty_EndAnimationDelay;

        // L3 puts a lot more pressure on the player by speeding up the peek
        PeekProbability = L3_PeekProbability;
        reactionThresholdSeconds = L3_ReactionSeconds;
        TimingControl.Iterations = L3_BonniePasses;
        instantJumpscareReaction = L3_instantJumpscareReaction;
    }
}
