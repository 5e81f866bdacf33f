/*
 * Plays the slidey puzzle scenes and checks several things: the board layout, the win and the
 * records it leaves in global.json, the check on the sprite count, and leaving with escape against
 * the right mouse button.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SlideyTests
{
    // The moves that solve the puzzle that seed 184 shuffles, worked out once for that seed.
    const string Seed184Solution = "right down down space|up left space|left up space|up left space|right up space|down right space|"
        + "down space|left down space|up left space|right up space|right space|down right space";

    /// <summary>
    /// Each group becomes its words as separate lines, followed by a 0.2 second wait; for example,
    /// "down space" gives down, space, wait 0.2.
    /// </summary>
    static string[] Solve() => Seed184Solution.Split('|').SelectMany(move => move.Split(' ').Append("wait 0.2")).ToArray();

    [Fact]
    public void SolvedPuzzleWinsKeepsTheBestTimeUnlocksTheMusicAndStartsAgain()
    {
        string folder = Play.NewSaveFolder();
        var moves = Solve();
        // The dump goes after the first nine move lines, which are the first two groups with their
        // waits, so the board shows up partly solved.
        string output = Play.Run("slidey", folder, new[] { "seed 184", "e", "wait 1" }.Concat(moves.Take(9)).Append("dump").Concat(moves.Skip(9))
            .Concat(new[] { "wait 6", "dump", "wait 2", "dump" }).ToArray());
        // This matches the dump text exactly, indentation included: the tile at (100, -100) is the
        // empty one, and the next grid cell at (200, -100) follows it.
        Assert.Contains("(100.00, -100.00, 0.00)\n      Tile, sprite none (clear)\n    GridTile(Clone), at (200.00, -100.00, 0.00)", output);
        Assert.Contains("(100.00, -200.00, 0.00)\n      Tile, sprite tile3\n      TileSelector\n", output);
        Assert.Contains("Success You Win!", output);
        Assert.Matches(@"WinText, text ""Time Accomplished: 00:00:0\d""", output);
        string global = Play.SaveFile(folder, "global.json");
        Assert.Contains("\"isSlideyPuzzleBeaten\":1", global);
        Assert.Contains("\"AltMusic/Slidey Pieces Puzzle\":1", global);
        Assert.Matches("\"SlideyPiecesHighscore\":\\d", global);
        Assert.Contains("Footer, alpha 1.00", output.Substring(output.LastIndexOf("-- t=")));
    }

    [Fact]
    public void SixteenSpritesLayFifteenTilesAndTheGapLast()
    {
        string output = Play.Run("slidey16", Play.NewSaveFolder(), "wait 0.5", "dump");
        var sprites = Regex.Matches(output, @"Tile, sprite (\w+)").Select(m => m.Groups[1].Value).ToList();
        // The first fifteen sprites must be tile0 to tile14 in any order, so both lists are sorted
        // before comparing; the sixteenth must be none.
        Assert.Equal(Enumerable.Range(0, 15).Select(i => "tile" + i).OrderBy(s => s), sprites.Take(15).OrderBy(s => s));
        Assert.Equal(new[] { "none" }, sprites.Skip(15));
    }

    [Fact]
    public void WrongSpriteCountStopsTheSetup()
    {
        string output = Play.Run("slidey8", Play.NewSaveFolder(), "wait 1", "dump");
        Assert.Contains("Amount of added sprites is incorrect", output);
        Assert.DoesNotContain("GridTile", output);
    }

    [Fact]
    public void EscapeEndsAsALossButTheRightMouseButtonDoesNot()
    {
        string folder = Play.NewSaveFolder();
        string output = Play.Run("slidey", folder, "e", "wait 1", "rmb", "dump", "escape", "dump");
        // Without Skip, index 0 is the text before any dump, so index 1 is the dump after rmb and
        // index 2 the dump after escape.
        var dumps = output.Split("-- t=");
        Assert.Contains("Grid", dumps[1]);
        Assert.DoesNotContain("Grid", dumps[2]);
        Assert.Contains("EarlyExitFix", output);
        Assert.DoesNotContain("isSlideyPuzzleBeaten", Play.SaveFile(folder, "global.json"));
    }
}
