using UnityEngine;

/// <summary>
/// Holds the scene's sound clips, reachable through Instance after Awake.
/// </summary>
public class SoundsProperties : MonoBehaviour
{
    public AudioClip sceneMusicNormal;
    public AudioClip sceneMusicSurvival;
    public AudioClip buttonsSound;
    public AudioClip highscoreSound;
    public AudioClip magnetSound;
    public AudioClip tigerPowerSound;
    public AudioClip bottleHugeSound;
    public AudioClip roosterSound;
    public AudioClip rebirthAudio;

    public static SoundsProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
