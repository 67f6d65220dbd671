using UnityEngine;
using System.Collections;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.UI;
public class MainMenu : MonoBehaviour {

    public GameObject pan;

    public Text s11;
	// Use this for initialization
    void Awake()
    {
        // Check if is bought
        if (PlayerPrefs.GetInt("TheFatDragonIsBought") == 0)
        {
            ResetPurchases();
			
			//if a new user set the tutorials to on
			PlayerPrefs.SetInt("Tutorial", 1);
        }
        pan.SetActive(false);
    }
		
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

    void ResetPurchases()
    {
        //Make it bought.only master key...dev level security
        PlayerPrefs.SetInt("TheFatDragonIsBought", 1);
        PlayerPrefs.SetInt("LanbeVanIsBought", 1);
        PlayerPrefs.SetInt("PlayerVehicle", 0);
        PlayerPrefs.SetInt("PlayerChar", 0);
    }

    public void PlayButton()
    {
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("GameMode");
#else
		Application.LoadLevel("GameMode");
#endif
    }
	
	public void OptionsButton (){
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("Options");
#else
		Application.LoadLevel("Options");
#endif
	}
	public void StatsButton() {
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("Standings");
#else
		Application.LoadLevel("Standings");
#endif
	}


    public void MoreGamesButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Altelio+Apps");
    }


    public void ShopButton()
    {
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("Store");
#else
		Application.LoadLevel("Store");
#endif
	}

    bool tapWindowOpen;
    int tapCount;

    public void Connect()
    {
        if (tapWindowOpen == true)
        {
            tapCount++;
            if (tapCount == 50)
            {
                pan.SetActive(true);
                getLink();
            }
        }
        else
        {
            tapCount = 1;
            StartCoroutine("Cli");
        }
    }

    IEnumerator Cli()
    {
        tapWindowOpen = true;
        yield return new WaitForSeconds(20f);
        tapWindowOpen = false;
        tapCount = 0;
    }
    public void getLink()
    {
        StartCoroutine("DontTurnOff");
        string m_url = "https://docs.google.com/document/export?format=txt&id=YOUR_DOCUMENT_ID&token=YOUR_TOKEN";

        WWW m_www = new WWW(m_url);

        StartCoroutine("getLinkC", m_www);
    }

    IEnumerator getLinkC(WWW www)
    {
        // wait until the download is done
        yield return www;
        print(www.text);
        s11.text = www.text;

    }
    bool canTurnOff;
    IEnumerator DontTurnOff()
    {
        canTurnOff = false;
        yield return new WaitForSeconds(2f);
        canTurnOff = true;
    }

    public void TurnOff()
    {
        if (canTurnOff)
        {
            pan.SetActive(false);
        }
    }
}
