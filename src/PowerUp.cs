using UnityEngine;

/// <summary>
/// The power-up running on the player. It lasts longer with each upgrade level bought for its
/// type and removes itself when the time is up.
/// </summary>
public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Joker and Portal are other names for GoldenStaff and WormHole.
    /// </summary>
    public enum PowerUpType
    {
        GoldenStaff,
        WormHole,
        WineBooster,
        TigerClaw,
        None,
        Joker = GoldenStaff,
        Portal = WormHole,
    }

    public delegate void PowerUpEventHandler();

    private const float BaseDuration = 10f;
    private const float DurationPerLevel = 2f;
    private const int MaxLevel = 5;
    private const string LevelPlayerPrefsPostfix = "Level";

    public PowerUpType powerUpType { get; private set; }

    /// <summary>
    /// 0 when attached, 1 when it ends.
    /// </summary>
    public float Progress { get; private set; }

    private float startTime;
    private float duration;
    private PowerUpEventHandler onEnd;

    public static float AttachPowerUp(GameObject go, PowerUpType type)
    {
        return AttachPowerUp(go, type, null);
    }

    /// <summary>
    /// Replaces a running power-up. Returns the duration in seconds; onEnd runs when it ends.
    /// </summary>
    public static float AttachPowerUp(GameObject go, PowerUpType type, PowerUpEventHandler onEnd)
    {
        PowerUp powerUp = go.GetComponent<PowerUp>();
        if (powerUp == null)
            powerUp = go.AddComponent<PowerUp>();

        powerUp.powerUpType = type;
        powerUp.duration = Duration(type);
        powerUp.startTime = Time.time;
        powerUp.Progress = 0;
        powerUp.onEnd = onEnd;
        return powerUp.duration;
    }

    public static bool IsPowerUpAttached(GameObject go, PowerUpType type)
    {
        PowerUp powerUp = go.GetComponent<PowerUp>();
        return powerUp != null && powerUp.powerUpType == type;
    }

    /// <summary>
    /// Removes the running power-up without calling its end callback.
    /// </summary>
    public static void UnattachPowerUps(GameObject go)
    {
        PowerUp powerUp = go.GetComponent<PowerUp>();
        if (powerUp == null)
            return;
        powerUp.enabled = false;
        Destroy(powerUp);
    }

    public static void SetPowerUpDurationTimeForPowerUpType(PowerUpType type, int level)
    {
        PlayerPrefs.SetInt(LevelKey(type), level);
    }

    /// <summary>
    /// The key both stores write the upgrade level under, e.g. "GoldenStaffLevel".
    /// </summary>
    private static string LevelKey(PowerUpType type)
    {
        switch (type)
        {
            case PowerUpType.GoldenStaff:
                return "GoldenStaff" + LevelPlayerPrefsPostfix;
            case PowerUpType.WormHole:
                return "WormHole" + LevelPlayerPrefsPostfix;
            case PowerUpType.WineBooster:
                return "WineBooster" + LevelPlayerPrefsPostfix;
            case PowerUpType.TigerClaw:
                return "TigerClaw" + LevelPlayerPrefsPostfix;
            default:
                return "None" + LevelPlayerPrefsPostfix;
        }
    }

    private static float Duration(PowerUpType type)
    {
        int level = Mathf.Clamp(PlayerPrefs.GetInt(LevelKey(type), 0), 0, MaxLevel);
        return BaseDuration + DurationPerLevel * level;
    }

    private void Update()
    {
        Progress = Mathf.Clamp01((Time.time - startTime) / duration);
        if (Progress < 1f)
            return;

        enabled = false;
        if (onEnd != null)
            onEnd();
        Destroy(this);
    }
}
