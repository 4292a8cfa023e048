/*
 * Drives the game from typed lines. Main applies the -vrmode and -screen options, registers the
 * scenes and loads loadingScene, then reads standard input until it ends or Host.QuitRequested is
 * set. Run maps each line's first word to one Host call. Lines it rejects, or whose numbers fail
 * to parse, are echoed as unknown. The active scene's name is printed last.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>The host: registers the scenes, starts loadingScene and runs frames, one typed command a line.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int width = 1920, height = 1080;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "-vrmode")
            {
                UnityEngine.VR.VRSettings.enabled = true;
            }
            else if (args[i] == "-screen" && i + 1 < args.Length)
            {
                // The value is split on 'x', so "-screen 1280x720" gives width 1280 and height
                // 720.
                string[] size = args[++i].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
        }
        Host.SetScreen(width, height);
        Scenes.Register();
        Host.LoadScene("loadingScene");

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator list splits on whitespace and drops empty entries, so "key   Space"
            // gives two words and a blank line gives none.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            bool known;
            try
            {
                known = Run(words);
            }
            catch (FormatException)
            {
                // A FormatException from parsing inside Run, as from "screen 800 wide", counts as
                // an unknown command and does not end the loop.
                known = false;
            }
            if (!known)
            {
                Console.WriteLine("error: unknown command: " + line);
            }
        }
        Console.WriteLine("Active scene: " + Host.ActiveSceneName);
    }

    /// <summary>Runs one command; false when it is not one of the host's commands.</summary>
    static bool Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            // When a case's when-guard fails, control goes on to default, so "key Foo", "mouse 2"
            // or a bare "key" returns false.
            case "key" when Enum.TryParse(arg, out KeyCode key):
                Host.PressKey(key);
                break;
            case "mouse" when arg == "0" || arg == "1":
                Host.PressMouse(int.Parse(arg));
                break;
            case "pad" when Enum.TryParse(arg, out InControl.InputControlType control):
                Host.PressPad(control);
                break;
            case "cursor" when words.Length == 3:
                Host.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0));
                break;
            case "screen" when words.Length == 3:
                Host.SetScreen(int.Parse(words[1]), int.Parse(words[2]));
                break;
            // wait and show return early, so they skip the two frames that follow input commands.
            case "wait" when arg != null:
                Host.RunFor(Number(arg));
                return true;
            case "show":
                foreach (string text in Host.ActiveTexts())
                {
                    Console.WriteLine("| " + text.Replace("\n", "\n| "));
                }
                return true;
            default:
                return false;
        }
        // The press frame, then a frame without it, so that the next command's press is a new one.
        Host.RunFrame();
        Host.RunFrame();
        return true;
    }

    /// <summary>
    /// Invariant culture keeps '.' as the decimal point, so "0.5" parses the same in any locale.
    /// </summary>
    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
