// The sliding-tile puzzle played on its own, as an arcade game: slidey (9 tiles), slidey16 and slidey8.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void Slidey(int tiles)
    {
        // Each scene makes its own GameInput. GameInput.Awake destroys a second one while the
        // first is still Instance.
        Add<GameInput>(Make("GameInput"));
        var root = Make("Slidey Pieces Puzzle");
        var puzzle = Add<MiniGame_SlideyPiecesPuzzle>(root);

        var sprites = new List<Sprite>();
        // Makes one sprite per tile, named tile0 up to tile8 for the nine-tile scene.
        for (int i = 0; i < tiles; i++)
        {
            sprites.Add(new Sprite("tile" + i));
        }
        // The tile prefab gets an Image child named Tile.
        var tilePrefab = Engine.Prefab("GridTile");
        Add<Image>(Make("Tile", tilePrefab));

        var grid = Make("Grid", root);
        Add<GridLayoutGroup>(grid);
        var footer = Add<CanvasGroup>(Make("Footer", root));
        Add<TextMeshProUGUI>(Make("FooterText", footer.gameObject), "text", "Press E to start");
        // The game-over group starts invisible at alpha 0.
        var gameOver = Add<CanvasGroup>(Make("GameOver", root), "alpha", 0f);
        var gameOverText = Add<TextMeshProUGUI>(Make("GameOverText", gameOver.gameObject));

        // Built inactive, so its components get no Start until the object is activated.
        var timer = Make("Timer", root, false);
        var slideyTimer = Add<MiniGame_SlideyTimer>(timer);
        slideyTimer.timerText = Add<TextMeshProUGUI>(Make("TimerText", timer));
        slideyTimer.winText = Add<TextMeshProUGUI>(Make("WinText", timer));
        slideyTimer.loseText = Add<TextMeshProUGUI>(Make("LoseText", timer));
        // ArcadeHighscore fills its text in Start, so the best time shows only once this object is
        // activated.
        var highscore = Make("Highscore", root, false);
        Add<ArcadeHighscore>(highscore, "highscoreText", Add<TextMeshProUGUI>(Make("HighscoreText", highscore)));

        var endscreen = Make("Endscreen", root);
        // The endscreen's CanvasGroup sits on the same object and starts at alpha 0.
        var control = Add<MinigameEndscreenControl>(endscreen, "minigame", puzzle, "endScreen", Add<CanvasGroup>(endscreen, "alpha", 0f));

        // The puzzle is wired last, once every piece exists. Set also reaches non-public fields.
        Set(puzzle, "_GridImages", sprites);
        Set(puzzle, "ArcadeEndscreen", control);
        Set(puzzle, "_GridTilePrefab", tilePrefab);
        Set(puzzle, "_TileSelector", (RectTransform)Make("TileSelector", root, false).transform);
        Set(puzzle, "_GridParent", (RectTransform)grid.transform);
        Set(puzzle, "_FooterUI", footer);
        Set(puzzle, "GameOverUI", gameOver);
        Set(puzzle, "_GameOverText", gameOverText);
        Set(puzzle, "winSound", Sound("WinSound", root, 2f));
        Set(puzzle, "_StopMusic", Make("StopMusic", root, false));
        Set(puzzle, "_GameOver_SuccessMessage", "Puzzle solved!");
        Set(puzzle, "timerRef", slideyTimer);
        Set(puzzle, "highscoreTimerRef", highscore);
    }
}
