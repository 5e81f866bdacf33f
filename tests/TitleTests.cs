/*
 * Plays the title scene and checks the splash, menu selection with key repeat, starting a new game
 * and continuing a saved one. It also checks the skipped splash when the title is entered from
 * extras. The background toggle is only offered after nightmare mode is completed, and its choice
 * is kept in global.json.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
    [Fact]
    public void SplashThenMenuThenHardNewGameLoadsTheGame()
    {
        string folder = Play.NewSaveFolder();
        string output = Play.Run("title", folder, "enter", "wait 2", "dump", "down", "down", "dump", "up", "enter", "down", "down", "enter", "wait 0.5", "dump");
        var dumps = output.Split("-- t=");
        Assert.Contains("Sound: Intro\nMixer MusicMasterVolume = 0 dB\nSplash button clicked", dumps[0]);
        Assert.Contains("Sound: Main Menu (looping)", dumps[0]);
        Assert.Contains("  Splash\n", dumps[1]);
        Assert.DoesNotContain("  Menu\n", dumps[1]);
        Assert.DoesNotContain("  Splash\n", dumps[2]);
        Assert.Contains("selected Continue", dumps[2]);
        Assert.Contains("Highlight, at (0.00, -80.00, 0.00)", dumps[2]);
        Assert.DoesNotContain("Title Screen", dumps[3]);
        Assert.Contains("\"DifficultyLevel\":2", Play.SaveFile(folder, "save.json"));
    }

    [Fact]
    public void HoldingDownRepeatsAfterHalfASecondUntilReleased()
    {
        string output = Play.Run("title", Play.NewSaveFolder(), "wait 2", "space", "hold down", "wait 0.4", "dump", "wait 0.15", "dump", "release down", "wait 1", "dump");
        var selected = Regex.Matches(output, @"selected ([\w ]+)").Select(m => m.Groups[1].Value);
        // The dumps read Continue at 0.4 seconds and Credits at 0.55, once repeating has begun.
        // They still read Credits a second after release, so repeating stops with the key.
        Assert.Equal(new[] { "Continue", "Credits", "Credits" }, selected);
    }

    [Fact]
    public void ContinueDoesNothingWithoutASaveAndLoadsTheSavedGameWithOne()
    {
        string folder = Play.NewSaveFolder();
        string output = Play.Run("title", folder, "wait 2", "space", "down", "enter", "enter", "down", "enter", "wait 1.1", "dump");
        // Continue with no save does nothing, so the later keys reach the credits, and this host
        // reports their scene as not registered.
        Assert.Contains("Scene 'CreditsScene' is not registered", output);
        // An empty JSON object is enough of a save for Continue to leave the title.
        File.WriteAllText(Path.Combine(folder, "save.json"), "{}");
        output = Play.Run("title", folder, "wait 2", "space", "down", "enter", "wait 0.1", "dump");
        Assert.DoesNotContain("Title Screen", output.Substring(output.LastIndexOf("-- t=")));
    }

    [Fact]
    public void FromTheExtrasMenuTheSplashIsSkipped()
    {
        string output = Play.Run("title-extras", Play.NewSaveFolder(), "down", "dump");
        Assert.Contains("animator idle trigger Skip", output);
        Assert.DoesNotContain("Sound: Intro", output);
        Assert.Contains("selected Continue", output);
    }

    [Fact]
    public void BackgroundAfterNightmareCandleRepeatAndTooltipQueue()
    {
        string folder = Play.NewSaveFolder();
        // This run only sets CompletedNightmareMode, which the later runs in the same folder pick
        // up.
        Play.Run("title", folder, "set CompletedNightmareMode 1");
        var dumps = Play.Run("title", folder, "seed 1", "wait 2", "space", "dump", "down", "down", "enter", "tip Hello", "tip Press {Interact}",
            "wait 1.5", "dump", "wait 3", "dump", "wait 10").Split("-- t=");
        Assert.Contains("  Cake\n", dumps[1]);
        Assert.Contains("text \"10th Anniversary\"", dumps[1]);
        Assert.Contains("  Bonnie\n", dumps[2]);
        Assert.Contains("text \"Default\"", dumps[2]);
        Assert.Contains("TooltipRect, at (0.00, 100.00, 0.00)\n    TooltipText, text \"Hello\"", dumps[2]);
        // The second tooltip shows after the first, with {Interact} replaced by E.
        Assert.Contains("TooltipRect, at (0.00, 100.00, 0.00)\n    TooltipText, text \"Press E\"", dumps[3]);
        // Every pulse time is collected: the first falls between 1 and 3 seconds, and consecutive
        // ones are 3 to 5.05 seconds apart.
        var pulses = Regex.Matches(string.Join("", dumps), @"Candle plays Candle Pulse \(([\d.]+)s\)").Select(m => float.Parse(m.Groups[1].Value)).ToList();
        Assert.InRange(pulses[0], 1f, 3f);
        Assert.All(pulses.Zip(pulses.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 3f, 5.05f));
        // A third run starts on the Bonnie background, so the choice made in the second run was
        // kept.
        dumps = Play.Run("title", folder, "wait 2", "space", "dump", "down", "down", "enter", "down", "enter").Split("-- t=");
        Assert.Contains("  Bonnie\n", dumps[1]);
        Assert.Contains("text \"Default\"", dumps[1]);
        Assert.Contains("\"TitleScreenCakeMode\":0", Play.SaveFile(folder, "global.json"));
    }

    [Fact]
    public void BackgroundBeforeNightmareIsHiddenSkippedAndStoresNothing()
    {
        string folder = Play.NewSaveFolder();
        string output = Play.Run("title", folder, "wait 2", "space", "down", "down", "dump");
        Assert.Contains("selected Credits", output);
        Assert.DoesNotContain("Background Toggle", output);
        Assert.DoesNotContain("Cake", output);
        Assert.DoesNotContain("TitleScreenCakeMode", Play.SaveFile(folder, "global.json"));
    }
}
