/*
 * Starts the example host as a child process for each run, feeding it input lines and returning
 * everything it prints. Save files are read from the folder passed to it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host as a player would: a scene, typed lines, and a save folder of the test's own.
/// </summary>
public static class Play
{
    public static string NewSaveFolder() => Directory.CreateTempSubdirectory("game-test-").FullName;

    public static string Run(string scene, string saveFolder, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" {scene}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = saveFolder;
        using var process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", lines) + "\n");
        // Closing stdin ends the input, so the host reads no lines after the last one given.
        process.StandardInput.Close();
        // Reading all output before WaitForExit stops a full output pipe from stalling the child.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Any line that mentions Exception fails the calling test.
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    public static string SaveFile(string saveFolder, string name)
    {
        string path = Path.Combine(saveFolder, name);
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }
}
