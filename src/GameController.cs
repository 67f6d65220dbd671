/*
 * Runs one play session: it reads the mode, tutorial, camera and vehicle choices from PlayerPrefs,
 * resets the pool and world controllers, and spawns the chosen character model under the person's
 * holder. Each frame it sets Time.timeScale from the pause flag, refreshes the score, multiplier
 * and bottle labels, and advances a three-second resume countdown. Pause and Unpause toggle the
 * static IsPaused flag together with the UI screen. ReportGameOver submits the score, records
 * stats and opens the death screen after a delay. Restart must run after Start has copied the
 * character prefabs from CharactersProperties, because it instantiates them, and the static
 * resumeG flag lets one Restart keep the current stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Singleton assigned in Awake; the static helpers DeathScreen, Resume and IsSurvival all go
    /// through it, so they need a live controller in the scene.
    /// </summary>
    public static GameController Instance;

    public AudioClip sceneMusicNormal;
    public AudioClip sceneMusicSurvival;

    /// <summary>
    /// Applied to Time.timeScale by Update on every frame the game isn't paused, so a change takes
    /// effect on the next frame.
    /// </summary>
    public float timeScale;

    public UnityEngine.UI.Text scoreText;
    public UnityEngine.UI.Text multiplierText;
    public UnityEngine.UI.Text bottlesText;
    public UnityEngine.UI.Text CountDownText;

	private GamePlayUI gpui;

    /// <summary>
    /// Read from the "GameMode" pref in Awake and again on every Restart; a missing key gives
    /// Normal (0).
    /// </summary>
    public GameMode Mode { get; private set; }

    /// <summary>
    /// Time.time at the latest Restart, i.e. when the current run began.
    /// </summary>
    public static float StartTime { get; private set; }

    public enum GameMode
    {
        Survival = 1,
        Normal = 0,
    }

    private static int levelMaintain = 1;

    /// <summary>
    /// Set from the "Tutorial" pref on each Restart, where a missing key counts as 1 and so means
    /// tutorial on.
    /// </summary>
    public static bool IsTutorial = true;

    private void Awake()
    {
        Instance = this;
        Mode = (GameMode)PlayerPrefs.GetInt("GameMode", (int)GameMode.Normal);
		// Needs a GameObject tagged "Canvas" that carries GamePlayUI; gpui is used later to show
		// the game-over button.
		gpui = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<GamePlayUI> ();
        // Cleared so no digits show until Resume starts a countdown.
        CountDownText.text = string.Empty;
    }

    private void Start()
    {
        // Clips and character prefabs are copied from the shared property holders here, overriding
        // the inspector values, and Restart below uses these copies.
        sceneMusicNormal = SoundsProperties.Instance.sceneMusicNormal;
        sceneMusicSurvival = SoundsProperties.Instance.sceneMusicSurvival;

        AudioController.Instance.ButtonsSound = SoundsProperties.Instance.buttonsSound;

        TheFatDragonAnimation = CharactersProperties.Instance.TheFatDragonAnimation;
        HoverBoardAnimation = CharactersProperties.Instance.HoverBoardAnimation;
        StolenCapeAnimation = CharactersProperties.Instance.StolenCapeAnimation;
        UFOFromPlutoAnimation = CharactersProperties.Instance.UFOFromPlutoAnimation;
        Item5Animation = CharactersProperties.Instance.Item5Animation;
        Item6Animation = CharactersProperties.Instance.Item6Animation;
        Item7Animation = CharactersProperties.Instance.Item7Animation;
        
        // A missing key gives 0, which picks TheFatDragon; any index outside 0 to 6 leaves
        // RoosterAnimation as set in the inspector.
        int selectedPlayerIndex = PlayerPrefs.GetInt("PlayerVehicle");

        if(selectedPlayerIndex == 0)
        {
            RoosterAnimation = TheFatDragonAnimation;
        }
        else if (selectedPlayerIndex == 1)
        {
            RoosterAnimation = HoverBoardAnimation;
        }
        else if (selectedPlayerIndex == 2)
        {
            RoosterAnimation = StolenCapeAnimation;
        }
        else if (selectedPlayerIndex == 3)
        {
            RoosterAnimation = UFOFromPlutoAnimation;
        }
        else if (selectedPlayerIndex == 4)
        {
            RoosterAnimation = Item5Animation;
        }
        else if (selectedPlayerIndex == 5)
        {
            RoosterAnimation = Item6Animation;
        }
        else if (selectedPlayerIndex == 6)
        {
            RoosterAnimation = Item7Animation;
        }

        // The survival skybox is replaced only when a shared one exists; otherwise the inspector
        // material stays.
        if (SkyboxesProperties.Instance.survivalSkybox != null)
        {
            survivalSkybox = SkyboxesProperties.Instance.survivalSkybox;
        }

        // Called last, after the prefabs above are assigned, because Restart instantiates them.
        Restart();

        if (!StatsController.Instance.IsGameUpgradedToProVersion)
        {
        }
    }

    /// <summary>
    /// Rebuilds a run in place: rereads settings, restarts music and skybox, returns pooled
    /// objects, restarts the person and world controllers in that order, and respawns the character
    /// model; Reset(1) also lands here.
    /// </summary>
    public void Restart()
    {
        IsTutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1;
        Mode = (GameMode)PlayerPrefs.GetInt("GameMode", (int)GameMode.Normal);

        StartTime = Time.time;

        AudioController.PlayMusic(Mode == GameMode.Normal ? sceneMusicNormal : sceneMusicSurvival);

        // A "Camera" value of 1 means first person; any other value, or no key, gives third
        // person.
        bool firstPerson = PlayerPrefs.GetInt("Camera", 0) == 1;
        PersonController.PersonView = firstPerson ? PersonController.ViewType.FirstPerson : PersonController.ViewType.ThirdPerson;

        // skybox
        RenderSettings.skybox = (Mode == GameMode.Normal ? normalSkybox : survivalSkybox);
        // Returns every pushed pool object before the person and world controllers restart.
        ObjectsPool.Instance.Restart();
        PersonController.Instance.gameObject.SetActiveRecursively(true);
        PersonController.Instance.Restart();
        ObstaclesController.Instance.Restart();
        BuildingsController.Instance.Restart();
        TerrainController.Instance.Restart();

        // resumeG works one time only: when set, this Restart keeps stats, achievement counters
        // and GamePlayUI.resumed, then clears the flag so the next Restart resets them.
        if (!resumeG)
        {
            StatsController.Instance.ResetCurrentGameStats();
            AchievementsController.ResetAchievementsInGameCounter();
			GamePlayUI.resumed = 0;
        }
        else
        {
            resumeG = false;
        }

        // Taken after PersonController.Restart so that the fromWormhole calls below put the camera
        // back at this spot.
        savePersonCameraPosition = PersonController.Instance.personCamera.transform.localPosition;

        // StolenCape is spawned first, so it stays if Vehicle matches none of the cases; each case
        // destroys it and spawns its own model.
        ChangeCharacterOnScene(StolenCapeAnimation, true);
		string characterString = string.Empty;
		// A missing key gives 0; the value goes to CheckChar.TurnOnChar on the chosen model.
		int playerChar	=PlayerPrefs.GetInt("PlayerChar");

        switch (PersonController.Vehicle)
        {
            case PersonController.PlayerVehicle.TheFatDragon:
                ChangeCharacterOnScene(TheFatDragonAnimation, true);
				TheFatDragonAnimation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "TheFatDragon"; ;
                break;
            case PersonController.PlayerVehicle.HoverBoard:
                ChangeCharacterOnScene(HoverBoardAnimation, true);
				HoverBoardAnimation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "HoverBoard"; ;
                break;
            case PersonController.PlayerVehicle.StolenCape:
                ChangeCharacterOnScene(StolenCapeAnimation, true);
				StolenCapeAnimation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "StolenCape"; ;
                break;
            case PersonController.PlayerVehicle.UFOFromPluto:
                ChangeCharacterOnScene(UFOFromPlutoAnimation, true);
				UFOFromPlutoAnimation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "UFOFromPluto"; ;
                break;
            case PersonController.PlayerVehicle.Item5:
                ChangeCharacterOnScene(Item5Animation, true);
				Item5Animation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "Item5";
                break;
            case PersonController.PlayerVehicle.Item6:
                ChangeCharacterOnScene(Item6Animation, true);
				Item6Animation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "Item6";
                break;
            case PersonController.PlayerVehicle.Item7:
                ChangeCharacterOnScene(Item7Animation, true);
				Item7Animation.GetComponent<CheckChar>().TurnOnChar(playerChar);
				characterString = "Item7";
                break;

        }
        var eventParams = new Dictionary<string, string>();
        eventParams.Add("GameMode", Mode == GameMode.Normal ? "Normal" : "Survival");
        eventParams.Add("IsTutorial", IsTutorial ? "Yes" : "No");
        eventParams.Add("PersonView", PersonController.PersonView == PersonController.ViewType.FirstPerson ? "FirstPerson" : "ThirdPerson");
        eventParams.Add("Vehicle", characterString);
    }

    /// <summary>
    /// personCamera in first person, followingCamera in third person, null for any other view
    /// value.
    /// </summary>
    public static Camera ActiveCamera
    {
        get
        {
            if (PersonController.PersonView == PersonController.ViewType.FirstPerson)
            {
                return PersonController.Instance.personCamera;
            }
            else if (PersonController.PersonView == PersonController.ViewType.ThirdPerson)
            {
                return PersonController.Instance.followingCamera;
            }

            return null;
        }
    }

    private void Update()
    {

        // CountDown runs before the timeScale check, so on the frame it unpauses the normal
        // timeScale is already applied.
        CountDown();
      
        // While IsPaused is set, timeScale 0 freezes scaled time; GamePlayUI.forcePlay keeps the
        // game running even then.
        if (IsPaused && !GamePlayUI.forcePlay)
        {
            Time.timeScale = 0.0F;          
        }
        else
        {
            Time.timeScale = timeScale;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q pauses the Unity editor for inspecting a frame.
            Debug.Break();
        }

        scoreText.text = "" + StatsController.Instance.Score;
        multiplierText.text = StatsController.Instance.Multiplier + " x";
        bottlesText.text = "" + StatsController.Instance.BottlesCount;

        // In Normal mode AlcoConsumptionZero is forced true every frame, overriding whatever else
        // set it.
        if (Mode == GameMode.Normal)
        {
            PersonController.Instance.AlcoConsumptionZero = true;
        }
    }

    /// <summary>
    /// Filled from CharactersProperties in Start; one of them is instantiated as the visible
    /// character.
    /// </summary>
    public GameObject TheFatDragonAnimation;
    public GameObject HoverBoardAnimation;
    public GameObject StolenCapeAnimation;
    public GameObject UFOFromPlutoAnimation;
    public GameObject Item5Animation;
    public GameObject Item6Animation;
    public GameObject Item7Animation;

    public GameObject RoosterAnimation;

    /// <summary>
    /// The live instance under the person's Holder; it is destroyed before each new one is spawned.
    /// </summary>
    private GameObject currentCharacter;

    [HideInInspector]
    public GameObject saveCharacterString;

    public Material normalSkybox;
    public Material survivalSkybox;

    public static bool resumeG = false;

    /// <summary>
    /// Camera local position that fromWormhole changes restore; saved in Restart and at the start
    /// of each non-wormhole change.
    /// </summary>
    private Vector3 savePersonCameraPosition;

    float no = 0f;

    private void OnGUI()
    {
		
    }

    public void ChangeCharacterOnScene(GameObject person, bool fromWormhole)
    {
        // Spawns the given prefab itself, since it is passed as both the saved and the spawned
        // object.
        ChangeCharacterOnScene(person, fromWormhole, person);
    }

    /// <summary>
    /// stringPerson is what gets remembered (fromWormhole) and what is spawned when character is
    /// null; fromWormhole true restores the saved camera position, false saves it first and, in fly
    /// mode, moves the camera behind the person.
    /// </summary>
    public void ChangeCharacterOnScene(GameObject stringPerson, bool fromWormhole, GameObject character = null)
    {
        if (fromWormhole)
            saveCharacterString = stringPerson;
        else
            savePersonCameraPosition = PersonController.Instance.personCamera.transform.localPosition;

        Destroy(currentCharacter);
        currentCharacter = null;
        
        if (character == null)
        {
            currentCharacter = (GameObject)Instantiate(stringPerson, stringPerson.transform.position, stringPerson.transform.rotation);
        }
        else 
        {
            currentCharacter = (GameObject)Instantiate(character, character.transform.position, character.transform.rotation);
        }

        if (currentCharacter == null)
        {
            Debug.LogError("Error: can't instatiate character prefab");
        }

        // Requires a "Holder" child under PersonController's Character transform.
        currentCharacter.transform.parent = PersonController.Instance.Character.FindChild("Holder").transform;

        if (!fromWormhole)
        {
            if (PersonController.Instance.IsFlyMode)
            {
                // Example: Person local y 5 and z 2 give a camera local position of (0, 3.2,
                // -1.8).
                PersonController.Instance.personCamera.transform.localPosition = new Vector3(0, PersonController.Instance.Person.localPosition.y - 1.8f, PersonController.Instance.Person.localPosition.z - 3.8f);
            }
        }
        else
        {
            PersonController.Instance.personCamera.transform.localPosition = savePersonCameraPosition;
        }

        // Reset after parenting so position, rotation and scale are relative to Holder rather than
        // the prefab's world pose from Instantiate.
        currentCharacter.transform.localPosition = Vector3.zero;
        currentCharacter.transform.localScale = Vector3.one;
        currentCharacter.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Clears the pause first; level 0 loads MainMenu, 1 restarts in place, and any other value
    /// only unpauses.
    /// </summary>
    public void Reset(int level)
    {
        // Unpauses the game
        Unpause();
        if (level == 0)
        {        
            Application.LoadLevel("MainMenu");
        }
        else if (level == 1)
        {
            Restart();
        }
    }

    public static void DeathScreen(float time)
    {
        Instance.StartCoroutine(Instance.DeathScreenAfterTime(time));
    }

    private IEnumerator DeathScreenAfterTime(float time)
    {
        // WaitForSeconds counts scaled time, so if the game is paused meanwhile the death screen
        // waits until play resumes.
        yield return new WaitForSeconds(time);

        // Pause also switches to the Pause UI, which the next line then replaces with the death
        // screen.
        Pause();
        UIController.Instance.SetUiType(UIController.UIType.DeathScreen);

		gpui.GameOverButton ();

    }

    private static bool IsGameCenterAvailable
    {
        get
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return false;
            }

            return false;
        }
    }

    public void ReportGameOver()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only iPhone builds send the score, through Social.ReportScore.
            ReportScore(StatsController.Instance.Score, "in.ellavel.hs");
        }
        
        PowerUp.UnattachPowerUps(PersonController.Instance.gameObject);

        StatsController.Instance.ReportGameOver();

        // Stats are recorded first; the death screen opens 3 scaled seconds later.
        DeathScreen(3);
    }

    /// <summary>
    /// Changed only through Pause and Unpause; Update turns it into timeScale 0.
    /// </summary>
    public static bool IsPaused { get; private set; }

    /// <summary>
    /// Sets the flag and shows the pause menu; Update turns it into timeScale 0 on the next frame.
    /// </summary>
    public static void Pause()
    {
        // Repeat calls do nothing, so the UI isn't reset while already paused.
        if (IsPaused) return;
        IsPaused = true;
        UIController.Instance.SetUiType(UIController.UIType.Pause);

        if (!StatsController.Instance.IsGameUpgradedToProVersion)
        {
        }
    }

    private static void Unpause()
    {
        // Repeat calls do nothing, so the InGame UI isn't re-applied.
        if (!IsPaused) return;
        IsPaused = false;
        UIController.Instance.SetUiType(UIController.UIType.InGame);
    }

    /// <summary>
    /// Enabled by Resume and hidden when the countdown ends.
    /// </summary>
    public GUITexture countdownTexture;

	/// <summary>
	/// Wall-clock DateTime is used because Time.time stops advancing at timeScale 0, and the
	/// countdown runs while still paused.
	/// </summary>
	DateTime startTime;
	TimeSpan deltaTime;
	bool isResuming = false;

	/// <summary>
	/// Shows floor(4 minus elapsed seconds): at 0.5 s it shows 3, at 1.5 s 2, at 2.5 s 1; past 3 s
	/// it unpauses, hides the texture and stops.
	/// </summary>
	public void CountDown() {
		if (isResuming) {
			CountDownText.text = string.Empty;
			var differenceBetweenStartAndNowTime = DateTime.Now - startTime;
			if (differenceBetweenStartAndNowTime.TotalSeconds > 3) {
				Unpause ();
				countdownTexture.GetComponent<GUITexture> ().enabled = false;
				isResuming = false;
			} else {
				CountDownText.text = "" + Mathf.FloorToInt(4 - ((float)differenceBetweenStartAndNowTime.TotalSeconds));
			}
		}
    }
	/// <summary>
	/// Starts the countdown only; the game stays paused until CountDown unpauses it 3 seconds
	/// later.
	/// </summary>
	public static void Resume() {
		Instance.startTime = DateTime.Now;
		Instance.countdownTexture.GetComponent<GUITexture>().enabled = true;
		Instance.isResuming = true;
    }

    public static bool IsSurvival
    {
        get
        {
            return Instance.Mode == GameMode.Survival;
        }
    }

    private static void ReportScore(long score, string leaderboardID)
    {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        // The callback only logs the result; nothing else depends on whether the report succeeded.
        Social.ReportScore(score, leaderboardID, success =>
        {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }
}
