/*
 * Keeps one music source alive across scene loads. It plays the menu clip at the saved MusicVolume
 * (default 0.7), stops it when scene index 7 loads, and restarts the menu clip on any other scene
 * if nothing is playing.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour {

    public AudioSource source;
    public AudioClip MenuBgMusicClip;
    void Awake()
    {
        //1 play menu background firstly
        DontDestroyOnLoad(gameObject);
        source = GetComponent<AudioSource>();
        source.clip = MenuBgMusicClip;
        source.volume = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
        source.Play();
    }

    void OnLevelWasLoaded(int level)
    {
        //if level 7 stop music
        if (level != 7 && !source.isPlaying)
        {
            source.clip = MenuBgMusicClip;
            source.volume = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
            source.Play();
        }
        else if(level == 7)
        {
            source.Stop();
        }
    }

    //Change Vol
    public void ChangeVolume(float vol)
    {
        // Changes the live source only; OptionsScene saves the value to PlayerPrefs itself.
        source.volume = vol;
    }

}
