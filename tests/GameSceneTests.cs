/*
 * Drives the Game scene and reads its state from the dumps, the text after each "-- t=" marker.
 * The tests cover the door that only one character opens, the launcher, the poster shake, and the
 * slidey puzzle played inside the game. After that puzzle is won, the hidden players must come
 * back and the win must be stored in save.json.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameSceneTests
{
    /// <summary>
    /// The test relies on these moves solving the puzzle that is shuffled after "seed 42".
    /// </summary>
    const string SolvedFromSeed42 = "down right right space left up space left space down left space right down space right space up right space left up space left space up left space right up space down right space down space right down space";

    static string[] Dumps(string output) => output.Split("-- t=").Skip(1).ToArray();

    [Fact]
    public void DoorOpensForOswaldOnly()
    {
        var dumps = Dumps(Play.Run("Game", Play.NewSaveFolder(), "door bonnie", "use", "door none", "use", "dump", "door oswald", "use", "dump"));
        Assert.Contains("Door, animator idle", dumps[0]);
        Assert.Contains("Door, animator Open", dumps[1]);
    }

    [Fact]
    public void LauncherPushesBallsTowardTheirArrows()
    {
        var dumps = Dumps(Play.Run("Game", Play.NewSaveFolder(), "seed 1", "dump", "launch", "dump"));
        Assert.Matches(@"Ball1, at .*velocity \(0\.00, 2\.00, 0\.00\) spin -?2\.00", dumps[0]);
        Assert.Matches(@"Ball2, at .*velocity \(4\.00, 4\.00, 0\.00\) spin -?2\.00", dumps[0]);
        Assert.Matches(@"Ball1, at .*velocity \(0\.00, 4\.00, 0\.00\)", dumps[1]);
        Assert.Matches(@"Ball2, at .*velocity \(8\.00, 8\.00, 0\.00\)", dumps[1]);
        Assert.Equal(2, Regex.Matches(dumps[1], @"Gizmo line .* RGBA\(0\.00, 1\.00, 0\.00, 1\.00\)").Count);
    }

    [Fact]
    public void ShakeJittersWithinMagnitudeAndReturns()
    {
        var dumps = Dumps(Play.Run("Game", Play.NewSaveFolder(), "shake", "wait 0.2", "dump", "wait 0.5", "dump"));
        var at = Regex.Match(dumps[0], @"Poster, at \(([-\d.]+), ([-\d.]+),");
        float x = float.Parse(at.Groups[1].Value), y = float.Parse(at.Groups[2].Value);
        // The first dump, taken mid-shake, must show the poster moved off (50, 20) by at most 5 on
        // each axis. The second dump must show it back exactly there.
        Assert.True((x, y) != (50f, 20f) && Math.Abs(x - 50f) <= 5f && Math.Abs(y - 20f) <= 5f);
        Assert.Contains("Poster, at (50.00, 20.00, 0.00)", dumps[1]);
    }

    [Fact]
    public void PuzzleInGameHidesPlayersStoresItsWinAndGivesThemBack()
    {
        string folder = Play.NewSaveFolder();
        // Each move goes on its own input line, and every space is followed by a 0.2 second wait.
        var moves = SolvedFromSeed42.Replace(" ", "\n").Replace("space", "space\nwait 0.2");
        string output = Play.Run("Game", folder, "wait 0.1", "seed 42", "load slidey", "dump", "wait 1", "e", "wait 1", moves, "wait 10", "dump");
        var dumps = Dumps(output);
        var players = new[] { "Oswald", "Spring Bonnie", "HUD" };
        Assert.Contains("Spring Bonnie AI disabled", output);
        Assert.DoesNotContain("playing Same Room Music", dumps[0]);
        // Intersect keeps only whole lines equal to a player name, so an empty result means none
        // of the three stands alone on a line while the puzzle is up.
        Assert.Empty(dumps[0].Split('\n').Intersect(players));
        Assert.Contains("Success You Win!", output);
        Assert.Equal(players, dumps[1].Split('\n').Intersect(players));
        Assert.DoesNotContain("Slidey Pieces Puzzle", dumps[1]);
        Assert.Contains("\"EventsCompleted\":[\"Arcade/SlideyPiecePuzzle\"]", Play.SaveFile(folder, "save.json"));
    }
}
