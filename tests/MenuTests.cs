/*
 * Runs the menu scenes and the stats rules end to end through a test harness. Game.Start boots the
 * game, either normally or at a named scene, and can take an action that seeds PlayerPrefs first.
 * Game.Frames advances game time and EnginePlayer.Frame runs a single frame. Button handlers are
 * called directly, and the checks then read the scene name, which objects are shown, UI texts and
 * saved PlayerPrefs. Tests share the static PlayerPrefs store and the process environment; the
 * link test sets WWW_BASE_URL and restores it in its finally block.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BootShowsLoadingStepsThenReachesMainMenu()
    {
        Game.Start();
        var text = Game.Find<Text>("LoadText");
        Assert.Equal("Loading", text.text);
        Game.Frames(1.1f);
        Assert.Equal("Loading.", text.text);
        Game.Frames(2f);
        Assert.Equal("Loading...", text.text);
        Assert.Contains("Facebook", Game.Log);
        Game.Frames(1f);
        Assert.Equal("Second", EnginePlayer.SceneName);
        Game.Frames(1.6f);
        Assert.Equal("MainMenu", EnginePlayer.SceneName);
    }

    /// <summary>
    /// The default of -1 tells a missing key apart from a stored 0.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    /// <summary>
    /// activeInHierarchy means an object under a hidden parent counts as hidden, even if it is
    /// active itself.
    /// </summary>
    static bool Shown(GameObject go) { return go.activeInHierarchy; }

    /// <summary>Calls a button's method (as the host's `call` does) and runs the frame that loads its scene.</summary>
    static void LoadsScene(Action click, string scene)
    {
        click();
        EnginePlayer.Frame();
        Assert.Equal(scene, EnginePlayer.SceneName);
    }

    [Fact]
    public void MainMenuFirstRunButtonsQuitAndHiddenLink()
    {
        Game.Start("MainMenu");
        foreach (var key in new[] { "TheFatDragonIsBought", "LanbeVanIsBought", "Tutorial" })
            Assert.Equal(1, Pref(key));
        Assert.Equal(0, Pref("PlayerVehicle"));
        Assert.Equal(0, Pref("PlayerChar"));
        MainMenu menu() => Game.Find<MainMenu>("MainMenu");
        // Each pair is a handler and the scene it must load. MainMenu is reloaded before each
        // click because the previous click left a different scene loaded.
        var buttons = new (Action<MainMenu>, string)[] { (m => m.PlayButton(), "GameMode"), (m => m.OptionsButton(), "Options"), (m => m.StatsButton(), "Standings"), (m => m.ShopButton(), "Store") };
        foreach (var (click, scene) in buttons)
        {
            Game.Load("MainMenu");
            LoadsScene(() => click(menu()), scene);
        }
        Game.Load("MainMenu");
        menu().MoreGamesButton();
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Altelio+Apps", Game.Log);
        Assert.False(EnginePlayer.HasQuit);
        // Escape on the main menu must quit, and it only takes effect once a frame runs.
        Input.PressKey(KeyCode.Escape);
        EnginePlayer.Frame();
        Assert.True(EnginePlayer.HasQuit);

        // 50 Connect taps within 20 s download the link text into the panel; TurnOff works after 2 s.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Only one context is awaited, so the server answers just the first request with the body
        // "secret link".
        server.GetContextAsync().ContinueWith(t =>
        {
            var body = Encoding.UTF8.GetBytes("secret link");
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
        });
        // The old value is kept so the finally block can restore it for other tests. The test
        // expects the game's download to reach this local server once WWW_BASE_URL points at it.
        var oldBase = Environment.GetEnvironmentVariable("WWW_BASE_URL");
        Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + port);
        try
        {
            Game.Start("MainMenu");
            var m = menu();
            var pan = m.pan;
            // The 20.1 s wait pushes the first 49 taps out of the window, so the next 49 are still
            // not enough and only the 50th tap of the second batch opens the panel.
            for (int i = 0; i < 49; i++) m.Connect();
            Game.Frames(20.1f);
            for (int i = 0; i < 49; i++) m.Connect();
            Assert.False(Shown(pan));
            m.Connect();
            Assert.True(Shown(pan));
            // 1.9 s after opening is still under the 2 s limit, so this TurnOff must leave the
            // panel shown.
            Game.Frames(1.9f);
            m.TurnOff();
            Assert.True(Shown(pan));
            // The response arrives on another thread, so frames are polled in real time for up to
            // 5 s. The sleep gives that thread time to run.
            var clock = Stopwatch.StartNew();
            while (m.s11.text != "secret link" && clock.ElapsedMilliseconds < 5000)
            {
                EnginePlayer.Frame();
                System.Threading.Thread.Sleep(5);
            }
            Assert.Equal("secret link", m.s11.text);
            // Another 0.2 s on top of the 1.9 s and the polling frames passes 2 s, so this TurnOff
            // hides the panel.
            Game.Frames(0.2f);
            m.TurnOff();
            Assert.False(Shown(pan));
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_BASE_URL", oldBase);
            server.Close();
        }
    }

    [Fact]
    public void MenuMusicPlaysAcrossMenusStopsInMainSceneAndFollowsOptions()
    {
        Game.Start();
        var music = Game.Find<AudioSource>("SoundController");
        Assert.True(music.isPlaying);
        Assert.Equal("MenuMusic", music.clip.name);
        Game.Load("MainMenu");
        Game.Load("Options");
        Assert.True(music.isPlaying);
        Assert.Equal(0.7f, music.volume); // opening Options on a fresh install keeps the default
        Game.Find<OptionsScene>("Options").musicBar.value = 0.3f;
        Assert.Equal(0.3f, music.volume);
        Game.Load("MainScene");
        Assert.False(music.isPlaying);
        Game.Load("Store");
        Assert.True(music.isPlaying);
        Assert.Equal(0.3f, music.volume);
    }

    [Fact]
    public void GameModeStoresModeShowsLoadingAndLoads()
    {
        // Survival stores GameMode 1 and normal mode stores 0. The loading panel must show at
        // once, and MainScene loads only on the next frame.
        foreach (var survival in new[] { true, false })
        {
            Game.Start("GameMode");
            var mode = Game.Find<GameMode>("GameMode");
            Assert.False(Shown(mode.LoadingPanel));
            if (survival) mode.SurvivalMode(); else mode.NormalMode();
            Assert.True(Shown(mode.LoadingPanel));
            Assert.Equal(survival ? 1 : 0, Pref("GameMode"));
            EnginePlayer.Frame();
            Assert.Equal("MainScene", EnginePlayer.SceneName);
        }
        Game.Load("GameMode");
        LoadsScene(() => Game.Find<GameMode>("GameMode").BackButton(), "MainMenu");
    }

    [Fact]
    public void OptionsStoresTutorialAndVolumes()
    {
        Game.Start("Options");
        var options = Game.Find<OptionsScene>("Options");
        Assert.True(Shown(options.TutorialModeOnButton));
        Assert.False(Shown(options.TutorialModeOffButton));
        options.TurnOffTutorialMode();
        Assert.Equal(0, Pref("Tutorial"));
        options.musicBar.value = 0.25f;
        options.soundBar.value = 0.5f;
        // Reloading replaces the scene's objects, so the OptionsScene is looked up again.
        Game.Load("Options");
        options = Game.Find<OptionsScene>("Options");
        Assert.False(Shown(options.TutorialModeOnButton));
        Assert.True(Shown(options.TutorialModeOffButton));
        Assert.Equal(0.25f, options.musicBar.value);
        Assert.Equal(0.5f, options.soundBar.value);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("AudioVolume", -1f));
        options.TurnOnTutorialMode();
        Assert.Equal(1, Pref("Tutorial"));
        Assert.True(Shown(options.TutorialModeOnButton));
        LoadsScene(options.BackButton, "MainMenu");
    }

    /// <summary>
    /// These two arrays run in parallel: the value under key i is shown in the text object named at
    /// index i.
    /// </summary>
    static readonly string[] StandingsKeys = { "HighestScore", "LongestFly", "GreatestCountOfBottles", "TotalGames", "TotalDistance", "TotalBottles" };
    static readonly string[] StandingsTexts = { "HighScoreVal", "LongestFlyVal", "MaxGemsVal", "TotalGamesVal", "TotalDistanceVal", "TotalGemsVal" };

    static void AssertStandings(params int[] values)
    {
        Game.Load("Standings");
        for (int i = 0; i < values.Length; i++)
            Assert.Equal(string.Format("{0:n0}", values[i]), Game.Find<Text>(StandingsTexts[i]).text);
    }

    [Fact]
    public void StandingsShowsStoredStats()
    {
        var values = new[] { 123456, 2, 3, 4, 5, 6 };
        Game.Start(null, () => { for (int i = 0; i < 6; i++) PlayerPrefs.SetInt(StandingsKeys[i], values[i]); });
        AssertStandings(values);
        LoadsScene(Game.Find<Standings>("Standings").BackButton, "MainMenu");
    }

    [Fact]
    public void StoreBrowsesWrapsSelectsAndNavigates()
    {
        Game.Start("Store", () => { PlayerPrefs.SetInt("HoverBoardIsBought", 1); PlayerPrefs.SetInt("TotalBottles", 77); });
        var store = Game.Find<Store>("Store");
        Assert.True(Shown(store.StorePanel));
        Assert.False(Shown(store.CharSelectionPanel));
        store.CarSelect();
        Assert.Equal("77", store.goldText[0].text);
        Assert.True(Shown(store.CarPanel) && Shown(store.Cars[0]) && Shown(store.CaSelected));
        store.LeftArrow();
        Assert.Equal("Item7", store.CarNameTxt.text);
        Assert.True(Shown(store.Cars[6]) && Shown(store.CaBuy));
        Assert.False(Shown(store.Cars[0]));
        store.RightArrow();
        store.RightArrow();
        Assert.Equal("BMX", store.CarNameTxt.text);
        Assert.Equal("1 extra life guaranteed for every race", store.carInfoTxt.text);
        Assert.True(Shown(store.CaSelect));
        store.SelectButton();
        Assert.Equal(1, Pref("PlayerVehicle"));
        Assert.True(Shown(store.CaSelected));
        store.CharacterSelect();
        Assert.True(Shown(store.CharPanel) && !Shown(store.CarPanel));
        store.LeftArrow();
        Assert.Equal("Robot", store.CharNameTxt.text);
        store.RightArrow();
        Assert.Equal("LanbeVan", store.CharNameTxt.text);
        store.UpgradeButton();
        Assert.True(Shown(store.UpgradePanel) && !Shown(store.CharSelectionPanel));
        store.BuyGold();
        Assert.False(Shown(store.UpgradePanel) || Shown(store.StorePanel));
        store.OnMoreGames();
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", Game.Log);
        LoadsScene(store.HomeButton, "MainMenu");
        Game.Load("Store");
        LoadsScene(Game.Find<Store>("Store").OptionsButton, "Options");
    }

    [Fact]
    public void StoreUpgradeBuysEachPowerUpLevel()
    {
        Game.Start("Store", () => PlayerPrefs.SetInt("TotalBottles", 3000));
        var store = Game.Find<Store>("Store");
        store.UpgradeButton();
        var up = store.UpgradePanel.GetComponent<StoreUpgrade>();
        Assert.Equal("3000", store.goldText[1].text);
        // Each tuple holds a pref key, a cost text and level icons, and its position in the array
        // is the BuyButton index.
        var items = new[] { ("GoldenStaffLevel", up.magCost, up.magnetIndex), ("WineBoosterLevel", up.bigByteCost, up.bigBiteIndex), ("TigerClawLevel", up.shieldCost, up.shieldIndex) };
        for (int item = 0; item < 3; item++)
        {
            var (key, cost, icons) = items[item];
            Assert.Equal("1000", cost.text);
            Assert.False(Shown(icons[0]));
            up.BuyButton(item);
            Assert.Equal(1, Pref(key));
            Assert.Equal("3000", cost.text);
            Assert.True(Shown(icons[0]) && !Shown(icons[1]));
        }
        Assert.Equal(0, Pref("TotalBottles"));
        Assert.Equal("0", store.goldText[1].text);
        Assert.False(Shown(up.NotEnoughGoldBarz));
    }

    // The rules the jobs rest on.

    [Fact]
    public void StatsRunScoreMultiplierBottlesAndReset()
    {
        Game.Start();
        var stats = StatsController.Instance;
        stats.ResetCurrentGameStats();
        stats.ReportDistance(10);
        Assert.Equal(10, stats.Score);
        stats.ReportPowerUpTaken(PowerUp.PowerUpType.WineBooster);
        stats.ReportPowerUpTaken(PowerUp.PowerUpType.GoldenStaff);
        Assert.Equal(3, stats.Multiplier);
        stats.ReportDistance(5);
        stats.ReportBottle(false);
        stats.ReportBottle(true);
        Assert.Equal(15, stats.Distance);
        Assert.Equal(3, stats.BottlesCount);
        Assert.Equal(10 + 15 + 3 + 6, stats.Score);
        stats.ResetCurrentGameStats();
        Assert.Equal((0, 1, 0, 0), (stats.Score, stats.Multiplier, stats.BottlesCount, stats.Distance));
    }

    [Fact]
    public void StatsGameOverKeepsMaximaAndTotalsForStandings()
    {
        var before = new[] { 100, 220, 1, 2, 50, 7 };
        // First game: a score of 200 + 2 = 202 beats 100. The longest fly stays 220 because 200 is
        // lower. The bottle maximum becomes 2, games go to 3, distance to 50 + 200 = 250 and
        // bottles to 7 + 2 = 9.
        Game.Start(null, () => { for (int i = 0; i < 6; i++) PlayerPrefs.SetInt(StandingsKeys[i], before[i]); });
        var stats = StatsController.Instance;
        stats.ResetCurrentGameStats();
        stats.ReportDistance(200);
        stats.ReportBottle(true);
        stats.ReportGameOver();
        AssertStandings(202, 220, 2, 3, 250, 9);
        // Continued after a save-me: the same game, only the new distance and bottles added.
        stats.ReportDistance(30);
        stats.ReportBottle(false);
        stats.ReportGameOver();
        AssertStandings(233, 230, 3, 3, 280, 10);
    }

    [Fact]
    public void TakeBottleLikeGameCoinsPaysOnlyWhenEnough()
    {
        // Exactly 150 bottles pay and leave 0. With 149, the call refuses and the stored count
        // stays unchanged.
        Game.Start(null, () => PlayerPrefs.SetInt("TotalBottles", 150));
        Assert.True(StatsController.TakeBottleLikeGameCoins(150));
        Assert.Equal(0, Pref("TotalBottles"));
        PlayerPrefs.SetInt("TotalBottles", 149);
        Assert.False(StatsController.TakeBottleLikeGameCoins(150));
        Assert.Equal(149, Pref("TotalBottles"));
    }

    [Fact]
    public void StorePricesLevelsAndMaxLevel()
    {
        // 30000 bottles buy Ninja at character index 2, which costs all of them. Pirate at index 3
        // then fails with 0 bottles, and BackButton swaps the not-enough panel back for the
        // character folder.
        Game.Start("Store", () => PlayerPrefs.SetInt("TotalBottles", 30000));
        var store = Game.Find<Store>("Store");
        // Characters share the vehicles' CostInt: index 2 costs CostInt[1].
        store.CharacterSelect();
        store.RightArrow();
        store.RightArrow();
        store.BuyButton();
        Assert.Equal(1, Pref("NinjaIsBought"));
        Assert.Equal(0, Pref("TotalBottles"));
        Assert.True(Shown(store.ChSelect) && !Shown(store.ChBuy));
        store.RightArrow();
        store.BuyButton();
        Assert.Equal(0, PlayerPrefs.GetInt("PirateIsBought"));
        Assert.Equal(0, Pref("TotalBottles"));
        Assert.True(Shown(store.NotEnoughGoldBarz) && !Shown(store.CharsFolder));
        store.BackButton();
        Assert.True(!Shown(store.NotEnoughGoldBarz) && Shown(store.CharsFolder));

        // Upgrades: the cost of the current level, up to the icon count.
        PlayerPrefs.SetInt("TigerClawLevel", 3);
        PlayerPrefs.SetInt("TotalBottles", 9999);
        store.UpgradeButton();
        var up = store.UpgradePanel.GetComponent<StoreUpgrade>();
        Assert.Equal("10000", up.shieldCost.text);
        Assert.True(Shown(up.shieldIndex[2]) && !Shown(up.shieldIndex[3]));
        up.BuyButton(2);
        Assert.True(Shown(up.NotEnoughGoldBarz));
        Assert.Equal((3, 9999), (Pref("TigerClawLevel"), Pref("TotalBottles")));
        up.BackButton();
        PlayerPrefs.SetInt("TotalBottles", 25000);
        up.BuyButton(2);
        Assert.Equal("15000", up.shieldCost.text);
        up.BuyButton(2);
        Assert.Equal((5, 0), (Pref("TigerClawLevel"), Pref("TotalBottles")));
        Assert.True(Shown(up.shieldIndex[4]) && !Shown(up.t3));
        Assert.Equal("", up.shieldCost.text);
        PlayerPrefs.SetInt("TotalBottles", 99999);
        up.BuyButton(2);
        Assert.Equal((5, 99999), (Pref("TigerClawLevel"), Pref("TotalBottles")));
        Assert.False(Shown(up.NotEnoughGoldBarz));
    }

    [Fact]
    public void PowerUpLastsLongerWithItsStoredLevel()
    {
        Game.Start();
        // The level key is the enum name plus "Level", such as "GoldenStaffLevel". For each type,
        // durations must rise strictly from level 0 through level 5.
        var player = new GameObject("Player");
        foreach (var type in new[] { PowerUp.PowerUpType.GoldenStaff, PowerUp.PowerUpType.WormHole, PowerUp.PowerUpType.WineBooster, PowerUp.PowerUpType.TigerClaw })
        {
            float last = 0;
            for (int level = 0; level <= 5; level++)
            {
                PlayerPrefs.SetInt(type + "Level", level);
                float duration = PowerUp.AttachPowerUp(player, type);
                Assert.True(duration > last, type + " level " + level);
                last = duration;
            }
        }
    }
}
