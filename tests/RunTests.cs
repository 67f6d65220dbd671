/*
 * Plays MainScene runs frame by frame and checks what the player sees: the track being laid, lane
 * changes, pickups and power-ups, lives, pause and resume, the game-over flow with its ads,
 * tutorial hints, the high-score banner, sharing and the vehicle model. Run starts a scene and
 * resets the static state shared by the helpers. On a clean road, every Frame first clears parts
 * 31 to 33 ahead of the player and re-adds only the items Put recorded there, plus any portal end,
 * so the planner's own items cannot interfere. Sync forgets recorded items when the part index
 * falls back; For and Until advance frames by game time or until a condition; Take drives one
 * power-up from pickup to expiry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Type = Obstacle.ObstacleType;
using UI = UIController.UIType;

/// <summary>Jobs 9-14, 20 and 21: a run in MainScene as the host builds it.</summary>
public class RunTests
{
    static PersonController P { get { return PersonController.Instance; } }
    static StatsController S { get { return StatsController.Instance; } }
    static GamePlayUI Ui { get { return Game.Find<GamePlayUI>("Canvas"); } }
    /// <summary>
    /// The part the player is on; a new run starts it again from 0.
    /// </summary>
    static int Part { get { return TerrainController.Instance.PlayerPartIndex; } }

    // On a clean road only the items the test puts are laid (Frame clears the parts about to come).
    static bool clean;
    /// <summary>
    /// Items planned by Put, with their parts, so Frame can add them again after clearing those
    /// parts.
    /// </summary>
    static readonly List<(Type type, int at)> mine = new List<(Type, int)>();
    /// <summary>
    /// The part seen at the last Sync; a lower part later means a new run.
    /// </summary>
    static int lastPart;

    /// <summary>A normal run with the tutorial off, then these prefs; one frame so the run has started.</summary>
    static void Run(bool cleanRoad, params (string key, int value)[] prefs)
    {
        Game.Start("MainScene", () =>
        {
            PlayerPrefs.SetInt("Tutorial", 0);
            // Applied after the tutorial key, so a test can switch the tutorial back on.
            foreach (var (key, value) in prefs)
                PlayerPrefs.SetInt(key, value);
        });
        EnginePlayer.Frame();
        // Reset after the scene load, because these statics outlive it.
        clean = cleanRoad;
        mine.Clear();
        lastPart = 0;
    }

    /// <summary>A new run (part index back to 0) forgets the items put for the last one.</summary>
    static void Sync()
    {
        if (Part < lastPart)
            mine.Clear();
        lastPart = Part;
    }

    static void Frame()
    {
        if (clean)
        {
            Sync();
            // The three parts about to be laid; on part 10 these are 41, 42 and 43, which include
            // the part Put uses by default.
            for (int i = Part + 31; i <= Part + 33; i++)
            {
                // Checked before clearing, so a portal end planned there is added back.
                bool portalEnd = ObstaclesController.NearestObstacleOfType(Type.PortalEnd, i, 0) != null;
                ObstaclesController.RemoveObstacleRequests(i);
                foreach (var item in mine.Where(m => m.at == i).Select(m => m.type).Concat(portalEnd ? new[] { Type.PortalEnd } : new Type[0]))
                    ObstaclesController.AddObstacleRequest(item, null, i);
            }
        }
        EnginePlayer.Frame();
    }

    /// <summary>Seconds of game time at the run's time scale (30 frames a real second).</summary>
    static void For(float seconds)
    {
        // The frame count is seconds × 30 ÷ timeScale; 2 s at a time scale of 1 is 60 frames.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 30 / GameController.Instance.timeScale); i++)
            Frame();
    }

    static void Until(Func<bool> done, float seconds = 30)
    {
        // Stops once done holds; 30 s is at most 900 frames, and the final check fails naming the
        // budget.
        for (int i = 0; i < seconds * 30 && !done(); i++)
            Frame();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    /// <summary>Plans an item in the player's lane (0) on a part not laid yet; returns its part.</summary>
    static int Put(Type type, int? at = null)
    {
        Sync();
        // By default 32 parts ahead, inside the window Frame rewrites, so the item is laid after
        // the next clearing.
        int index = at ?? Part + 32;
        // Other requests on that part are removed first, so the item stands alone there.
        ObstaclesController.RemoveObstacleRequests(index);
        ObstaclesController.AddObstacleRequest(type, null, index);
        mine.Add((type, index));
        return index;
    }

    static bool Shown(string name) { return Game.Object(name) != null; }

    /// <summary>Runs out the last life on a barrier at part 40 and the save-me countdown.</summary>
    static void GameOver()
    {
        // Part 40 at the earliest, or 32 ahead once the player is past 8.
        Put(Type.Obstacle, Math.Max(40, Part + 32));
        Until(() => PersonController.stopped);
        // Waits for the stop, then up to 15 s for save-me to run out into game over.
        Until(() => Ui.gameOverPanel.activeSelf, 15);
    }

    [Fact]
    public void RunLaysTrackMovesSwipesTakesBottlesLosesLivesAndEndsSurvivalDrains()
    {
        // HoverBoard, vehicle 1, gives two lives.
        Run(false, ("PlayerVehicle", 1));
        var holder = P.Character.FindChild("Holder");
        Assert.Equal(1, holder.childCount);
        // The holder carries only the chosen vehicle's model.
        Assert.Equal("HoverBoard", holder.GetChild(0).GetComponent<CheckChar>().Name);
        Assert.Equal(2, PersonController.Lives);
        var first = P.currTerrainPart;
        Assert.Equal(0, first.IndexNumber);

        // A right swipe moves to lane 1, 3 units right of the centre.
        Game.Swipe(300, 0);
        For(0.5f);
        Assert.Equal(1, P.CurrentStripe);
        Assert.Equal(3, P.Person.localPosition.x, 2);
        Game.Swipe(-300, 0);
        For(0.5f);
        Assert.Equal(0, P.CurrentStripe);

        // Part 40 is laid with the first planned bottle; part 0 went back to the pool and was laid again ahead.
        Until(() => Part >= 10);
        Assert.Contains(ObstaclesController.Instance.generatedObstacles, o => o.Type == Type.Alcohol && o.IndexNumber == 40);
        Assert.InRange(first.IndexNumber, 31, Part + 30);
        Assert.True(S.Distance >= 10);
        // The score text may lag the score by one.
        Assert.InRange(int.Parse(GameController.Instance.scoreText.text), S.Score - 1, S.Score);

        // From here the road is clean, so only items Put lie ahead.
        clean = true;
        int bottles = S.BottlesCount;
        Put(Type.Alcohol);
        Until(() => S.BottlesCount == bottles + 1);

        // A hit with a life left: rebirth with blinking, then it stops.
        Put(Type.Obstacle);
        Until(() => PersonController.Lives == 1);
        var blink = holder.GetComponent<BlinkingRenderer>();
        Assert.True(blink.Blinking);
        // 4.2 s outlasts the blinking after rebirth.
        For(4.2f);
        Assert.False(blink.Blinking);
        Assert.False(PersonController.stopped);

        Put(Type.Obstacle);
        Until(() => PersonController.stopped);
        Assert.Equal(0, PersonController.Lives);
        // Game over writes the best score, totals and game count from this one run, which began
        // with empty prefs.
        Assert.Equal(S.Score, PlayerPrefs.GetInt("HighestScore"));
        Assert.Equal(S.Distance, PlayerPrefs.GetInt("TotalDistance"));
        Assert.Equal(S.BottlesCount, PlayerPrefs.GetInt("TotalBottles"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
        // Save-me appears between 2.8 and 3.2 s after the stop, on the death screen.
        For(2.8f);
        Assert.False(Ui.saveMePanel.activeSelf);
        For(0.4f);
        Assert.True(Ui.saveMePanel.activeSelf);
        Assert.Equal(UI.DeathScreen, UIController.Instance.CurrentType);

        // Survival: the meter drains; a bottle refills it.
        Run(true, ("GameMode", 1));
        // Two seconds drain the meter to between 85 and 95.
        For(2);
        Assert.InRange(P.Alcohol, 85, 95);
        Put(Type.Alcohol);
        float before = 0;
        // before keeps the meter from the last frame without the bottle, so the rise is measured
        // from just before the pickup.
        Until(() =>
        {
            if (S.BottlesCount == 0)
                before = P.Alcohol;
            return S.BottlesCount == 1;
        });
        // A bottle adds more than 15 to the meter.
        Assert.True(P.Alcohol > before + 15);
    }

    /// <summary>Takes the pickup laid ahead; checks its effect (shown only while it runs) and icons, returns how long it ran.</summary>
    static float Take(Type pickup, PowerUp.PowerUpType type, string effect, string icon, string uiIcon, Action during, Action before = null)
    {
        // Laid 32 parts ahead; its effect must not show before the pickup.
        Put(pickup);
        Assert.False(effect != null && Shown(effect));
        // before runs after the pickup is planned, e.g. to change into its lane.
        before?.Invoke();
        Until(() => P.IsPowerUp(type));
        // Timed from the first frame the power-up is active to the frame it ends.
        float start = Time.time;
        Frame();
        Assert.True(Shown(icon) && Game.Drawn(uiIcon) && (effect == null || Shown(effect)));
        // The UI bar starts near full.
        Assert.InRange(Ui.bar.fillAmount, 0.8f, 1f);
        during();
        Until(() => !P.IsPowerUp(type));
        Frame();
        // Once it ends, icon, UI icon and effect are all gone.
        Assert.False(Shown(icon) || Game.Drawn(uiIcon) || (effect != null && Shown(effect)));
        return Time.time - start;
    }

    [Fact]
    public void PowerUpsWorkForTimesThatGrowWithTheirLevels()
    {
        // Levels 1, 2, 3 and 1 for the wormhole, claw, golden staff and wine booster; vehicle 2
        // gives three lives.
        Run(false, ("PlayerVehicle", 2), ("WormHoleLevel", 1), ("TigerClawLevel", 2), ("GoldenStaffLevel", 3), ("WineBoosterLevel", 1));
        Until(() => Part >= 10);

        // Wormhole on the planned road: rooster flight, no obstacles laid from the pickup to past the portal end.
        var laid = new List<Obstacle>();
        // Adds every obstacle generated so far to laid, then passes done through, so it can wrap
        // any Until condition.
        bool Lay(bool done)
        {
            laid.AddRange(ObstaclesController.Instance.generatedObstacles.Except(laid));
            return done;
        }
        // The first part not yet laid at the pickup; no obstacle may lie from here to past the
        // portal end.
        int from = 0;
        // Lane changes still under way when the flight starts (into the portal's lane) and when it ends,
        // and one wholly in flight: the player still meets obstacles after it.
        Game.Swipe(300, 0);
        For(0.5f);
        float wormhole = Take(Type.Portal, PowerUp.PowerUpType.WormHole, null, "WormholeIcon", "icon-wormhole", () =>
        {
            from = Part + 31;
            // The rooster flies below the raised player by the camera's drift.
            Assert.True(P.IsRooster && Shown("Flash") && P.transform.position.y > 30);
            // The person's local height equals the camera drift, before and after a lane change in
            // flight.
            Assert.Equal(SpeedProperties.Instance.cameraDeltaY, P.Person.localPosition.y, 1);
            Game.Swipe(300, 0);
            For(0.5f);
            Assert.Equal(SpeedProperties.Instance.cameraDeltaY, P.Person.localPosition.y, 1);
            // Near the end of the flight, above 0.975 progress, a swipe starts a lane change that
            // spans the landing.
            Until(() => Lay(P.GetComponent<PowerUp>().Progress > 0.975f));
            Game.Swipe(-300, 0);
            Until(() => Lay(!P.IsRooster));
        }, () =>
        {
            // Waits until the portal is laid on its planned part within 5 units of the player,
            // then swipes back into lane 0, the portal's lane.
            Until(() => ObstaclesController.Instance.generatedObstacles.Any(o => o.Type == Type.Portal && o.IndexNumber == mine.Last().at
                && (o.transform.position - P.transform.position).magnitude < 5));
            Game.Swipe(-300, 0);
        });
        Assert.True(Shown("Flash"));
        // Exactly one portal end was laid; the player lands from 3 parts before it to 1 after.
        var end = Assert.Single(laid, o => o.Type == Type.PortalEnd).IndexNumber;
        Assert.InRange(Part, end - 3, end + 1);
        Assert.DoesNotContain(laid, o => Obstacle.IsObstacleType(o.Type) && o.IndexNumber >= from && o.IndexNumber <= end + 50);
        // Obstacles are laid again after the end.
        Assert.Contains(laid, o => Obstacle.IsObstacleType(o.Type));

        // A barrier on the clean road costs one of the three lives.
        clean = true;
        Put(Type.Obstacle);
        Until(() => PersonController.Lives == 2);
        // 4.5 s so the blinking is over before the claw.
        For(4.5f);
        float shield = Take(Type.Claw, PowerUp.PowerUpType.TigerClaw, "ShieldEffect", "ShieldIcon", "icon-lion", () =>
        {
            // A barrier met while shielded costs no life.
            int barrier = Put(Type.Obstacle);
            Until(() => Part > barrier);
            Assert.Equal(2, PersonController.Lives);
        });
        float magnet = Take(Type.GoldenStaff, PowerUp.PowerUpType.GoldenStaff, "MagnetEffect", "MagnetIcon", "icon-golden-staff", () => { });
        float bigBite = Take(Type.WineBooster, PowerUp.PowerUpType.WineBooster, "WineBoosterEffect", "BigBiteIcon", "icon-megabottle", () =>
        {
            int bottles = S.BottlesCount;
            // With the wine booster one bottle counts as 2.
            int at = Put(Type.Alcohol);
            Until(() => Part > at);
            Assert.Equal(bottles + 2, S.BottlesCount);
        });
        // 10 s and 2 s more a level.
        Assert.Equal(new[] { 12f, 14f, 16f, 12f }, new[] { wormhole, shield, magnet, bigBite }.Select(d => (float)Math.Round(d)));
    }

    [Fact]
    public void GamePlayUIPausesResumesConfirmsAndEndsWithAdRotation()
    {
        Run(true);
        var ui = Ui;
        var gc = GameController.Instance;
        For(2);
        // A fresh run shows multiplier 1 and no bottles.
        Assert.Equal("1 x", gc.multiplierText.text);
        Assert.Equal("0", gc.bottlesText.text);

        ui.PauseButtonPressed();
        Assert.True(ui.pausePanel.activeSelf && !ui.gamePlayPanel.activeSelf);
        // The pause panel copies score, distance, gems and multiplier.
        Assert.Equal(new[] { S.Score + "", S.Distance + " m", "0", "1 x" }, new[] { ui.scoreTxt.text, ui.distTxt.text, ui.goldTxt.text, ui.multiTxt.text });
        Frame();
        int distance = S.Distance;
        For(1);
        // While paused, a second of frames leaves the distance unchanged.
        Assert.Equal(distance, S.Distance);

        // Resume counts 3, 2, 1 on the wall clock, then the run goes on.
        ui.ResumeButton();
        var counted = new List<string>();
        var clock = Stopwatch.StartNew();
        // Ticks 1/30 s of engine time per loop for at most 5 real seconds, recording each new
        // non-empty countdown text once.
        while (GameController.IsPaused && clock.Elapsed.TotalSeconds < 5)
        {
            EnginePlayer.Run(1 / 30f);
            string text = gc.CountDownText.text;
            if (text != "" && counted.LastOrDefault() != text)
                counted.Add(text);
        }
        Assert.Equal(new[] { "3", "2", "1" }, counted);
        // The countdown takes at least 2.9 real seconds.
        Assert.True(!GameController.IsPaused && clock.Elapsed.TotalSeconds >= 2.9);
        Assert.True(ui.gamePlayPanel.activeSelf && !ui.pausePanel.activeSelf);
        Assert.Equal(distance, S.Distance);
        For(1);
        Assert.True(S.Distance > distance);

        ui.PauseButtonPressed();
        ui.NewGamePaused();
        Assert.True(ui.wiseDicPanel.activeSelf && ui.NGPaused.activeSelf && !ui.MMPaused.activeSelf);
        // Declining the confirmation keeps the pause; accepting restarts, so the distance falls.
        ui.WiseDisNewGameButton(false);
        Assert.False(ui.wiseDicPanel.activeSelf);
        Assert.True(GameController.IsPaused);
        distance = S.Distance;
        ui.NewGamePaused();
        ui.WiseDisNewGameButton(true);
        Frame();
        Assert.False(GameController.IsPaused);
        Assert.True(ui.gamePlayPanel.activeSelf && !ui.pausePanel.activeSelf);
        Assert.True(S.Distance < distance);

        // Game over: save-me counts down, then the final stats; three Chartboost ads, then a Unity one.
        GameOver();
        Assert.False(ui.saveMePanel.activeSelf);
        // The final panel shows the run's score, distance, gems and multiplier.
        Assert.Equal(new[] { S.Score + "", S.Distance + " m", S.BottlesCount + "", S.Multiplier + " x" },
            new[] { ui.scoreFinalTxt.text, ui.distFinalTxt.text, ui.goldFinalTxt.text, ui.multiFinalTxt.text });
        Assert.NotEqual("", ui.sayThisText.text);
        Assert.Contains("Chartboost: showed an interstitial", Game.Log);
        // goNum counts game overs for the ad rotation; set to 3, the next game over shows the
        // other ad and goNum returns to 0.
        Assert.Equal(1, ui.goNum);
        ui.goNum = 3;
        ui.NewGameGO();
        Assert.False(ui.gameOverPanel.activeSelf);
        // Starting a new game from game over shows no ad itself.
        Assert.DoesNotContain("Advertisement", Game.Log);
        GameOver();
        Assert.Contains("Advertisement: video shown", Game.Log);
        Assert.Equal(0, ui.goNum);

        ui.NewGameGO();
        Frame();
        ui.PauseButtonPressed();
        ui.MainMenuPaused();
        Assert.True(ui.MMPaused.activeSelf && !ui.NGPaused.activeSelf);
        // Confirming Main Menu loads the MainMenu scene.
        ui.WiseDisMainMenuButton(true);
        Frame();
        Assert.Equal("MainMenu", EnginePlayer.SceneName);
    }

    [Fact]
    public void TutorialShowsHintsInOrderOverItsLayoutThenTurnsOff()
    {
        Run(false, ("Tutorial", 1));
        // God mode keeps the run alive through the whole layout.
        P.GodMode = true;
        var hints = Game.Find<TutorialS>("Tutorial").TutImg;
        var shown = new List<int>();
        var shownAt = new List<int>();
        var laid = new HashSet<(Type, int)>();
        // Each frame: at most one hint active, each new hint recorded with the part it appeared
        // on, laid obstacles collected; stops once the tutorial pref is cleared, within 40 s.
        Until(() =>
        {
            var on = Enumerable.Range(0, hints.Length).Where(i => hints[i].activeSelf).ToList();
            Assert.True(on.Count <= 1);
            if (on.Count == 1 && shown.LastOrDefault(-1) != on[0])
            {
                shown.Add(on[0]);
                shownAt.Add(Part);
            }
            foreach (var o in ObstaclesController.Instance.generatedObstacles)
                laid.Add((o.Type, o.IndexNumber));
            return PlayerPrefs.GetInt("Tutorial") == 0;
        }, 40);
        // All 19 hints shown in order 0 to 18, each once.
        Assert.Equal(Enumerable.Range(0, 19), shown);
        // The hints keep pace with the layout: the first before the first arc, the last at its last bridges.
        Assert.True(shownAt[0] < 50 && shownAt[18] >= 250, string.Join(" ", shownAt));
        Assert.False(GameController.IsTutorial);
        foreach (var item in new[] { (Type.ArcLeft, 50), (Type.ArcMiddle, 70), (Type.ArcRight, 90), (Type.ArcMiddle, 110), (Type.Bridge, 160) })
            Assert.Contains(item, laid);
        var tutorialTypes = new[] { Type.ArcLeft, Type.ArcMiddle, Type.ArcRight, Type.Bridge };
        // No obstacle outside the tutorial types was laid.
        Assert.DoesNotContain(laid, o => Obstacle.IsObstacleType(o.Item1) && !tutorialTypes.Contains(o.Item1));
    }

    [Fact]
    public void NewHighscoreBannerSlidesInWhenTheBestAbove1000IsPassed()
    {
        // A new player's best is 0: no banner under 1000.
        Run(true);
        var banner = Game.Object("NewHighscore").transform;
        S.ReportDistance(900);
        For(1);
        // -1 is the banner's hidden x; 900 leaves it there.
        Assert.Equal(-1, banner.position.x);

        Run(true, ("HighestScore", 1500));
        banner = Game.Object("NewHighscore").transform;
        var texture = banner.GetComponent<GUITexture>();
        // The first report stays under the best of 1500; the second takes the score past it and
        // the banner slides in.
        S.ReportDistance(1400);
        For(1);
        Assert.Equal(-1, banner.position.x);
        S.ReportDistance(200);
        For(0.5f);
        Assert.InRange(banner.position.x, -0.9f, 0.4f);
        For(0.8f);
        // The resting x scales with screen height: 0.25 on a 910-pixel screen, 0.5 on a 1820-pixel
        // one.
        float shownAt = 0.25f * Screen.height / 910f;
        Assert.InRange(banner.position.x, shownAt - 0.1f, shownAt);
        Assert.InRange(texture.color.a, 0.8f, 1);
        For(2.5f);
        // Then it slides on past 1.6 while fading below zero alpha, and stays off screen.
        Assert.True(banner.position.x > 1.6f && texture.color.a < 0);
        For(1);
        Assert.True(banner.position.x > 1.6f);
    }

    [Fact]
    public void FacebookShareLogsInOnceAndSharesTheScore()
    {
        Run(true, ("HighestScore", 5000));
        GameOver();
        var share = Ui.gameOverPanel.transform.FindChild("FacebookButton").GetComponent<FaceBookShareScriptLanbeVan>();
        Assert.True(S.Score > 0);
        // Two taps log in once and share twice, each share naming the run's score.
        share.OnClickButtonFacebook();
        share.OnClickButtonFacebook();
        Assert.Single(Regex.Matches(Game.Log, "Facebook: logged in"));
        Assert.Equal(2, Regex.Matches(Game.Log, "Facebook: shared \"[^\"]* scored " + S.Score + " ").Count);
    }

    [Fact]
    public void UIControllerPauseMenuResumesConfirmsAndShowsDeathScreen()
    {
        Run(true);
        var ui = UIController.Instance;
        For(1);
        Assert.Equal(UI.InGame, ui.CurrentType);
        Ui.PauseButtonPressed(); // the canvas's pause; both UIs follow it
        Frame();
        Assert.Equal(UI.Pause, ui.CurrentType);
        // Resume counts down over about 3 real seconds and switches both UIs back.
        Game.Click("Resume");
        var clock = Stopwatch.StartNew();
        while (GameController.IsPaused && clock.Elapsed.TotalSeconds < 5)
            EnginePlayer.Run(0.1f);
        Assert.True(!GameController.IsPaused && clock.Elapsed.TotalSeconds >= 2.9);
        Assert.Equal(UI.InGame, ui.CurrentType);
        Assert.True(Ui.gamePlayPanel.activeSelf && !Ui.pausePanel.activeSelf);
        Frame();
        // The pause menu's Resume is gone.
        Assert.False(Game.Drawn("Resume"));

        int distance = S.Distance;
        ui.PauseButtonPressed();
        Frame();
        Game.Click("New Game");
        // New Game asks for confirmation; No keeps the pause, Yes restarts with the distance back
        // near zero.
        Assert.True(Game.Drawn("Yes") && Game.Drawn("No"));
        Game.Click("No");
        Frame();
        Assert.False(Game.Drawn("Yes"));
        Assert.Equal(UI.Pause, ui.CurrentType);
        Game.Click("New Game");
        Game.Click("Yes");
        Assert.Equal(UI.InGame, ui.CurrentType);
        Assert.True(S.Distance < distance);

        // With the default one life, a barrier at part 40 ends the run.
        Put(Type.Obstacle, 40);
        Until(() => PersonController.stopped);
        For(3.1f);
        Assert.Equal(UI.DeathScreen, ui.CurrentType);
        // The death screen shows the score with thousands separators.
        Assert.True(Game.Drawn("Play Again") && Game.Drawn(S.Score.ToString("N0")));
        Assert.True(Ui.saveMePanel.activeSelf && GamePlayUI.forcePlay);
        Game.Click("Play Again"); // during the save-me countdown: the new run has its HUD and no game over
        Assert.Equal(UI.InGame, ui.CurrentType);
        Assert.False(PersonController.stopped);
        // Twenty seconds on the clean road: no save-me, no game over and no ad.
        For(20);
        Assert.True(Ui.gamePlayPanel.activeSelf && !Ui.saveMePanel.activeSelf && !Ui.gameOverPanel.activeSelf);
        Assert.DoesNotContain("Chartboost: showed", Game.Log);

        ui.PauseButtonPressed();
        Frame();
        // Confirming Main Menu loads the MainMenu scene.
        Game.Click("Main Menu");
        Game.Click("Yes");
        Frame();
        Assert.Equal("MainMenu", EnginePlayer.SceneName);
    }

    [Fact]
    public void ChosenCharacterIsTheOneShownInTheVehicle()
    {
        // Vehicle 3 and character 3: the model under the holder is the UFO, with only the fourth
        // of its five character children active.
        Run(false, ("PlayerVehicle", 3), ("PlayerChar", 3));
        var model = P.Character.FindChild("Holder").GetChild(0).GetComponent<CheckChar>();
        Assert.Equal("UFOFromPluto", model.Name);
        Assert.Equal(new[] { false, false, false, true, false }, model.charac.Select(c => c.activeSelf));
    }
}
