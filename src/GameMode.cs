/*
 * Menu handlers store the chosen mode under the "GameMode" PlayerPrefs key (0 for normal, 1 for
 * survival), show the loading panel and start loading MainScene asynchronously.
 */
using UnityEngine;

public class GameMode : MonoBehaviour 
{
    public GameObject LoadingPanel;
	public GameMode()
	{
		
	}

    void Awake()
    {
        // Keeps the panel hidden until a mode is picked.
        LoadingPanel.SetActive(false);
    }
	
	public void NormalMode()
	{
		PlayerPrefs.SetInt("GameMode", 0);
        LoadingPanel.SetActive(true);
        Application.LoadLevelAsync("MainScene");

	}



	public void SurvivalMode()
	{
        PlayerPrefs.SetInt("GameMode", 1);
        LoadingPanel.SetActive(true);
        Application.LoadLevelAsync("MainScene");
	}

    public void BackButton()
    {
        
        Application.LoadLevel("MainMenu");
    }
}
