/*
 * Runs one build of the game from the console. Main picks the build by its first argument and
 * points the data folder and a per-build PlayerPrefs file at the program's folder. It then starts
 * the build and hands each input line to Run until input ends, quit is typed or the game calls
 * Application.Quit. Run maps the first word of a line to calls on Player, most of them followed by
 * one Player.Step. Show prints the active objects, their sprites and texts, and the saved prefs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game: loads a build's scenes and turns typed commands into frames and
/// input. None of the game's logic is here.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each build lists its scenes as name and setup pairs. The array order matches the level
    /// numbers the scene classes state, so start is level 0 of shooter and runner is level 0 of
    /// runner.
    /// </summary>
    public static readonly Dictionary<string, (string name, Action setup)[]> Builds = new Dictionary<string, (string, Action)[]>
    {
        ["shooter"] = new (string, Action)[] { ("start", Shooter.StartMenu), ("main", Shooter.Battle), ("splash", Shooter.Splash) },
        ["runner"] = new (string, Action)[] { ("runner", Runner.Run), ("record", Runner.Record) },
    };

    public static int Main(string[] args)
    {
        // With no argument the shooter runs. An unknown build name prints the usage line and exits
        // with code 2.
        string build = args.Length > 0 ? args[0] : "shooter";
        if (!Builds.ContainsKey(build))
        {
            Console.Error.WriteLine("usage: example shooter|runner");
            return 2;
        }
        Player.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        // The build name is part of the file name, so each build keeps its own saved values, for
        // example runner-PlayerPrefs.txt.
        Player.PrefsFile = Path.Combine(AppContext.BaseDirectory, build + "-PlayerPrefs.txt");
        Start(build);
        // The loop ends at end of input, on a line that trims to quit, or once Application.Quit
        // has set Player.Quitted.
        for (string line; !Player.Quitted && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Run(line);
        return 0;
    }

    public static void Start(string build)
    {
        // Layers 8 and 9 are named before any scene is built, because the scene code looks these
        // names up with LayerMask.NameToLayer.
        Player.Layers[8] = "Ground";
        Player.Layers[9] = "Monster";
        // The Android bridge answers getPackageName with this value, so each build reports its
        // own, for example com.example.shooter.
        Player.PackageName = "com.example." + build;
        Player.Start(Builds[build]);
        // One Step runs before the first command is read.
        Player.Step();
    }

    /// <summary>
    /// The invariant culture makes 1.5 parse the same on every locale. A malformed number throws
    /// FormatException out of Run.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Carries out one command line.</summary>
    public static void Run(string line)
    {
        // The line is split only once: w[0] is the command and rest keeps the remaining text with
        // its spaces, for scene names and typed text. The array a splits rest into words for the
        // numeric commands. For example, "click 400 240 1" gives rest "400 240 1" and three words
        // in a.
        string[] w = line.Trim().Split(' ', 2);
        string rest = w.Length > 1 ? w[1] : "";
        string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "scene":
                Application.LoadLevel(rest);
                Player.Step();
                break;
            case "wait":
                // No Step follows here; the number of seconds goes to Player.Wait as typed.
                Player.Wait(F(rest));
                break;
            case "click":
                // Press and release are stepped separately, so the button is down in one Step and
                // up in the next. The optional third word picks a button, and Input only holds
                // buttons 0 to 2.
                Player.Press(F(a[0]), F(a[1]), a.Length > 2 ? int.Parse(a[2]) : 0);
                Player.Step();
                Player.Release(a.Length > 2 ? int.Parse(a[2]) : 0);
                Player.Step();
                break;
            case "drag":
                Player.Press(F(a[0]), F(a[1]));
                Player.Step();
                // The pointer moves in nine equal steps and reaches the end point exactly at i =
                // 9. From (0, 0) to (90, 0) it visits x = 10, 20 and so on up to 90, with a Step
                // after each move.
                for (int i = 1; i < 10; i++)
                {
                    Player.Move(F(a[0]) + (F(a[2]) - F(a[0])) * i / 9, F(a[1]) + (F(a[3]) - F(a[1])) * i / 9);
                    Player.Step();
                }
                Player.Release();
                Player.Step();
                break;
            case "button":
                // A missing or inactive name prints a message, but the Step still runs.
                if (!Player.Click(rest))
                    Console.WriteLine("No active button or toggle named " + rest);
                Player.Step();
                break;
            case "key":
                // The name must be a KeyCode member, and KeyCode here has only Escape. Any other
                // name throws ArgumentException.
                Player.KeyUp(Enum.Parse<KeyCode>(rest));
                Player.Step();
                break;
            case "type":
                Player.Type(rest);
                Player.Step();
                break;
            case "gui":
                Player.GuiClick(rest);
                Player.Step();
                break;
            case "ads":
                ChartboostSDK.Chartboost.NoAds = rest == "off";
                break;
            case "show":
                Show();
                break;
            // A blank line does nothing instead of printing the command list.
            case "":
                break;
            default:
                Console.WriteLine("Commands: scene NAME, wait SECONDS, click X Y [BUTTON], drag X1 Y1 X2 Y2, button NAME, key NAME, type TEXT, gui LABEL, ads on|off, show, quit");
                break;
        }
    }

    static void Show()
    {
        // Only objects active in the hierarchy are listed, and the Text pass below reuses this
        // same set.
        GameObject[] active = Player.Scene().Where(g => g.activeInHierarchy).ToArray();
        Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + ", time scale " + Time.timeScale);
        foreach (GameObject g in active)
            Console.WriteLine("  " + g.name + " " + g.transform.position + (g.GetComponent<Image>()?.sprite is Sprite s ? " " + s.name : ""));
        foreach (Text t in active.Select(g => g.GetComponent<Text>()).Where(t => t != null))
            Console.WriteLine("  " + t.name + ": " + t.text);
        // PlayerPrefs rewrites this file on every SetInt, so these lines are the saved key=value
        // pairs.
        if (File.Exists(Player.PrefsFile))
            Console.WriteLine("  PlayerPrefs: " + string.Join(", ", File.ReadAllLines(Player.PrefsFile)));
    }
}
