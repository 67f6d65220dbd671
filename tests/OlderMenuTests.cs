/*
 * Drives the SelectMode scene's menus through simulated clicks, taps, swipes and frames, then
 * checks the scene's current screen, the controls drawn in the last frame, player prefs and the
 * log. Each test begins with Open, which starts a fresh game with optional prefs, lets a tenth of
 * a second pass and presses one main-menu button. Control finds a drawn control by its text, and
 * Tap clicks a point and advances one frame so the click takes effect. Buy builds on both to
 * scroll the store and press a row's buy button. The last test checks how InputController
 * classifies a swipe by its length and direction.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using UIType = SelectModeSceneController.UIType;
using InputType = InputController.InputType;

/// <summary>The older IMGUI menus of the SelectMode scene (jobs 15–19) and InputController's swipe rule.</summary>
public class OlderMenuTests
{
    /// <summary>
    /// Read on every call, so it follows the instance of whichever scene load is current.
    /// </summary>
    static SelectModeSceneController Scene { get { return SelectModeSceneController.Instance; } }

    /// <summary>
    /// Takes the first control with that text from the list drawn last frame; First throws when
    /// none matches, so a lookup also asserts that the text is on screen.
    /// </summary>
    static GUI.Control Control(string text) { return GUI.Drawn.First(c => c.Text == text); }

    /// <summary>
    /// The frame after the click lets it be handled before the caller reads any state.
    /// </summary>
    static void Tap(Vector2 point) { GUI.Click(point); EnginePlayer.Frame(); }

    /// <summary>A fresh game in SelectMode (unless `fresh` is false: the scene already loaded), then a main menu button.</summary>
    static void Open(string button, Action prefs = null, bool fresh = true)
    {
        // With fresh false the scene is taken as already loaded, which lets a test reload it
        // itself and check what outlives the reload.
        if (fresh) Game.Start("SelectMode", prefs);
        Game.Frames(0.1f);
        // A null button only lets the menu settle, leaving the main menu on screen.
        if (button != null) { Game.Click(button); Game.Frames(0.1f); }
    }

    [Fact]
    public void OlderMenusSwitchScreensWithCloudsShowLeaderboardAndCloseDialogs()
    {
        Open(null);
        Thread.Sleep(500); // the clouds drift by the wall clock
        Game.Frames(0.1f);
        // Snapshot of every cloud's position after the half-second sleep; the first must already
        // be past 0.105.
        var clouds = Scene.mainMenu.clouds.Select(c => c.pos).ToArray();
        Assert.True(clouds[0].x > 0.105f);
        Game.Click("Options");
        Game.Frames(0.1f);
        for (int i = 0; i < clouds.Length; i++) // carried over, not back at their starting spots
            Assert.True((clouds[i] - Scene.optionsMenu.clouds[i].pos).magnitude < 0.003f);
        Game.Click("Back");
        Game.Frames(0.1f);
        // Each tuple holds a button to press, the screen it must open and a text that screen
        // draws; Options and Stats are reached both by their word buttons and by icon buttons, and
        // the upgrade icon opens the store.
        var screens = new[] {
            Tuple.Create("Play", UIType.LocationMenu, "location-normal"), Tuple.Create("Options", UIType.OptionsMenu, "Music"),
            Tuple.Create("Stats", UIType.StatsMenu, "Single Fly"), Tuple.Create("settings-button", UIType.OptionsMenu, "Music"),
            Tuple.Create("stats-button", UIType.StatsMenu, "Single Fly"), Tuple.Create("upgrade-button", UIType.StoreMenu, "Powerups") };
        foreach (var s in screens)
        {
            Game.Click(s.Item1);
            Game.Frames(0.1f);
            Assert.Equal(s.Item2, Scene.CurrentType);
            // The button name is the failure message, so a failing row can be told apart; More
            // Games stands for the main menu, which must no longer be drawn.
            Assert.True(Game.Drawn(s.Item3) && !Game.Drawn("More Games"), s.Item1);
            Game.Click("Back");
            Game.Frames(0.1f);
            Assert.Equal(UIType.MainMenu, Scene.CurrentType);
            // Back must restore the main menu and stop drawing the sub-screen's text.
            Assert.True(Game.Drawn("More Games") && !Game.Drawn(s.Item3), s.Item1);
        }

        Game.Click("leaderboard-button");
        // The leaderboard is checked only through its log line.
        Assert.Contains("Social: leaderboard shown", Game.Log);

        int yes = 0; // UIController's form: a Yes handler only
        // The Yes handler is counted, so the test proves it ran exactly once and that the dialog
        // is gone after the choice.
        Scene.mainMenu.ShowDialog("New Game", "Start a new game?", MenuScreen.DialogInfo.DialogButtonsType.YesNo, () => yes++);
        Game.Frames(0.1f);
        Assert.True(Game.Drawn("Start a new game?") && Game.Drawn("No"));
        Game.Click("Yes");
        Game.Frames(0.1f);
        Assert.Equal(1, yes);
        Assert.False(Game.Drawn("Start a new game?"));
    }

    [Fact]
    public void OlderOptionsSetSliderAndTogglesAndStoreThemOnlyOnBack()
    {
        Open("Options");
        // The first slider drawn is the music slider; tapping a quarter of its width in, at its
        // vertical centre, sets it to 0.25.
        var music = GUI.Drawn.First(c => c.Kind == "Slider").Rect;
        Tap(new Vector2(music.x + music.width / 4, music.center.y));
        Game.Click("On");
        Game.Click("3");
        // One more frame so the changed labels are drawn.
        EnginePlayer.Frame();
        Assert.True(Game.Drawn("0.25") && Game.Drawn("Off") && Game.Drawn("1"));
        // Until Back, the prefs and music volume still hold the values the scene started with:
        // tutorial 1, camera 0, music 0.7.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Camera", 0));
        Assert.Equal(0.7f, AudioController.MusicVolume, 3);

        // Back commits all three at once and leaves the sound volume at 0.7.
        Game.Click("Back");
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Camera", 0));
        Assert.Equal(0.25f, AudioController.MusicVolume, 3);
        Assert.Equal(0.7f, AudioController.SoundVolume, 3);
        Assert.Equal(UIType.MainMenu, Scene.CurrentType);
    }

    [Fact]
    public void OlderStatsShowSingleRunAndAllTimeValues()
    {
        // The prefs are set before the scene starts, so the stats screen reads them when it opens.
        Open("Stats", () =>
        {
            PlayerPrefs.SetInt("HighestScore", 12345);
            PlayerPrefs.SetInt("LongestFly", 678);
            PlayerPrefs.SetInt("GreatestCountOfBottles", 90);
            PlayerPrefs.SetInt("TotalGames", 7);
            PlayerPrefs.SetInt("TotalDistance", 23456);
            PlayerPrefs.SetInt("TotalBottles", 3456);
        });
        // Every label drawn, in order: large totals get thousands separators and the longest fly
        // gets an m suffix, while 7 and 90 print bare.
        Assert.Equal(new[] {
            "Single Fly", "Highest Score:", "12,345", "Longest Fly:", "678 m", "Max Gems:", "90",
            "All Time", "Total Games:", "7", "Total Distance:", "23,456", "Total Gems:", "3,456" },
            GUI.Drawn.Where(c => c.Kind == "Label").Select(c => c.Text));
    }

    /// <summary>Scrolls the store list until the row is on screen, then presses its buy button.</summary>
    static void Buy(string row)
    {
        // Swipes the list by 1200 vertically until the row's top is within 250 scaled units,
        // letting 0.2 s pass after each swipe so the scroll settles.
        while (Control(row).Rect.y > Tools.ScaleScalar(250)) { Game.Swipe(0, 1200); Game.Frames(0.2f); }
        // The row's index in draw order; its buy button is drawn before it.
        int name = GUI.Drawn.FindIndex(c => c.Text == row);
        // Among the controls drawn before the row, the last button 50 scaled units wide is taken
        // as this row's buy button, and its centre is tapped.
        Tap(GUI.Drawn.Take(name).Last(c => c.Kind == "Button" && c.Rect.width == Tools.ScaleScalar(50)).Rect.center);
    }

    [Fact]
    public void OlderStoreUpgradesOnTheLadderToFiveBuysVehicleAndSurvivalThenRefuses()
    {
        // Gems for the five magnet levels (1000+3000+8000+10000+15000 = 37000), the BMX row
        // (25000) and Survival Mode (50000), which leaves exactly nothing.
        Open("upgrade-button", () => PlayerPrefs.SetInt("TotalBottles", 37000 + 25000 + 50000));
        // The cost of each press; the sixth press, past level 5, must take 0.
        int[] ladder = { 1000, 3000, 8000, 10000, 15000, 0 };
        for (int level = 1; level <= 6; level++)
        {
            int before = StatsController.Instance.TotalBottles;
            Buy("Magnet");
            // Math.Min holds the expected level at 5 on the sixth press.
            Assert.Equal(Math.Min(level, 5), PlayerPrefs.GetInt("GoldenStaffLevel"));
            Assert.Equal(ladder[level - 1], before - StatsController.Instance.TotalBottles);
        }

        Buy("BMX");
        Assert.Equal(1, PlayerPrefs.GetInt("HoverBoardIsBought"));
        // The BMX row sets HoverBoardIsBought and makes the HoverBoard the current vehicle.
        Assert.Equal((int)PersonController.PlayerVehicle.HoverBoard, PlayerPrefs.GetInt("PlayerVehicle"));
        Buy("BMX"); // bought already: its buy area takes nothing
        // 112000 − 37000 − 25000 = 50000, so the second press charged nothing.
        Assert.Equal(50000, StatsController.Instance.TotalBottles);
        // Tapping an owned vehicle's name selects it without any charge.
        Tap(Control("The Fat Dragon").Rect.center);
        Game.Frames(0.1f);
        Assert.Equal((int)PersonController.PlayerVehicle.TheFatDragon, PlayerPrefs.GetInt("PlayerVehicle"));
        // The control drawn right after a row's name is that row's status text.
        int bmx = GUI.Drawn.FindIndex(c => c.Text == "BMX");
        Assert.Equal("Bought", GUI.Drawn[bmx + 1].Text);

        Buy("Survival Mode");
        Assert.Equal(1, PlayerPrefs.GetInt("SurvivalModeIsBought"));
        // Survival Mode takes exactly the last 50000.
        Assert.Equal(0, StatsController.Instance.TotalBottles);

        const string tooFew = "Sorry, you have too few gems to purchase the item.";
        // With 0 gems, UFO opens the too-few dialog and records no purchase; OK closes it.
        Buy("UFO");
        Game.Frames(0.1f);
        Assert.True(Game.Drawn(tooFew));
        Assert.Equal(0, PlayerPrefs.GetInt("UFOFromPlutoIsBought"));
        Game.Click("OK");
        Game.Frames(0.1f);
        Assert.False(Game.Drawn(tooFew));

        Game.Load("SelectMode"); // what was bought outlives the scene: Magnet stays at 5, asks nothing more
        Open("upgrade-button", fresh: false);
        // Magnet at level 5 must not open the too-few dialog, even with 0 gems.
        Buy("Magnet");
        Game.Frames(0.1f);
        Assert.False(Game.Drawn(tooFew));
        // Status texts after the reload: Magnet and BMX bought, The Fat Dragon still the active
        // vehicle.
        Assert.Equal(new[] { "Bought", "Active", "Bought" },
            new[] { "Magnet", "The Fat Dragon", "BMX" }.Select(row => GUI.Drawn[GUI.Drawn.FindIndex(c => c.Text == row) + 1].Text));
    }

    [Fact]
    public void LocationsSlideBySwipeLockSurvivalUntilBoughtAndStartTheTappedMode()
    {
        Open("Play");
        // The normal location's x before any swipe is the reference for the page positions.
        float start = Control("location-normal").Rect.x;
        // Survival starts locked.
        Assert.True(Game.Drawn("lock"));
        Game.Swipe(-300, 0);
        EnginePlayer.Frame();
        // One frame after a leftward swipe, the page is strictly between its start and one screen
        // width to the left.
        Assert.InRange(Control("location-normal").Rect.x, start - Screen.width + 1, start - 1); // sliding
        Game.Frames(0.3f);
        // After 0.3 s it rests exactly one screen width to the left, within a pixel.
        Assert.Equal(start - Screen.width, Control("location-normal").Rect.x, 1);

        // While locked, a tap on survival must neither leave the scene nor write a game mode.
        Game.Click("location-survival");
        Game.Frames(0.1f);
        Assert.Equal("SelectMode", EnginePlayer.SceneName);
        Assert.False(PlayerPrefs.HasKey("GameMode"));

        // A swipe back and forth returns to the survival page.
        Game.Swipe(300, 0);
        Game.Frames(0.3f);
        Assert.Equal(start, Control("location-normal").Rect.x, 1);
        Game.Swipe(-300, 0);
        Game.Frames(0.3f);

        // The pref set while the page is on screen removes the lock within a tenth of a second,
        // with no reload.
        PlayerPrefs.SetInt("SurvivalModeIsBought", 1);
        Game.Frames(0.1f);
        Assert.False(Game.Drawn("lock"));
        Game.Click("location-survival");
        Game.Frames(0.1f);
        // Once unlocked, the tap stores game mode 1 and loads MainScene.
        Assert.Equal(1, PlayerPrefs.GetInt("GameMode"));
        Assert.Equal("MainScene", EnginePlayer.SceneName);
    }

    [Fact]
    public void SwipeCountsPastScreenHeightOver42AndTiesGoHorizontal()
    {
        Open(null);
        // The threshold is the screen height over 42, rounded; on an 840-pixel screen d is 20, so
        // a 20-pixel drag stays None and 21 pixels counts as a swipe.
        int d = Mathf.RoundToInt(Screen.height / 42f);
        // Drags of exactly d in either axis give None, one pixel more gives the swipe, and
        // diagonals with equal parts resolve horizontally: (d+9, d+9) is SwipeRight and the
        // negative pair SwipeLeft.
        var cases = new[] {
            Tuple.Create(d, 0, InputType.None), Tuple.Create(0, -d, InputType.None),
            Tuple.Create(d + 1, 0, InputType.SwipeRight), Tuple.Create(-d - 1, 0, InputType.SwipeLeft),
            Tuple.Create(0, d + 1, InputType.SwipeUp), Tuple.Create(0, -d - 1, InputType.SwipeDown),
            Tuple.Create(d + 9, d + 9, InputType.SwipeRight), Tuple.Create(-d - 9, -d - 9, InputType.SwipeLeft) };
        foreach (var c in cases) // each of these is read when the finger lifts, the swipe's last frame
        {
            Game.Swipe(c.Item1, c.Item2);
            // The message gives the offsets of the failing case.
            Assert.True(c.Item3 == InputController.Instance.CurrentInput, c.Item1 + "," + c.Item2);
        }
    }
}
