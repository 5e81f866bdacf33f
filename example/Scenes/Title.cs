// The title screen with its background, candle and tooltip: title, and title-extras as opened from the extras menu.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void Title()
    {
        Add<GameInput>(Make("GameInput"));
        var audio = Make("AudioManager");
        // AudioManager.SetCurrentMusic finds these two clips by name.
        Add<AudioManager>(audio, "musicSource", Add<AudioSource>(Make("Music", audio)), "tracks", new List<AudioClip> { Clip("Main Menu"), Clip("Alt Main Menu") });
        Add<AudioMixerReferenceScript>(Make("Mixer"), "mainMixer", new AudioMixer());
        Add<SpeedrunTimerMB>(Make("SpeedrunTimer"));
        var bg = Make("Background");
        // Bonnie starts shown and Cake hidden.
        var background = Add<TitleScreenBackground>(bg, "bonnieObjects", new[] { Make("Bonnie", bg) }, "cakeObjects", new[] { Make("Cake", bg, false) });
        var candle = Make("Candle");
        var pulse = Add<Animator>(candle, "stateLength", 2f);
        Add<TitleScreenCandle>(candle, "animator", pulse, "minTime", 1f, "maxTime", 3f);

        var root = Make("Title Screen");
        var title = Add<TitleScreen>(root);
        var selection = Add<SelectionManager>(root);
        var splash = Make("Splash", root);
        Add<Button>(splash).onClick.AddListener(() => Debug.Log("Splash button clicked"));
        // Menu and Difficulty start inactive, so the splash is what shows first.
        var menu = Make("Menu", root, false);
        Add<AutoUINavigationFix>(menu);
        var difficulty = Make("Difficulty", root, false);
        var fix = Add<AutoUINavigationFix>(difficulty);
        // Makes a button under parent with the given click action.
        Button Item(string name, GameObject parent, System.Action click)
        {
            var b = Add<Button>(Make(name, parent));
            // childCount already includes the new button, so the first item sits at y -40 and the
            // second at -80.
            b.transform.localPosition = new Vector3(0, -40 * parent.transform.childCount, 0);
            b.onClick.AddListener(click);
            return b;
        }
        // Builds three difficulty buttons named by GameDifficulties 0 to 2. Each iteration
        // captures its own level, so a click starts a new game and then selects that level.
        foreach (var level in new[] { 0, 1, 2 })
        {
            Item(((GameSave.GameDifficulties)level).ToString(), difficulty, () => { title.OnNewGame(); title.SelectDifficulty(level); });
        }
        // New Game is the button selected at first.
        selection.Selected = Item("New Game", menu, () =>
        {
            // Activated before GetButtons, which collects only active child buttons by default;
            // otherwise the list would stay empty.
            difficulty.SetActive(true);
            fix.GetButtons();
            fix.FixNavigation();
            selection.Selected = difficulty.GetComponentInChildren<Button>();
            title.OnSelectableChanged(selection.Selected);
        });
        Item("Continue", menu, title.OnContinue);
        // Declared as null first because the row's click action refers to it. It is assigned right
        // after the row exists, before any click can run.
        TitleScreenBackgroundHandler handler = null;
        var row = Item("Background Toggle", menu, () => { handler.ToggleCake(); handler.Save(); }).gameObject;
        handler = Add<TitleScreenBackgroundHandler>(row, "titleScreenBackground", background, "toggleText", Add<TextMeshProUGUI>(Make("ToggleText", row)));
        // Default is a child of the row, moved to x 200, replacing Item's vertical offset.
        Item("Default", row, handler.ToDefault).transform.localPosition = new Vector3(200, 0, 0);
        Item("Credits", menu, title.OnCredit);
        Item("Exit", menu, title.OnExit);

        // The selection event is read by name as a UnityEvent of Selectable.
        Get<UnityEvent<Selectable>>(selection, "OnSelectionChanged").AddListener(title.OnSelectableChanged);
        // Shared by any key press and by returning from the extras menu: it hides the splash,
        // shows the menu and marks the title ready.
        System.Action leave = () =>
        {
            splash.SetActive(false);
            menu.SetActive(true);
            title.SetReady();
        };
        Event(title, "OnAnyKey").AddListener(leave);
        Event(title, "OnExtraMenuSceneBack").AddListener(leave);
        Set(title, "selectionManager", selection);
        Set(title, "HighlightImage", (RectTransform)Make("Highlight", root).transform);
        Set(title, "CanvasGroup", Add<CanvasGroup>(Make("Fade", root), "alpha", 0f));
        Set(title, "ActiveSplash", splash);
        Set(title, "ActiveBSplash", Make("Splash B", root, false));
        Set(title, "TitleScreenAnimator", Add<Animator>(Make("Title", root)));
        Set(title, "IntroSFX", Sound("Intro", root, 3f));

        var tip = Make("Tooltip");
        var rect = Make("TooltipRect", tip).transform;
        var target = Make("Target", tip).transform;
        target.localPosition = new Vector3(0, 100, 0);
        // ConvertStringInputScript.Parse fills this text with {Action} tokens replaced by key
        // names from GameInput.
        Add<ConvertStringInputScript>(Add<TextMeshProUGUI>(Make("TooltipText", rect)).gameObject);
        Add<TooltipHandle>(tip, "tooltipRect", rect, "tooltipBase", Make("Base", tip).transform, "tooltipTarget", target);
        // Rejoins the words as the tooltip text. "tipsecs" below reads one float.
        Line("tip", a => TooltipHandle.OpenTooltip(string.Join(" ", a)));
        Line("tipsecs", a => TooltipHandle.SetDuration(float.Parse(a[0])));
    }
}
