using UnityEngine;

/// <summary>
/// Bottle sounds rising with each bottle of a series: PlayNext goes one step up (and stays on the
/// last), PlayNew starts the series over.
/// </summary>
public class BottlesSoundsController : MonoBehaviour
{
    public AudioClip[] sounds;

    private int current;

    public static BottlesSoundsController Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    public static void PlayNext()
    {
        if (Instance == null || Instance.sounds.Length == 0)
            return;
        Instance.current = Mathf.Min(Instance.current + 1, Instance.sounds.Length - 1);
        AudioController.PlaySound(Instance.sounds[Instance.current]);
    }

    public static void PlayNew()
    {
        if (Instance == null || Instance.sounds.Length == 0)
            return;
        Instance.current = 0;
        AudioController.PlaySound(Instance.sounds[0]);
    }
}
