using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does (its scene builders), with PlayerPrefs in a file of this test run,
/// and drives frames, clicks and swipes; Log holds what the game printed.
/// </summary>
public static class Game
{
    static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt");
    static StringWriter log = new StringWriter();

    public static string Log { get { return log.ToString(); } }

    /// <summary>A fresh player with empty PlayerPrefs (then `prefs` applied), FirstLoad loaded, then `scene` when given.</summary>
    public static void Start(string scene = null, Action prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsPath);
        // The pause is static: a test that ended on a death screen would leave the next run paused.
        if (GameController.IsPaused)
            GameController.Instance.Reset(2);
        EnginePlayer.Reset();
        File.Delete(PrefsPath);
        log = new StringWriter();
        Console.SetOut(log);
        if (prefs != null)
            prefs();
        Scenes.Register();
        EnginePlayer.Start();
        if (scene != null)
            Load(scene);
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        EnginePlayer.Frame();
        Assert.Equal(scene, EnginePlayer.SceneName);
    }

    /// <summary>Game time without waiting for the clock.</summary>
    public static void Frames(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds * 30); i++)
            EnginePlayer.Frame();
    }

    /// <summary>Game time in a run, which plays at GameController's time scale.</summary>
    public static void Play(float seconds)
    {
        Frames(seconds / GameController.Instance.timeScale);
    }

    public static T Find<T>(string objectName) where T : Component
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    public static GameObject Object(string name)
    {
        return GameObject.Find(name);
    }

    public static bool Drawn(string label)
    {
        return GUI.Drawn.Any(control => control.Text == label);
    }

    /// <summary>Clicks the IMGUI control drawn last frame with that label; one frame.</summary>
    public static void Click(string label)
    {
        var control = GUI.Drawn.First(c => c.Text == label && c.Kind != "Label");
        GUI.Click(control.Rect.center);
        EnginePlayer.Frame();
    }

    public static void Swipe(float dx, float dy)
    {
        var from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.Swipe(from, from + new Vector2(dx, dy));
        Frames(0.1f);
    }
}
