// The table hiding minigame with its first-time tutorial: table.
using TMPro;
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
    static void Table()
    {
        // The result is ignored, and unlike Game no new save is made when none is reported.
        GameSave.TryGetCurrent(out _);
        Add<GameInput>(Make("GameInput"));
        var battery = Add<BatterySystem>(Make("Battery"));
        var root = Make("Table Hiding Minigame");
        var minigame = Add<TableReactionHidingMinigame>(root);
        var flip = Make("AnimationsToFlip", root);
        var jumpscare = Make("Jumpscare", root, false);
        // The end delay is drawn by CleverRandom.Next between 0.5 and 1.5. The jumpscare object
        // starts inactive.
        Add<TableGameTiming>(Make("Timing", root), "minigame", minigame, "passes", Add<Animator>(Make("BonniePasses", root)),
            "jumpscare", jumpscare, "ScreenShake", Add<ScreenShake>(Make("Screen", root)),
            "EndAnimationDelay", new CleverRandom { Min = 0.5f, Max = 1.5f }, "Iterations", new IntRange(3, 5));
        var effectObject = Make("TutorialEffect", root);
        // The tutorial effect starts invisible at alpha 0.
        var effect = Add<HidingTutorialEffect>(effectObject, "canvasGroup", Add<CanvasGroup>(effectObject, "alpha", 0f));
        var end = Make("GameOver", root);
        var endscreen = Add<MinigameEndscreenControl>(end, "minigame", minigame, "endScreen", Add<CanvasGroup>(end, "alpha", 0f));

        // The peek animator's object is a child of the AnimationsToFlip object.
        Set(minigame, "PeekAnimator", Add<Animator>(Make("GoldenBonnie", flip)));
        Set(minigame, "AnimationsToFlip", flip);
        Set(minigame, "FlashlightAnimator", Add<Animator>(Make("Flashlight", root)));
        Set(minigame, "NoBatteryUI", Add<Animator>(Make("NoBatteryUI", root)));
        // Finds the TableGameTiming added above, because Timing is a child of root.
        Set(minigame, "TimingControl", root.GetComponentInChildren<TableGameTiming>());
        Set(minigame, "KillSfx", Sound("KillSfx", root));
        Set(minigame, "PeekSFX", Sound("PeekSfx", root));
        Set(minigame, "FlashlightSFX", Sound("FlashlightSfx", root));
        Set(minigame, "SuccessSFX", Sound("SuccessSfx", root));
        Set(minigame, "ReloadSfx", Sound("ReloadSfx", root));
        Set(minigame, "MinigamePressIcon", Make("PressIcon", root, false));
        Set(minigame, "TutorialEffect", effect);
        Set(minigame, "FlashlightReload", Add<MinigameFlashlightReload>(Make("FlashlightReload", root)));
        // Narrower and shorter than the 0.5 to 1.5 range given to the timing.
        Set(minigame, "Level3Difficulty_EndAnimationDelay", new CleverRandom { Min = 0.2f, Max = 0.6f });

        var canvas = Make("Tutorial Canvas");
        var screen = Make("TutorialScreen", canvas, false);
        // The tutorial screen starts inactive with a CanvasGroup at alpha 0. The HUD below fades
        // with this tutorial.
        var tutorial = Add<HidingGameTutorialManager>(canvas, "CompletedEventIdentifier", "TableHidingWon",
            "InstructionText", "Flash Bonnie when he peeks!", "TutorialScreen", screen,
            "TextComponent", Add<TextMeshProUGUI>(Make("Text", screen)), "CanvasGroup", Add<CanvasGroup>(screen, "alpha", 0f));
        var hud = Make("Hud", canvas);
        Add<FadeWithTutorial>(hud, "CanvasGroup", Add<CanvasGroup>(hud), "TutorialManager", tutorial);

        // Added first, so the tutorial hears the win before the listener below records success and
        // ends the game. EndMinigame then destroys the root and restores players only if a
        // GameManager is found.
        minigame.OnMinigameInstantWin.AddListener(tutorial.MinigameWon);
        minigame.OnMinigameInstantWin.AddListener(() =>
        {
            minigame.MinigameSuccess(true);
            minigame.EndMinigame();
        });
        // On defeat the failure is saved and the endscreen begins. The minigame root is not
        // destroyed here.
        minigame.OnMinigameDefeat.AddListener(() =>
        {
            minigame.MinigameFailure(true);
            endscreen.Begin();
        });
        // Event reads the UnityEvent field by name, so the tutorial effect disappears when game
        // input starts.
        Event(minigame, "OnGameInputStarted").AddListener(effect.Disappear);
        // Replaces the static hook with a log line, and the replacement persists past this scene.
        TableReactionHidingMinigame.PlayerMustEscape = left => Debug.Log("PlayerMustEscape " + (left ? "left" : "right"));
        // Called last, once every listener above is attached.
        tutorial.TriggerIfFirstTime();

        // "special 1 0" calls SetSpecialCases(true, false). Any word other than "0" counts as
        // true, and two words are needed.
        Line("special", a => minigame.SetSpecialCases(a[0] != "0", a[1] != "0"));
        // "battery 0" makes HasBattery false, since that needs a charge above 0.
        Line("battery", a => battery.Charge = float.Parse(a[0]));
    }
}
