/*
 * Checks the rules a MainScene run rests on, by calling controllers directly and reading private
 * state through reflection: the daily streak and goal, save-me, the obstacle and bottle planner,
 * the object pool, and lives. Run starts the scene with the tutorial off and a stored last-play
 * date (today unless given), applies the caller's prefs last, runs the Start frame and returns the
 * canvas UI. Requests exposes ObstaclesController's private request list, Prototype finds a pooled
 * original by type, and Nearest mirrors how the planner picks the closest request. Hit and Die put
 * a barrier under the player to cost a life and to bring up the death screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Req = ObstaclesController.ObstacleRequest;
using Type = Obstacle.ObstacleType;
using Env = BuildingsController.Environment.EnvironmentType;

/// <summary>The rules the run's jobs rest on, in the host's MainScene.</summary>
public class RunRulesTests
{
    /// <summary>
    /// Every planning call here uses the road environment.
    /// </summary>
    const Env Road = Env.Road;

    /// <summary>MainScene started with these prefs (tutorial off unless set), its Start frame run.</summary>
    static GamePlayUI Run(Action prefs = null, DateTime? stored = null)
    {
        Game.Start("MainScene", () =>
        {
            PlayerPrefs.SetInt("Tutorial", 0);
            // The date is written before the scene starts, so its Start compares it with today.
            StoreDate(stored ?? DateTime.Today);
            // The caller's prefs come last, so they can override the tutorial and date keys.
            if (prefs != null) prefs();
        });
        // One frame so Start has run before anything is read.
        EnginePlayer.Frame();
        return Game.Find<GamePlayUI>("Canvas");
    }

    static void StoreDate(DateTime d)
    {
        // Day, month and year are kept as three string prefs: two-digit day and month, four-digit
        // year.
        PlayerPrefs.SetString("LAdd", d.ToString("dd"));
        PlayerPrefs.SetString("LAMM", d.ToString("MM"));
        PlayerPrefs.SetString("LAyyyy", d.ToString("yyyy"));
    }

    /// <summary>
    /// A default of -1 tells a missing key apart from a stored 0.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    /// <summary>The planned requests (private in ObstaclesController).</summary>
    static List<Req> Requests()
    {
        // Reflection on the private instance field; the cast returns the planner's own list, so
        // clearing it clears the plan.
        return (List<Req>)typeof(ObstaclesController).GetField("requests", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ObstaclesController.Instance);
    }

    /// <summary>
    /// The first pooled original of that type; First throws if the pool holds none.
    /// </summary>
    static Obstacle Prototype(Type type) { return ObstaclesController.Instance.obstacles.First(o => o.Type == type); }

    /// <summary>The closest within dist parts, the earlier one on a tie (as the planner finds it).</summary>
    static Req Nearest(IEnumerable<Req> reqs, int index, int dist)
    {
        // Only requests within dist parts, ordered by distance and then by index, so on a tie the
        // earlier part wins: for index 100 with requests at 97 and 103, 97 is returned; null when
        // none is in range.
        return reqs.Where(r => Math.Abs(r.IndexNumber - index) <= dist).OrderBy(r => Math.Abs(r.IndexNumber - index)).ThenBy(r => r.IndexNumber).FirstOrDefault();
    }

    /// <summary>A barrier put on the player's spot on the road; 3 frames.</summary>
    static void Hit()
    {
        var pc = PersonController.Instance;
        // A pooled copy of the barrier prototype, parented to the player's current part and set on
        // the ground at the player's x and z.
        var barrier = ObjectsPool.Push(Prototype(Type.Obstacle).transform);
        barrier.parent = pc.currTerrainPart.transform;
        barrier.position = new Vector3(pc.Person.position.x, 0, pc.Person.position.z);
        Game.Frames(0.1f);
    }

    /// <summary>Runs, hits a barrier (one life), waits for the death screen: save-me opens.</summary>
    static int Die(float seconds)
    {
        // Runs first so the score is above zero when the barrier is met.
        Game.Frames(seconds);
        Hit();
        // With one life, a single hit stops the player.
        Assert.True(PersonController.stopped);
        // Three seconds for the death screen to come up before the score is read.
        Game.Play(3f);
        return StatsController.Instance.Score;
    }

    [Fact]
    public void DayStreakFollowsTheStoredDateAgainstToday()
    {
        var today = DateTime.Today;
        var lastOfLastMonth = today.AddDays(-today.Day); // a leap February's 29th when it is 1 March of a leap year
        // stored date, DayNo → DayNo expected, TodayScore kept, stored date expected
        var cases = new (DateTime, int, int, bool, DateTime)[]
        {
            (today, 4, 4, true, today),
            (today.AddDays(-1), 3, 4, false, today), // also a month or year end when today is the 1st
            (today.AddDays(-1), 7, 7, false, today),
            (today.AddDays(-2), 5, 1, false, today),
            (today.AddDays(1), 5, 5, true, today.AddDays(1)), // clock set back
            (lastOfLastMonth, 5, today.Day == 1 ? 6 : 1, false, today),
        };
        // Each case restarts the scene with the given DayNo, a TodayScore of 1234 and the stored
        // date. Today keeps everything; yesterday adds a day (3 to 4) but not past 7, resets
        // TodayScore and stores today; two days ago restarts at 1; a future date is left as
        // stored; the last of last month counts as yesterday only on the 1st, giving 6, else 1.
        foreach (var (stored, day, expectedDay, kept, expectedDate) in cases)
        {
            // TodayScore 1234 marks whether the day's score survives the start.
            Run(() => { PlayerPrefs.SetInt("DayNo", day); PlayerPrefs.SetInt("TodayScore", 1234); }, stored);
            var label = stored.ToString("yyyy-MM-dd") + " day " + day;
            Assert.True(expectedDay == Pref("DayNo"), label + ": DayNo " + Pref("DayNo"));
            Assert.True((kept ? 1234 : 0) == Pref("TodayScore"), label + ": TodayScore " + Pref("TodayScore"));
            // The stored date, read as day month year, must equal the expected date.
            Assert.Equal(expectedDate.ToString("dd MM yyyy"), string.Join(" ", new[] { "LAdd", "LAMM", "LAyyyy" }.Select(k => PlayerPrefs.GetString(k, ""))));
        }
    }

    [Fact]
    public void DailyGoalAddsRunScoresAndPaysTheDayRewardOnce()
    {
        // TodayScore 4990 is just short of the daily goal, so a run scoring 10 to 1000 crosses it.
        var ui = Run(() => { PlayerPrefs.SetInt("DayNo", 4); PlayerPrefs.SetInt("TodayScore", 4990); });
        int score = Die(2);
        Assert.InRange(score, 10, 1000);
        Assert.Equal(4990 + score, Pref("TodayScore"));
        // Day 4's reward from the table below, 2500 gems, paid into TotalBottles.
        Assert.Equal(2500, Pref("TotalBottles"));
        Assert.True(ui.congPanel.activeSelf);
        Assert.Equal("You just received 2500 GoldBarz", ui.CongText.text);
        Assert.False(GamePlayUI.forcePlay); // the countdown waits for Collect

        // Collect starts the countdown: game over is still hidden at 9.5 s and shown by 10.2 s,
        // when force-play ends.
        ui.CollectGoldBarzButton();
        Assert.True(GamePlayUI.forcePlay);
        Game.Frames(9.5f);
        Assert.False(ui.gameOverPanel.activeSelf);
        Game.Frames(0.7f);
        Assert.True(ui.gameOverPanel.activeSelf);
        Assert.False(GamePlayUI.forcePlay);

        // The next game over of the day: goal already reached, nothing paid, countdown at once.
        ui.NewGameGO();
        // TodayScore before the second run, to show that a run after the goal adds nothing to it.
        int todayScore = Pref("TodayScore");
        Die(2);
        Assert.False(ui.progressBar.activeSelf);
        Assert.Equal(todayScore, Pref("TodayScore"));
        Assert.Equal(2500, Pref("TotalBottles"));
        Assert.True(GamePlayUI.forcePlay);
        // The countdown starts from 10.
        Assert.Equal("10", ui.countDownText.text);

        // The reward by DayNo, each paid when the goal is crossed.
        var rewards = new[] { 500, 1000, 1500, 2500, 5000, 7500, 10000 };
        // For each day, a TodayScore of 4999 plus the run's score crosses the goal in
        // GameOverButton, which pays that day's reward; with TotalBottles reset to 0 the balance
        // is the reward, e.g. 500 on day 1.
        for (int day = 1; day <= 7; day++)
        {
            PlayerPrefs.SetInt("DayNo", day);
            PlayerPrefs.SetInt("TodayScore", 4999);
            PlayerPrefs.SetInt("TotalBottles", 0);
            ui.GameOverButton();
            Assert.Equal(rewards[day - 1], Pref("TotalBottles"));
        }
    }

    [Fact]
    public void SaveMeTakes150GoldOrRefusesOrContinuesThroughTheRewardedAd()
    {
        // 200 gems pay for one 150-gem save and leave 50, too few for a second.
        var ui = Run(() => { PlayerPrefs.SetInt("TodayScore", 0); PlayerPrefs.SetInt("TotalBottles", 200); });
        int first = Die(2);
        Assert.True(ui.progressBar.activeSelf);
        Assert.Equal(first, Pref("TodayScore"));
        Assert.Equal("10", ui.countDownText.text);
        // Two seconds into the countdown, force-play is on.
        Game.Frames(2);
        Assert.True(GamePlayUI.forcePlay);

        ui.SaveMeBarz();
        ui.SaveMeBarz(); // a second tap in the resume delay does nothing
        // One charge only: 200 − 150 = 50.
        Assert.Equal(50, Pref("TotalBottles"));
        Assert.False(ui.notEnoughGold.activeSelf);
        // After the 1.1 s resume delay the run goes on, its score within 3 of where it stopped.
        Game.Play(1.1f);
        Assert.False(ui.saveMePanel.activeSelf);
        Assert.False(PersonController.stopped);
        Assert.InRange(StatsController.Instance.Score, first, first + 3);
        // resumed keeps the score at the save.
        Assert.Equal(first, GamePlayUI.resumed);

        // The continued run's game over adds only what was scored since the resume.
        int second = Die(2);
        Assert.True(second > first);
        Assert.Equal(second, Pref("TodayScore"));

        // With 50 gems the save is refused with a message naming the price, gems untouched, and
        // the player stays stopped.
        ui.SaveMeBarz();
        Assert.True(ui.notEnoughGold.activeSelf);
        Assert.Contains("150 Gold Barz", ui.notEnoughText.text);
        Assert.Equal(50, Pref("TotalBottles"));
        Game.Play(1.1f);
        Assert.True(PersonController.stopped);
        Assert.True(ui.saveMePanel.activeSelf);

        // After closing the refusal, the video route is taken; a double tap shows the ad only
        // once, and the continue costs no gems.
        ui.NotEnoughBack();
        Assert.False(ui.notEnoughGold.activeSelf);
        ui.SaveMeVideo();
        ui.SaveMeVideo();
        // Exactly one log line for the completed ad.
        Assert.Single(Game.Log.Split('\n'), line => line.Contains("Advertisement: rewardedVideo shown to the end"));
        Game.Play(1.1f);
        Assert.False(ui.saveMePanel.activeSelf);
        Assert.False(PersonController.stopped);
        Assert.InRange(StatsController.Instance.Score, second, second + 3);
        Assert.Equal(50, Pref("TotalBottles"));
    }

    [Fact]
    public void TutorialLayoutPlansTenObstaclesWithFreeLanesAndKeepsBridgesClear()
    {
        Run(() => PlayerPrefs.SetInt("Tutorial", 1));
        // Each entry is a part index, an obstacle type and the single free lane (-1, 0 or 1), or
        // null for bridges, which leave none.
        var layout = new (int, Type, int?)[]
        {
            (50, Type.ArcLeft, -1), (70, Type.ArcMiddle, 0), (90, Type.ArcRight, 1), (110, Type.ArcMiddle, 0),
            (160, Type.Bridge, null), (175, Type.Bridge, null), (190, Type.Bridge, null),
            (232, Type.Bridge, null), (250, Type.Bridge, null), (260, Type.Bridge, null),
        };
        // Only obstacle requests before the tutorial's end, sorted by part.
        var early = Requests().Where(r => Obstacle.IsObstacleType(r.Type) && r.IndexNumber < ObstaclesController.TutorialLength).OrderBy(r => r.IndexNumber).ToList();
        Assert.Equal(layout.Select(l => l.Item1), early.Select(r => r.IndexNumber));
        Assert.Equal(layout.Select(l => l.Item2), early.Select(r => r.Type));
        Assert.Equal(layout.Select(l => l.Item3), early.Select(r => r.FreeStripes == null ? (int?)null : r.FreeStripes.Single()));

        // Bridges (12 long) keep 3 parts either side clear; arcs keep nothing.
        ObstaclesController.Instance.Restart();
        // Replanning after a restart returns the parts kept free of buildings.
        var blocked = ObstaclesController.Instance.PlanTutorialObstacles();
        // Each bridge at i blocks i−3 through i+3, seven parts; the bridge at 160 blocks 157 to
        // 163.
        var expected = layout.Where(l => l.Item2 == Type.Bridge).SelectMany(l => Enumerable.Range(l.Item1 - 3, 7));
        Assert.Equal(expected.OrderBy(i => i), blocked.OrderBy(i => i));
    }

    [Fact]
    public void ObstacleSeriesAlternateKeepBlockedPartsAndDoublesTakeAnotherLane()
    {
        Run();
        var oc = ObstaclesController.Instance;
        // A request counts as one-stripe when its prototype is one lane wide.
        Func<Req, bool> oneStripe = r => Prototype(r.Type).Width == Obstacle.ObstacleWidth.OneStripe;

        // A portal's removed stretch is never planned again.
        oc.Restart();
        // Removing 60 parts from 100 clears 100 to 159 for good.
        ObstaclesController.RemoveObstacleRequests(100, 60);
        // Plans 200 parts from 40, covering 40 to 239.
        oc.PlanObstacles(200, 40, Road);
        var obstacles = Requests().Where(r => Obstacle.IsObstacleType(r.Type)).ToList();
        Assert.DoesNotContain(obstacles, r => r.IndexNumber >= 100 && r.IndexNumber < 160);
        Assert.Contains(obstacles, r => r.IndexNumber >= 160);

        oc.Restart();
        int doubles = 0, bridges = 0;
        // Ten consecutive 200-part blocks, 40 to 2039, planned in order after one restart.
        for (int start = 40; start < 2040; start += 200)
        {
            var blocked = oc.PlanObstacles(200, start, Road);
            // Obstacles of this block grouped by part, since a double puts two requests on one
            // part.
            var slots = Requests().Where(r => Obstacle.IsObstacleType(r.Type) && r.IndexNumber >= start && r.IndexNumber < start + 200)
                .GroupBy(r => r.IndexNumber).OrderBy(g => g.Key).ToList();

            // Long obstacles (the bridge, 12 long) keep floor(12 / 4) = 3 parts either side free of buildings.
            var windows = slots.Where(g => g.First().Type == Type.Bridge).SelectMany(g => Enumerable.Range(g.Key - 3, 7));
            // Compared as sets, so windows that overlap count once.
            Assert.Equal(new SortedSet<int>(windows), new SortedSet<int>(blocked));
            bridges += slots.Count(g => g.First().Type == Type.Bridge);

            // All-stripe and one-stripe series of 6 alternate; a one-stripe series is followed by 20 free parts.
            var runs = new List<int>();
            for (int k = 0; k < slots.Count; k++)
            {
                var slot = slots[k].ToList();
                bool one = oneStripe(slot[0]);
                Assert.All(slot, r => Assert.Equal(one, oneStripe(r)));
                // Each block begins with an all-stripe series.
                if (k == 0) Assert.False(one);
                else
                {
                    bool wasOne = oneStripe(slots[k - 1].First());
                    int gap = slots[k].Key - slots[k - 1].Key;
                    // After a one-stripe series ends, more than 20 parts lie before the next
                    // obstacle; everywhere else obstacles are at most 10 parts apart.
                    if (wasOne && !one) Assert.True(gap > 20, "gap " + gap + " after a one-stripe series at " + slots[k - 1].Key);
                    else Assert.True(gap <= 10, "gap " + gap + " at " + slots[k].Key);
                }
                // A new series count begins whenever the width kind changes.
                if (k == 0 || one != oneStripe(slots[k - 1].First())) runs.Add(0);
                runs[runs.Count - 1]++;

                // A second copy of a one-stripe obstacle goes to another lane.
                Assert.InRange(slot.Count, 1, 2);
                if (slot.Count == 2)
                {
                    doubles++;
                    Assert.True(one);
                    Assert.NotEqual(slot[0].Stripe, slot[1].Stripe);
                }
            }
            // Every series but the block's last, which the block end may cut short, has exactly 6
            // obstacles.
            Assert.All(runs.Take(runs.Count - 1), n => Assert.Equal(6, n));
        }
        // Enough doubles and bridges over all blocks that the checks above were exercised.
        Assert.True(doubles >= 10 && bridges >= 5, doubles + " doubles, " + bridges + " bridges");
    }

    [Fact]
    public void BottleLanesAndPowerUpSpacing()
    {
        Run();
        var oc = ObstaclesController.Instance;
        // The bottle spacing is read from the planner rather than fixed here.
        int period = oc.AlcoholPeriod, pulled = 0, free = 0, beside = 0;
        // Sixty restarts so the counters below gather enough cases.
        for (int run = 0; run < 60; run++)
        {
            oc.Restart();
            for (int start = 40; start < 1040; start += 200)
            {
                oc.PlanObstacles(200, start, Road);
                var all = Requests().Where(r => r.IndexNumber >= start && r.IndexNumber < start + 200).ToList();
                var obstacles = all.Where(r => Obstacle.IsObstacleType(r.Type)).ToList();
                var bottles = all.Where(r => r.Type == Type.Alcohol).OrderBy(r => r.IndexNumber).ToList();

                // Normal mode: a bottle every AlcoholPeriod parts in series of 40 parts, 20 parts apart.
                Assert.Equal(Enumerable.Range(0, 200).Where(i => i % period == 0 && i % 60 < 40).Select(i => start + i), bottles.Select(b => b.IndexNumber));

                // One power-up in 200 parts, on the last, pulled 5 before a nearby obstacle, out of a nearby bottle's lane.
                var powerUp = all.Single(r => Obstacle.IsPowerUpType(r.Type));
                // The power-up's expected part starts at the block's last, start + 199.
                int at = start + 199;
                var obstacle = Nearest(obstacles, at, 5);
                // An obstacle within 5 parts pulls it to 5 before that obstacle: for the block at
                // 40, the last part is 239, and an obstacle at 237 puts the power-up at 232.
                if (obstacle != null) { pulled++; at = obstacle.IndexNumber - 5; }
                Assert.Equal(at, powerUp.IndexNumber);
                // A bottle within 2 parts of that spot must be in another lane, compared after
                // rounding half lanes.
                var bottle = Nearest(bottles, at, 2);
                if (bottle != null)
                {
                    beside++;
                    Assert.NotEqual(Mathf.RoundToInt(bottle.Stripe), Mathf.RoundToInt(powerUp.Stripe));
                }
                // The lane checks cover only each run's first block.
                if (start > 40) continue;

                // In the run's first block (obstacles 8 or more parts apart): the line moves one lane
                // at a time, through half steps, never across the road at once ...
                Assert.All(bottles, b => Assert.Contains(b.Stripe, new[] { -1, -0.5f, 0, 0.5f, 1 }));
                // Within a series, neighbouring bottles differ by at most one lane, and bottles
                // two apart by less than two, so going from -1 to 1 takes more than two steps.
                for (int k = 1; k < bottles.Count; k++)
                    if (bottles[k].IndexNumber - bottles[k - 1].IndexNumber == period)
                    {
                        Assert.True(Math.Abs(bottles[k].Stripe - bottles[k - 1].Stripe) <= 1, "bottle " + bottles[k]);
                        if (k > 1 && bottles[k - 1].IndexNumber - bottles[k - 2].IndexNumber == period)
                            Assert.True(Math.Abs(bottles[k].Stripe - bottles[k - 2].Stripe) < 2, "bottle " + bottles[k]);
                    }
                // ... and the first bottle that meets a lane-blocking obstacle is in its free lane.
                foreach (var arc in obstacles.Where(o => o.FreeStripes != null))
                {
                    // The first bottle whose nearest obstacle within 5 parts is this arc.
                    var first = bottles.FirstOrDefault(b => Nearest(obstacles, b.IndexNumber, 5) == arc);
                    if (first == null) continue;
                    free++;
                    Assert.True(arc.FreeStripes[0] == first.Stripe, first + " by " + arc);
                }
            }
        }
        // 5 blocks × 60 runs gives 300 power-ups; the bounds require the pull both to happen and
        // to be skipped, and both lane rules to be met often.
        Assert.True(pulled > 10 && pulled < 290 && free > 50 && beside > 50, pulled + " pulled, " + free + " free, " + beside + " beside");
    }

    [Fact]
    public void ObjectsPoolLendsItsCopiesUpToTheCountAndTakesThemBack()
    {
        Run();
        var pool = ObjectsPool.Instance.transform;
        var portalEnd = Prototype(Type.PortalEnd).transform;
        var taken = new List<Transform>();
        // Fifteen portal-end copies are taken, copy i at z = i; the sixteenth push returns null
        // with a warning, so the pool holds 15.
        for (int i = 0; i < 15; i++)
            taken.Add(ObjectsPool.Push(portalEnd, new Vector3(0, 0, i), Quaternion.identity));
        Assert.Equal(15, taken.Distinct().Count());
        // Lent copies are active, have no parent and keep their obstacle type.
        Assert.All(taken, t => Assert.True(t.gameObject.activeSelf && t.parent == null && t.GetComponent<Obstacle>().Type == Type.PortalEnd));
        Assert.Equal(new Vector3(0, 0, 7), taken[7].position);
        Assert.Null(ObjectsPool.Push(portalEnd));
        Assert.Contains("Warning: PUSH. Not enought pulled objects in pool: PortalEnd", Game.Log);

        // A pooled child goes back with its parent; the pulled copy is lent again.
        var bottle = ObjectsPool.Push(Prototype(Type.Alcohol).transform);
        // A pooled bottle parented to a lent copy goes back with it when that copy is pulled.
        bottle.parent = taken[3];
        ObjectsPool.Pull(taken[3]);
        foreach (var back in new[] { taken[3], bottle })
        {
            Assert.False(back.gameObject.activeSelf);
            Assert.Equal(pool, back.parent);
        }
        // The copies given back are the ones lent next.
        Assert.Same(taken[3], ObjectsPool.Push(portalEnd));
        Assert.Same(bottle, ObjectsPool.Push(Prototype(Type.Alcohol).transform));

        // A transform not from the pool is refused on push and on pull, with a warning each.
        var stranger = new GameObject("Stranger").transform;
        Assert.Null(ObjectsPool.Push(stranger));
        Assert.Contains("Warning: PUSH. No such object in pool: Stranger", Game.Log);
        ObjectsPool.Pull(stranger);
        Assert.Contains("Warning: PULL. No such object in pool: Stranger", Game.Log);
    }

    [Fact]
    public void LivesByVehicleRebirthImmunityAndGameOver()
    {
        Run(() => PlayerPrefs.SetInt("GameMode", 1)); // survival: the alcohol meter drains
        // Lives are the vehicle index plus one, from 1 for vehicle 0 up to 7 for vehicle 6.
        for (int vehicle = 0; vehicle < 7; vehicle++)
        {
            PlayerPrefs.SetInt("PlayerVehicle", vehicle);
            // Reset reads the vehicle pref again.
            GameController.Instance.Reset(1);
            Assert.Equal(vehicle + 1, PersonController.Lives);
        }
        PlayerPrefs.SetInt("PlayerVehicle", 1); // HoverBoard: 2 lives
        GameController.Instance.Reset(1);
        // Clearing the planned requests empties the road ahead, so only the test's barriers are
        // met.
        Requests().Clear();
        var pc = PersonController.Instance;
        var blink = pc.Character.FindChild("Holder").GetComponent<BlinkingRenderer>();
        Game.Frames(3);
        // Three seconds of survival drain the meter below 90.
        Assert.True(pc.Alcohol < 90);

        // First hit: one life left, the meter refilled above 99, blinking, and the run goes on.
        Hit();
        Assert.Equal(1, PersonController.Lives);
        Assert.True(pc.Alcohol > 99);
        Assert.True(blink.Blinking);
        Assert.False(PersonController.stopped);

        Game.Play(3.5f);
        Hit(); // inside the 4 s: costs nothing
        Assert.Equal(1, PersonController.Lives);
        Assert.True(blink.Blinking);
        // About 4 s after the first hit the blinking has stopped.
        Game.Play(0.3f);
        Assert.False(blink.Blinking);

        Hit(); // the last life
        Assert.Equal(0, PersonController.Lives);
        Assert.True(PersonController.stopped);
        // The games counter goes up when the last life is lost.
        Assert.Equal(1, Pref("TotalGames"));
        var ui = Game.Find<GamePlayUI>("Canvas");
        // The save-me panel is still hidden 2.8 s after the stop and shown by 3.1 s.
        Game.Play(2.8f);
        Assert.False(ui.saveMePanel.activeSelf);
        Game.Play(0.3f);
        Assert.True(ui.saveMePanel.activeSelf);
    }
}
