using UnityEngine;
using Facebook;
using UnityEngine.UI;

public class CheckChar : MonoBehaviour
{ 

  public GameObject[] charac = new GameObject[5];

	public string Name;


	void Awake()
	{
		
		// Without a saved choice GetInt returns 0, so the first character shows.
		TurnOnChar(PlayerPrefs.GetInt("PlayerChar"));



	}

	/// <summary>
	/// Only the slot at charIndex is left active; an index outside the array hides every character.
	/// </summary>
	public void TurnOnChar(int charIndex)
	{
		for(int i = 0; i < charac.Length; i++ )
		{
			if (i != charIndex)
			{
				charac[i].SetActive(false);
			}
			else
			{
				charac[i].SetActive(true);
			}

		}
	
	}
}
