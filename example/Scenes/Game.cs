// The game's location scene: the players, Bonnie with his music, the HUD, a door, a ball launcher and a shaking image.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void Game()
    {
        // A save that is already current is kept; a new GameSave is made only when TryGetCurrent
        // reports none.
        if (!GameSave.TryGetCurrent(out _))
        {
            GameSave.Current = new GameSave();
        }
        Add<GameInput>(Make("GameInput"));
        var oswald = Make("Oswald");
        var bonnieObject = Make("Spring Bonnie");
        // The music player loops a 60-second clip and sits under a separate Music root.
        var music = Add<SameRoomMusic>(bonnieObject, "mixedAudio", Sound("Same Room Music", Make("Music"), 60f, true));
        Add<BonnieController>(Make("BonnieController"), "springBonnie", Add<SpringBonnie>(bonnieObject, "sameRoomMusic", music));
        // BaseMinigame.EndMinigame re-enables these two player objects and the HUD through this
        // manager.
        Add<GameManager>(Make("GameManager"), "Oswald", oswald, "SpringBonnie", bonnieObject, "HUD", Make("HUD"));
        Add<LocationManager>(Make("LocationManager"));

        var door = Make("Door");
        var doorAnimator = Add<Animator>(door);
        var helper = Add<InteractableDoorHelper>(door);
        // Only OnTargetIsPlayer opens the door, by playing "Open" on its animator.
        helper.OnTargetIsPlayer.AddListener(() => doorAnimator.Play("Open"));
        Line("door", a =>
        {
            // The words are rejoined: "door oswald" and "door bonnie" pick a player, and anything
            // else, including no words, clears the target.
            switch (string.Join(" ", a))
            {
                case "oswald": helper.SetTargetOswald(); break;
                case "bonnie": helper.SetTargetBonnie(); break;
                default: helper.SetTargetNull(); break;
            }
        });
        Line("use", a => helper.IfTargetIsPlayer());

        var balls = new GameObject[2];
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i] = Make("Ball" + (i + 1));
            // The balls sit 10 units apart on x. Their arrows at (0, 1, 0) and (2, 2, 0) point in
            // different directions.
            balls[i].transform.localPosition = new Vector3(i * 10, 0, 0);
            Add<Rigidbody>(balls[i]);
            Make("Arrow", balls[i]).transform.localPosition = i == 0 ? new Vector3(0, 1, 0) : new Vector3(2, 2, 0);
        }
        var launcher = Make("Ball Launcher");
        Add<InitBallMovement>(launcher, "balls", balls, "angularVelocity", 2f);
        Line("launch", a =>
        {
            // Turning the launcher off and on runs its components' OnDisable and then OnEnable
            // again.
            launcher.SetActive(false);
            launcher.SetActive(true);
        });

        var image = Make("Poster");
        image.transform.localPosition = new Vector3(50, 20, 0);
        Add<Image>(image, "sprite", new Sprite("poster"));
        var shake = Add<ImageShakeEffect>(image, "imageRectTransform", (RectTransform)image.transform, "duration", 0.5f, "magnitude", 5f);
        // Each "shake" line starts the shake again.
        Line("shake", a => shake.ImageShake());
    }
}
