// The start: a console host that does the engine's part. It builds a named scene in code, runs frames,
// turns each typed line into input and prints what the game logs; `dump` prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>Scene lines: a scene's builder adds the lines that stand for its own triggers.</summary>
    public static readonly Dictionary<string, Action<string[]>> SceneLines = new Dictionary<string, Action<string[]>>();

    public static int Main(string[] args)
    {
        // Scenes are registered before the argument is checked, so HasScene and SceneNames see
        // every scene.
        Scenes.RegisterAll();
        if (args.Length > 0)
        {
            // An unknown name exits with code 1 before any input is read. With no argument, Main
            // loads no scene at all.
            if (!Engine.HasScene(args[0]))
            {
                Console.WriteLine($"There is no scene named '{args[0]}'. Scenes: {string.Join(", ", Engine.SceneNames)}");
                return 1;
            }
            SceneManager.LoadScene(args[0]);
        }
        // The first frame waits for the first line that is not a seed, so that a seed reaches the scene's start.
        bool started = false;
        string line;
        // The quit flag is checked before each read, so a quit raised by one line stops the loop
        // without reading another.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "  wait   2 " gives ["wait", "2"] and a blank line
            // gives no words and is skipped.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // For the input "seed 5" then "dump", the seed is applied with no frame run yet. At
            // "dump", the first frame runs and then the dump prints.
            if (words.Length > 0 && words[0] != "seed" && !started)
            {
                started = true;
                Engine.Frame();
            }
            if (words.Length > 0)
            {
                RunLine(words);
            }
        }
        return 0;
    }

    static void RunLine(string[] words)
    {
        // A missing second word becomes "", which the int and float parses below reject.
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(arg));
                return;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(arg));
                return;
            case "dump":
                Dump();
                return;
            case "set":
                // "set Key 3" stores 3 under Key, so this needs a third word.
                GlobalSave.Current.SetInt(arg, int.Parse(words[2]));
                return;
            case "load":
                // Additive loading keeps the current scene's objects. One frame then runs so the
                // added objects get their first frame before the next line.
                SceneManager.LoadScene(arg, LoadSceneMode.Additive);
                Engine.Frame();
                return;
            case "join":
                // "join , 1 2 3" joins [1, 2, 3] with ",". The word none stands for an empty
                // separator, which a space-split line cannot carry.
                var numbers = words.Skip(2).Select(int.Parse).ToArray();
                Console.WriteLine(ConvertIntArrayToString.IntArrayToString(numbers, arg == "none" ? "" : arg));
                return;
            case "hold":
            case "release":
                // If no control has that name, the break falls through to the scene lines and then
                // to the tap lookup below.
                if (InputSystem.FindControl(arg) is InputControl held)
                {
                    InputSystem.SetPressed(held, words[0] == "hold");
                    Engine.Frame();
                    return;
                }
                break;
        }
        // A scene line receives the words after its name, and one frame follows.
        if (SceneLines.TryGetValue(words[0], out var sceneLine))
        {
            sceneLine(words.Skip(1).ToArray());
            Engine.Frame();
        }
        else if (InputSystem.FindControl(words[0]) is InputControl control)
        {
            // A bare control name is a tap: it stays pressed for one frame, then released for one,
            // so listeners see both the press and the release.
            InputSystem.SetPressed(control, true);
            Engine.Frame();
            InputSystem.SetPressed(control, false);
            Engine.Frame();
        }
        else
        {
            Console.WriteLine($"Unknown line: {string.Join(' ', words)}");
        }
    }

    static void Dump()
    {
        // Shows game time to two decimals.
        Console.WriteLine($"-- t={Time.time:0.00}s");
        foreach (var root in Engine.Roots)
        {
            Dump(root, 0);
        }
        // Gizmo drawing runs only after the whole tree is printed, so its output comes between the
        // tree and the closing "--".
        foreach (var root in Engine.Roots)
        {
            foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>())
            {
                Engine.Call(mb, "OnDrawGizmos");
            }
        }
        Console.WriteLine("--");
    }

    static void Dump(GameObject go, int depth)
    {
        // Children are not visited here, so an inactive object hides its whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        var parts = new List<string> { go.name };
        // The test uses local position but the world position is printed. A child at local (0, 1,
        // 0) under a parent at (5, 0, 0) prints as being at (5, 1, 0).
        if (go.transform.localPosition != Vector3.zero)
        {
            parts.Add("at " + go.transform.position);
        }
        if (go.transform.localScale != Vector3.one)
        {
            parts.Add("scale " + go.transform.localScale);
        }
        foreach (var c in go.GetComponents<Component>())
        {
            // A component adds at most one part, from the first case that fits. An AudioSource
            // counts only while it plays, and unmatched components add nothing.
            string part = c switch
            {
                TMPro.TMP_Text t => $"text \"{t.text}\"",
                CanvasGroup g => $"alpha {g.alpha:0.00}",
                UnityEngine.UI.Image i => $"sprite {(i.sprite ? i.sprite.name : "none")}{(i.color.a == 0 ? " (clear)" : "")}",
                Animator a => $"animator {a.CurrentState ?? "idle"}{(a.LastTrigger != null ? " trigger " + a.LastTrigger : "")}",
                AudioSource s when s.isPlaying => $"playing {s.clip.name}",
                Rigidbody r => $"velocity {r.velocity} spin {r.angularVelocity.z:0.00}",
                Rigidbody2D r => $"velocity {r.velocity}",
                SelectionManager s => $"selected {(s.Selected ? s.Selected.name : "none")}",
                _ => null,
            };
            if (part != null)
            {
                parts.Add(part);
            }
        }
        // Indents two spaces per depth level.
        Console.WriteLine(new string(' ', depth * 2) + string.Join(", ", parts));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Dump(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
