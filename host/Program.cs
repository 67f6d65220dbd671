/*
 * Drives the game from text commands. Main registers the scenes, starts the engine player and
 * reads standard input line by line until input ends or the player quits. Do dispatches each
 * command. Input commands act on the game, then advance frames through EnginePlayer.Frame so the
 * effect has run before the next line; run advances time by a given number of seconds. Show prints
 * the active hierarchy with its UI values, the IMGUI controls drawn last frame, and the audio now
 * playing. A command's exception is printed and the loop carries on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads FirstLoad and plays the engine player's part, reading one
/// command a line from standard input (see README.md). Logs come from the game.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EnginePlayer.Start();
        string line;
        while (!EnginePlayer.HasQuit && (line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so a blank
            // or all-space line has no words and is skipped.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The text after the command word keeps its inner spacing, so "click Play Again" gives
            // "Play Again" for labels with spaces.
            var rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                // Any exception from a command is printed and the loop reads the next line.
                Do(words[0], words.Skip(1).ToArray(), rest);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    static void Do(string command, string[] args, string rest)
    {
        switch (command)
        {
            case "run":
                // Numbers parse with the invariant culture, so "1.5" is read the same under any
                // locale.
                if (args.Length != 1 || !TryFloat(args[0], out float seconds))
                    Console.WriteLine("usage: run SECONDS");
                else
                    EnginePlayer.Run(seconds);
                break;
            case "call":
                if (args.Length < 2)
                    Console.WriteLine("usage: call OBJECT METHOD [ARG]");
                else
                    Call(args[0], args[1], args.Length > 2 ? string.Join(" ", args.Skip(2)) : null);
                break;
            case "click":
                Click(rest);
                break;
            case "tap":
                if (args.Length != 2 || !TryFloat(args[0], out float x) || !TryFloat(args[1], out float y))
                    Console.WriteLine("usage: tap X Y");
                else
                {
                    // The tap goes straight to IMGUI at the given coordinates, then one frame
                    // runs.
                    GUI.Click(new Vector2(x, y));
                    EnginePlayer.Frame();
                }
                break;
            case "swipe":
                Swipe(rest);
                break;
            case "key":
                if (!Enum.TryParse(rest, true, out KeyCode key))
                    Console.WriteLine("no key named " + rest);
                else
                {
                    Input.PressKey(key);
                    EnginePlayer.Frame();
                }
                break;
            case "load":
                // The scene is loaded by name and one frame runs.
                Application.LoadLevel(rest);
                EnginePlayer.Frame();
                break;
            case "show":
                Show();
                break;
            case "prefs":
                // PLAYERPREFS_PATH overrides the default file name. If the file is missing,
                // nothing is printed.
                var path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(path))
                    path = "PlayerPrefs.txt";
                if (File.Exists(path))
                    foreach (var pref in File.ReadAllLines(path))
                        Console.WriteLine(pref);
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    static bool TryFloat(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>What a uGUI button's OnClick does: a public method of a component on the named
    /// active object, with an int, float, bool or string argument read by the parameter's type.</summary>
    static void Call(string objectName, string methodName, string arg)
    {
        // The first match in Active's depth-first order wins, so a name used more than once, such
        // as "Message", resolves to the one met first.
        var go = Active().FirstOrDefault(o => o.name == objectName);
        if (go == null)
        {
            Console.WriteLine("no active object named " + objectName);
            return;
        }
        foreach (var component in go.GetComponents<Component>())
        {
            foreach (var method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var parameters = method.GetParameters();
                // Methods are matched by name and by count: one parameter when an argument is
                // given, none otherwise.
                if (method.Name != methodName || parameters.Length != (arg == null ? 0 : 1))
                    continue;
                object[] values = null;
                if (arg != null)
                {
                    var value = Parse(arg, parameters[0].ParameterType);
                    // If the argument does not parse as this overload's parameter type, the next
                    // candidate is tried instead of failing.
                    if (value == null)
                        continue;
                    values = new[] { value };
                }
                try
                {
                    method.Invoke(component, values);
                }
                catch (TargetInvocationException e)
                {
                    // The invoked method's own exception is printed unwrapped, and the frame below
                    // still runs.
                    Console.WriteLine(e.InnerException);
                }
                EnginePlayer.Frame();
                return;
            }
        }
        Console.WriteLine("no public method " + methodName + (arg == null ? "()" : "(" + arg + ")") + " on " + objectName);
    }

    static object Parse(string s, Type type)
    {
        if (type == typeof(string))
            return s;
        // Int and float both parse with the invariant culture. bool.TryParse accepts "true" or
        // "false" in any letter case. Any other parameter type yields null, so its method is
        // skipped.
        if (type == typeof(int) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            return i;
        if (type == typeof(float) && TryFloat(s, out float f))
            return f;
        if (type == typeof(bool) && bool.TryParse(s, out bool b))
            return b;
        return null;
    }

    /// <summary>Clicks the centre of the IMGUI control drawn last frame with that text (a button
    /// before any other kind).</summary>
    static void Click(string label)
    {
        var drawn = GUI.Drawn;
        // An exact, case-sensitive text match. A button is preferred, so if "Resume" is drawn as
        // both a label and a button, the button is clicked.
        int index = drawn.FindIndex(c => c.Text == label && c.Kind == "Button");
        if (index < 0)
            index = drawn.FindIndex(c => c.Text == label);
        if (index < 0)
        {
            Console.WriteLine("no control labelled \"" + label + "\"");
            return;
        }
        // The click lands on the centre of the control's rectangle from last frame, then one frame
        // runs.
        GUI.Click(drawn[index].Rect.center);
        EnginePlayer.Frame();
    }

    /// <summary>A one-finger swipe from the screen's centre by a fifth of its height (y up), then
    /// the three frames it takes: began, moved, ended.</summary>
    static void Swipe(string direction)
    {
        Vector2 dir;
        switch (direction)
        {
            case "left": dir = new Vector2(-1, 0); break;
            case "right": dir = new Vector2(1, 0); break;
            case "up": dir = new Vector2(0, 1); break;
            case "down": dir = new Vector2(0, -1); break;
            default:
                Console.WriteLine("usage: swipe left|right|up|down");
                return;
        }
        // On a 1080x1920 screen the swipe starts at (540, 960) and moves 384. A left swipe
        // therefore ends at (156, 960).
        var from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.Swipe(from, from + dir * (Screen.height / 5f));
        // Three frames let the touch run through its began, moved and ended phases.
        for (int i = 0; i < 3; i++)
            EnginePlayer.Frame();
    }

    /// <summary>Active objects, depth first, parents before children.</summary>
    static IEnumerable<GameObject> Active()
    {
        // Roots are pushed in reverse so the first root pops first. Children are also pushed in
        // reverse, so child 0 is visited before child 1.
        var stack = new Stack<GameObject>(EnginePlayer.RootObjects.Reverse());
        while (stack.Count > 0)
        {
            var go = stack.Pop();
            // An inactive object's children are never pushed, so its whole subtree is skipped,
            // even children that are active themselves.
            if (!go.activeSelf)
                continue;
            yield return go;
            for (int i = go.transform.childCount - 1; i >= 0; i--)
                stack.Push(go.transform.GetChild(i).gameObject);
        }
    }

    static int Depth(GameObject go)
    {
        // Counts every parent up to the root. Show uses this for two spaces of indent per level.
        int depth = 0;
        for (var t = go.transform.parent; t != null; t = t.parent)
            depth++;
        return depth;
    }

    static string Quote(string s)
    {
        // Null becomes an empty string, and newlines are escaped so each object or control stays
        // on one output line.
        return "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
    }

    static void Show()
    {
        Console.WriteLine("scene " + EnginePlayer.SceneName);
        var playing = new List<AudioSource>();
        foreach (var go in Active())
        {
            var line = new string(' ', 2 * Depth(go)) + go.name;
            var text = go.GetComponent<Text>();
            if (text != null)
                line += " " + Quote(text.text);
            var image = go.GetComponent<Image>();
            // "0.##" drops trailing zeros, so a fill of 0.5 prints "0.5" and a full fill prints
            // "1".
            if (image != null)
                line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            var slider = go.GetComponent<Slider>();
            if (slider != null)
                line += " value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            var guiText = go.GetComponent<GUIText>();
            if (guiText != null)
                line += " " + Quote(guiText.text);
            var guiTexture = go.GetComponent<GUITexture>();
            // A GUITexture with no texture adds nothing to the line.
            if (guiTexture != null && guiTexture.texture != null)
                line += string.Format(CultureInfo.InvariantCulture, " [{0}] at ({1:0.##}, {2:0.##})",
                    guiTexture.texture.name, go.transform.position.x, go.transform.position.y);
            Console.WriteLine(line);
            // Sources are gathered during the walk, so only playing sources on active objects are
            // listed.
            playing.AddRange(go.GetComponents<AudioSource>().Where(a => a.isPlaying));
        }
        Console.WriteLine("-- IMGUI");
        // Rectangle values are rounded to whole numbers in the IMGUI listing.
        foreach (var c in GUI.Drawn)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0},{3:0} {4:0}x{5:0})",
                c.Kind, Quote(c.Text), c.Rect.x, c.Rect.y, c.Rect.width, c.Rect.height));
        Console.WriteLine("-- audio");
        foreach (var a in playing)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} volume {2:0.##}",
                a.gameObject.name, a.clip != null ? a.clip.name : "(no clip)", a.volume));
    }
}
