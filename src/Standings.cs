using UnityEngine;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.UI;

public class Standings : MonoBehaviour {

    public Text HighScoreVal, LongestFlyVal, MaxGemsVal, TotalGamesVal, TotalDistanceVal, TotalGemsVal;

	// Use this for initialization
	void Awake () {
        HighScoreVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("HighestScore", 0));
        LongestFlyVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("LongestFly", 0));
        MaxGemsVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("GreatestCountOfBottles", 0));
        TotalGamesVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("TotalGames", 0));
        TotalDistanceVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("TotalDistance", 0));
        TotalGemsVal.text = string.Format("{0:n0}", PlayerPrefs.GetInt("TotalBottles", 0));
	}

	public void BackButton(){
		//Back To Last Main Menu Level
		#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("MainMenu");
#else
		Application.LoadLevel("MainMenu");
#endif
	}

}
