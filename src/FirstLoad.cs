/*
 * Shows a loading label whose dots grow once per step, then loads the "Second" scene, while
 * Facebook SDK initialization starts alongside in Awake.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.UI;

public class FirstLoad : MonoBehaviour
{

	public Text LoadText;

	
   void Awake()
	{
        StartCoroutine("ChangeText");
        FB.Init();


		
	}
	
	IEnumerator ChangeText ()
	{
		LoadText.text = "Loading";
		// With a time scale of 1, each step waits one second, so "Second" loads about four seconds
		// after Awake.
		yield return new WaitForSeconds(1 * Time.timeScale);	
		LoadText.text = "Loading.";
		yield return new WaitForSeconds(1 * Time.timeScale);
		LoadText.text = "Loading..";
		yield return new WaitForSeconds(1 * Time.timeScale);
		LoadText.text = "Loading...";
		yield return new WaitForSeconds(1 * Time.timeScale);
		Application.LoadLevel("Second");

	}
	
		
}
