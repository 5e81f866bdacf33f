/*
 * Plays the table hiding scene from a prepared save.json and checks the flashlight minigame.
 * Flashing while the enemy peeks wins and sends the player off to escape. Flashing too early,
 * never flashing, or flashing with an empty battery ends in the kill and a recorded failure. The
 * tutorial screen appears only while the save has no win.
 */
using System.IO;
using Xunit;

public class TableTests
{
    static string SaveFolder(string events = "")
    {
        string folder = Play.NewSaveFolder();
        // Writes a minimal save whose EventsCompleted holds the given comma-separated event names,
        // so a test can start with or without TableHidingWon.
        File.WriteAllText(Path.Combine(folder, "save.json"), "{\"EventsCompleted\":[" + events + "],\"DifficultyLevel\":0,\"Scene\":\"Game\",\"Events\":{}}");
        return folder;
    }

    [Fact]
    public void FlashOnThePeekWinsAndBonnieMustEscape()
    {
        string folder = SaveFolder();
        // Index 0 is the text before the first dump, so dumps[1] is the first dump, taken just
        // before the flash.
        var dumps = Play.Run("table", folder, "seed 2", "special 1 0", "wait 4.6", "dump", "f", "dump", "wait 1", "dump").Split("-- t=");
        Assert.Contains("GoldenBonnie, animator Peek", dumps[1]);
        Assert.Contains("PressIcon", dumps[1]);
        Assert.Contains("Sound: SuccessSfx", dumps[1]);
        Assert.Contains("GoldenBonnie, animator Blind", dumps[2]);
        Assert.Contains("Table Hiding Minigame", dumps[2]);
        Assert.Contains("PlayerMustEscape left", dumps[2]);
        Assert.DoesNotContain("Table Hiding Minigame", dumps[3]);
        Assert.Contains("\"TableHidingWon\"", Play.SaveFile(folder, "save.json"));
    }

    [Fact]
    public void EarlyFlashMissedWindowAndNoBatteryLose()
    {
        string early = SaveFolder();
        var dumps = Play.Run("table", early, "seed 2", "special 1 0", "wait 1", "f", "dump", "wait 2.1", "dump").Split("-- t=");
        Assert.Contains("Flashlight, animator PowerOn", dumps[1]);
        Assert.Contains("GoldenBonnie, animator idle", dumps[1]);
        Assert.Contains("GoldenBonnie, animator Kill", dumps[2]);
        Assert.Contains("Jumpscare, scale (-1.00, 1.00, 1.00)", dumps[2]);
        Assert.Contains("Screen, at", dumps[2]);
        Assert.Contains("Sound: KillSfx", dumps[1]);
        Assert.Contains("HidingFlashlightFailure", Play.SaveFile(early, "save.json"));

        string missed = SaveFolder();
        // With no flash at all, the kill happens and the player is never told to escape.
        string output = Play.Run("table", missed, "seed 2", "special 1 0", "wait 6", "dump", "wait 3", "dump");
        Assert.Contains("GoldenBonnie, animator Kill", output);
        Assert.Contains("  Jumpscare\n", output);
        Assert.DoesNotContain("PlayerMustEscape", output);
        Assert.DoesNotContain("Table Hiding Minigame", output.Split("-- t=")[2]);
        Assert.Contains("HidingFlashlightFailure", Play.SaveFile(missed, "save.json"));

        string empty = SaveFolder();
        dumps = Play.Run("table", empty, "seed 2", "special 1 0", "battery 0", "wait 4.6", "f", "wait 1.05", "dump", "wait 0.5").Split("-- t=");
        Assert.Contains("Flashlight, animator NoPower", dumps[1]);
        Assert.Contains("NoBatteryUI, animator NoBattery", dumps[1]);
        Assert.Contains("GoldenBonnie, animator NoChargeTaunt", dumps[1]);
        // dumps[0] holds everything up to the one dump, the flash included, so no success sound
        // may have played.
        Assert.DoesNotContain("Sound: SuccessSfx", dumps[0]);
        Assert.Contains("HidingFlashlightFailure", Play.SaveFile(empty, "save.json"));
    }

    [Fact]
    public void TutorialShowsOnlyBeforeAWin()
    {
        // With no win saved, the tutorial and the hud are fully shown at 2 seconds and have both
        // faded to alpha 0 by 9 seconds.
        var first = Play.Run("table", SaveFolder(), "wait 2", "dump", "wait 7", "dump").Split("-- t=");
        Assert.Contains("TutorialScreen, alpha 1.00", first[1]);
        Assert.Contains("Hud, alpha 1.00", first[1]);
        Assert.Contains("TutorialScreen, alpha 0.00", first[2]);
        Assert.Contains("Hud, alpha 0.00", first[2]);

        // With TableHidingWon already saved, no tutorial appears, but the hud still shows and then
        // fades.
        var won = Play.Run("table", SaveFolder("\"TableHidingWon\""), "wait 2", "dump", "wait 7", "dump").Split("-- t=");
        Assert.DoesNotContain("TutorialScreen", won[1]);
        Assert.Contains("Hud, alpha 1.00", won[1]);
        Assert.Contains("Hud, alpha 0.00", won[2]);
    }
}
