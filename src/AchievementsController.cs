using UnityEngine;

/// <summary>
/// Reports achievements to Game Center and keeps the run's counters that lead to them.
/// </summary>
public static class AchievementsController
{
    private static int distanceOnDragon;

    public static void ReportAchievement(string id)
    {
        Social.ReportProgress(id, 100.0, success =>
        {
            Debug.Log(success ? "Reported achievement " + id : "Failed to report achievement " + id);
        });
    }

    /// <summary>
    /// Fed by StatsController.ReportDistanceOnDragon.
    /// </summary>
    public static void AddDistanceOnDragon(int distance)
    {
        distanceOnDragon += distance;
    }

    public static void ResetAchievementsInGameCounter()
    {
        distanceOnDragon = 0;
    }
}
