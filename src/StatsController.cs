using UnityEngine;

/// <summary>
/// The current run's numbers and the all-time ones kept in PlayerPrefs. It lives on its own
/// persistent object, made the first time Instance is read, so every scene can reach it.
/// </summary>
public class StatsController : MonoBehaviour
{
    private const string HighestScoreKey = "HighestScore";
    private const string LongestFlyKey = "LongestFly";
    private const string MaxBottlesKey = "GreatestCountOfBottles";
    private const string TotalGamesKey = "TotalGames";
    private const string TotalDistanceKey = "TotalDistance";
    private const string TotalBottlesKey = "TotalBottles";
    private const string RemoveAdsKey = "removead";

    private static StatsController instance;

    public static StatsController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("StatsController");
                instance = go.AddComponent<StatsController>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public int Score { get; private set; }
    public int Multiplier { get; private set; } = 1;
    public int BottlesCount { get; private set; }
    public int Distance { get; private set; }

    /// <summary>
    /// What ReportGameOver has already added to the totals for this run, so a run continued after
    /// a save-me is counted as one game and its distance and bottles only once.
    /// </summary>
    private bool gameCounted;
    private int reportedDistance;
    private int reportedBottles;

    public int HighestScore { get { return PlayerPrefs.GetInt(HighestScoreKey, 0); } }
    public int LongestFly { get { return PlayerPrefs.GetInt(LongestFlyKey, 0); } }
    public int MaxBottles { get { return PlayerPrefs.GetInt(MaxBottlesKey, 0); } }
    public int TotalGames { get { return PlayerPrefs.GetInt(TotalGamesKey, 0); } }
    public int TotalDistance { get { return PlayerPrefs.GetInt(TotalDistanceKey, 0); } }

    /// <summary>
    /// All the bottles ever collected; also the gems the stores spend.
    /// </summary>
    public int TotalBottles { get { return PlayerPrefs.GetInt(TotalBottlesKey, 0); } }

    /// <summary>
    /// The paid "remove ads" flag.
    /// </summary>
    public bool IsGameUpgradedToProVersion
    {
        get { return PlayerPrefs.GetInt(RemoveAdsKey, 0) == 1; }
    }

    private void Awake()
    {
        instance = this;
    }

    public void ResetCurrentGameStats()
    {
        Score = 0;
        Multiplier = 1;
        BottlesCount = 0;
        Distance = 0;
        gameCounted = false;
        reportedDistance = 0;
        reportedBottles = 0;
    }

    public void ReportDistance(int distance)
    {
        Distance += distance;
        Score += distance * Multiplier;
    }

    public void ReportDistanceOnDragon(int distance)
    {
        AchievementsController.AddDistanceOnDragon(distance);
    }

    /// <summary>
    /// A bottle taken with the wine booster counts twice.
    /// </summary>
    public void ReportBottle(bool wineBooster)
    {
        int count = wineBooster ? 2 : 1;
        BottlesCount += count;
        Score += count * Multiplier;
    }

    public void ReportPowerUpTaken(PowerUp.PowerUpType type)
    {
        Multiplier++;
    }

    public void ReportGameOver()
    {
        SetMax(HighestScoreKey, Score);
        SetMax(LongestFlyKey, Distance);
        SetMax(MaxBottlesKey, BottlesCount);

        if (!gameCounted)
        {
            gameCounted = true;
            PlayerPrefs.SetInt(TotalGamesKey, TotalGames + 1);
        }
        PlayerPrefs.SetInt(TotalDistanceKey, TotalDistance + Distance - reportedDistance);
        PlayerPrefs.SetInt(TotalBottlesKey, TotalBottles + BottlesCount - reportedBottles);
        reportedDistance = Distance;
        reportedBottles = BottlesCount;
    }

    public void BuyBottleOnStore(int count)
    {
        PlayerPrefs.SetInt(TotalBottlesKey, TotalBottles + count);
    }

    /// <summary>
    /// Pays the price from TotalBottles; with too few, nothing changes and it returns false.
    /// </summary>
    public static bool TakeBottleLikeGameCoins(int price)
    {
        int total = PlayerPrefs.GetInt(TotalBottlesKey, 0);
        if (total < price)
            return false;

        PlayerPrefs.SetInt(TotalBottlesKey, total - price);
        return true;
    }

    private static void SetMax(string key, int value)
    {
        if (value > PlayerPrefs.GetInt(key, 0))
            PlayerPrefs.SetInt(key, value);
    }
}
