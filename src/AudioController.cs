using UnityEngine;

/// <summary>
/// Plays the scene music and the sounds at the volumes stored in the options, and draws buttons
/// that click. It lives on its own persistent object, made the first time Instance is read.
/// </summary>
public class AudioController : MonoBehaviour
{
    private const string SoundVolumeKey = "AudioVolume";
    private const string MusicVolumeKey = "MusicVolume";
    private const float DefaultVolume = 0.7f;

    private static AudioController instance;

    public static AudioController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AudioController");
                instance = go.AddComponent<AudioController>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public AudioClip ButtonsSound { get; set; }

    private AudioSource musicSource;
    private AudioSource soundSource;

    public static float SoundVolume
    {
        get { return PlayerPrefs.GetFloat(SoundVolumeKey, DefaultVolume); }
        set { PlayerPrefs.SetFloat(SoundVolumeKey, value); }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat(MusicVolumeKey, DefaultVolume); }
        set
        {
            PlayerPrefs.SetFloat(MusicVolumeKey, value);
            Instance.musicSource.volume = value;
        }
    }

    private void Awake()
    {
        instance = this;
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The music belongs to the scene that started it.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        musicSource.Stop();
    }

    /// <summary>
    /// Applies the stored volumes to the music that is playing.
    /// </summary>
    public static void LoadVolumes()
    {
        Instance.musicSource.volume = MusicVolume;
    }

    /// <summary>
    /// Plays the clip looped; the clip already playing goes on without restarting.
    /// </summary>
    public static void PlayMusic(AudioClip clip)
    {
        AudioSource source = Instance.musicSource;
        source.volume = MusicVolume;
        if (source.clip == clip && source.isPlaying)
            return;

        source.Stop();
        source.clip = clip;
        if (clip != null)
            source.Play();
    }

    public static void PlaySound(AudioClip clip)
    {
        if (clip == null)
            return;

        AudioSource source = Instance.soundSource;
        source.volume = SoundVolume;
        source.PlayOneShot(clip);
    }

    public static void PlayButtonSound()
    {
        PlaySound(Instance.ButtonsSound);
    }

    public static bool ButtonSound(Rect rect, string text)
    {
        return Clicked(GUI.Button(rect, text));
    }

    public static bool ButtonSound(Rect rect, string text, GUIStyle style)
    {
        return Clicked(GUI.Button(rect, text, style));
    }

    public static bool ButtonSound(Rect rect, Texture2D image)
    {
        return Clicked(GUI.Button(rect, image));
    }

    private static bool Clicked(bool clicked)
    {
        if (clicked)
            PlayButtonSound();
        return clicked;
    }
}
