/*
 * Plays a timed tutorial as a sequence of images, shown one at a time, while the game is in
 * tutorial mode and not in survival mode. FixedUpdate starts the ThisIsIt coroutine by name about
 * one second after this object begins running, and stops it whenever the player is stopped or the
 * game is paused. A pause keeps tutCount, so the restarted coroutine carries on from the step it
 * was in, while a stop resets the sequence to its first image. The last step turns tutorial mode
 * off and saves it, which keeps the sequence from starting again.
 */
using UnityEngine;
using System.Collections;

public class TutorialS : MonoBehaviour {
	public GameObject[] TutImg;
	public float[] timers;
	int tutCount = 0;
	/// <summary>
	/// running keeps FixedUpdate from starting a second copy of the coroutine; wasPaused tells the
	/// next run to resume rather than restart.
	/// </summary>
	bool running = false, wasPaused = false;
	float timer = 0f;

	void FixedUpdate () {
		timer += Time.fixedDeltaTime;
		// Time passed since this object started ticking, so the first start comes after one
		// second.
		if(GameController.IsTutorial && !GameController.IsSurvival && !running && timer >= 1)//1 sec
		{
			running = true;
			StartCoroutine("ThisIsIt");
		}
		// Clearing running lets the next FixedUpdate after the stop or pause ends start the
		// coroutine again; stopping by string name matches the string-named start above.
		if(PersonController.stopped || GameController.IsPaused)
		{
			running = false;
			StopCoroutine("ThisIsIt");
			if(GameController.IsPaused)
				wasPaused = true;
		}
	}

	/// <summary>
	/// Runs each remaining step in turn: wait, show TutImg[tutCount], wait, hide it, advance.
	/// TutImg needs 19 entries, indices 0 to 18.
	/// </summary>
	IEnumerator ThisIsIt() {
		// After a stop rather than a pause, every image is hidden and the sequence restarts at
		// step 0.
		if(!wasPaused)
		{
			foreach(GameObject g in TutImg)
			{
				g.SetActive(false);
				tutCount = 0;
			}
		}
		wasPaused = false;
		// WaitForSeconds runs on scaled time, so scaling each wait by timeScale makes a written
		// value d last d/1.8 real seconds at any speed: step 0 waits about 0.56 s, then shows its
		// image for about 1.11 s.
		float t = Time.timeScale/1.8f;
		if(GameController.IsTutorial && !GameController.IsSurvival && !PersonController.stopped && !GameController.IsPaused)
		{
			// The checks run one after another rather than as else branches, so a run falls
			// through every step from the current tutCount to the end; an interrupted step replays
			// from its first wait, because tutCount only grows once the image is hidden.
			if(tutCount == 0)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(2f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 1)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 2)
			{
				yield return new WaitForSeconds(1.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 3)
			{
				yield return new WaitForSeconds(1.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 4)
			{
				yield return new WaitForSeconds(1.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 5)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1.2f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 6)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(2.3f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 7)
			{
				yield return new WaitForSeconds(1*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 8)
			{
				yield return new WaitForSeconds(1.1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 9)
			{
				yield return new WaitForSeconds(1.1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 10)
			{
				yield return new WaitForSeconds(0.5f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 11)
			{
				yield return new WaitForSeconds(0.2f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(2f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 12)
			{
				yield return new WaitForSeconds(0.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 13)
			{
				yield return new WaitForSeconds(1.2f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 14)
			{
				yield return new WaitForSeconds(0.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 15)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(1.5f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 16)
			{
				yield return new WaitForSeconds(0.8f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(2f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 17)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(0.8f*t);
				TutImg[tutCount].SetActive(false);
				tutCount += 1;
			}
			if(tutCount == 18)
			{
				yield return new WaitForSeconds(1f*t);
				TutImg[tutCount].SetActive(true);
				yield return new WaitForSeconds(2f*t);
				TutImg[tutCount].SetActive(false);
				tutCount++;
				// Ends tutorial mode for this session and saves it, so the start check in
				// FixedUpdate no longer passes.
				GameController.IsTutorial = false;
				PlayerPrefs.SetInt("Tutorial",0);
			}
		}
	}
}
