using UnityEngine;
using System.Collections;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class Second : MonoBehaviour {

	// Use this for initialization
	void Awake () {

        StartCoroutine("LoadNow");
	}

    IEnumerator LoadNow()
    {
        yield return new WaitForSeconds(1.5f);
#if UNITY_5_3_OR_NEWER
		SceneManager.LoadScene("MainMenu");
#else
		Application.LoadLevel("MainMenu");
#endif
	}
}
