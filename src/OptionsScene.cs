using UnityEngine;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.UI;

public class OptionsScene : MonoBehaviour
{

    public GameObject TutorialModeOnButton, TutorialModeOffButton;

    public Slider musicBar;
    public Slider soundBar;

    SoundsController sc;

    void Awake()
    {
        sc = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundsController>();

        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
            TurnOnTutorialMode();
        else
            TurnOffTutorialMode();

        musicBar.value = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
        soundBar.value = PlayerPrefs.GetFloat("AudioVolume", 0.7f);

    }

    //Bool -> music or sound when value changes

    public void MusicOrSoundValChanged(bool musicOrSound)
    {
        if (musicOrSound)
        {
            PlayerPrefs.SetFloat("MusicVolume", musicBar.value);
            if (sc != null)
                sc.ChangeVolume(musicBar.value);
        }
        else
        {
            PlayerPrefs.SetFloat("AudioVolume", soundBar.value);

        }
    }

    public void TurnOnTutorialMode()
    {
        TutorialModeOffButton.SetActive(false);
        TutorialModeOnButton.SetActive(true);
        PlayerPrefs.SetInt("Tutorial", 1);
    }

    public void TurnOffTutorialMode()
    {
        TutorialModeOnButton.SetActive(false);
        TutorialModeOffButton.SetActive(true);
        PlayerPrefs.SetInt("Tutorial", 0);
    }

    public void BackButton()
    {
        //Simple back button!
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("MainMenu");
#else
		Application.LoadLevel("MainMenu");
#endif
	}

}
