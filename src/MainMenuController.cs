/*
 * Draws the main menu. Four corner icon buttons are sized by screen height, and a column of text
 * buttons switches SelectModeSceneController's UI. While a level loads, a "Loading..." label
 * replaces the column. Start pre-caches the more-apps content, adds a default "removead"
 * preference and, on iPhone, signs in the local Social user. A successful sign-in requests
 * leaderboard scores, and their callback only logs. The leaderboard corner button opens the
 * platform leaderboard UI.
 */
using ChartboostSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenuController : MonoBehaviour
{
	public GUISkin menuSkin;

	public Vector2 buttonsSize;

	/// <summary>
	/// Base position of the text-button column; each button is laid out in the same
	/// Tools.ScaledRect space.
	/// </summary>
	public Vector2 buttonsPos;

	/// <summary>
	/// Vertical step between successive text buttons.
	/// </summary>
	public float buttonsPaddingY;

	private int removead;

	public Texture2D presentsTexture;

	public float presentsTextureWidth;

	private static bool isInitialized;

	public Texture2D SettingButton;
	
	public Texture2D StatsButton;
	
	public Texture2D UpgradeButton;
	
	public Texture2D LeaderBoardButton;
	
	/// <summary>
	/// Leaderboard queried by Loadleaderboard after authentication.
	/// </summary>
	private static string LeaderboardID = "com.solnetec.hs";
	
	private static string UpgradeEverythingInAppPurchaseId = "com.ellavel.upgradeEverything1";
	private static string UpgradeEverythingInAppPurchaseId1 = "com.ellavel.upgradeEverything2";
	private static  string UpgradeEverythingInAppPurchaseId2 = "com.ellavel.upgradeEverything3";
	private static string UpgradeEverythingInAppPurchaseId3 = "com.ellavel.upgradeEverything4";
	private static string UpgradeEverythingInAppPurchaseId4 = "com.ellavel.upgradeEverything5";
	private static string UpgradeEverythingInAppPurchaseId5 = "com.ellavel.lives";

	/// <summary>
	/// Static initializers run in textual order, so this array must stay below the six id fields;
	/// placed above them, it would read them before they are assigned.
	/// </summary>
	private static string[] InAppPurchaseIds = new string[]
	{
		UpgradeEverythingInAppPurchaseId,
		UpgradeEverythingInAppPurchaseId1,
		UpgradeEverythingInAppPurchaseId2,
		UpgradeEverythingInAppPurchaseId3,
		UpgradeEverythingInAppPurchaseId4,
		UpgradeEverythingInAppPurchaseId5
	};

	private static readonly Dictionary<string, string> revMobAppIds = new Dictionary<string, string>
	{
		{
			"Android",
			"YOUR_REVMOB_APP_ID"
		}
	};

	private void OnGUI()
	{
		GUI.skin = menuSkin;
			// Corner squares use raw pixels, not Tools scaling: 100 px up to height 520, 150 px up
			// to 1200, 200 px from 2000, and 150 px for 1201–1999. Settings sits top-right, stats
			// top-left, upgrade bottom-left and leaderboard bottom-right. GUIStyle.none draws only
			// the texture.
			if (Screen.height <= 520) {
				GUI.skin.button.fontSize = 25;
				GUI.skin.label.fontSize = 25;
			// On an 800-pixel-wide screen this is Rect(700, 0, 100, 100), flush with the top-right
			// corner.
			if (GUI.Button(new Rect(Screen.width - 100, 0, 100, 100), this.SettingButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}

			if (GUI.Button(new Rect(0, 0, 100, 100), this.StatsButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}
		
			if (GUI.Button(new Rect(0, Screen.height - 100, 100, 100), this.UpgradeButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
			}
		
			if (GUI.Button(new Rect(Screen.width - 100, Screen.height - 100, 100, 100), this.LeaderBoardButton, GUIStyle.none)) {
				this.ShowLeaderboard();
			}
		} else if (Screen.height <= 1200) {
			GUI.skin.button.fontSize = 25;
			GUI.skin.label.fontSize = 25;
			if (GUI.Button(new Rect(Screen.width - 150, 0, 150, 150), this.SettingButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}
			
			if (GUI.Button(new Rect(0, 0, 150, 150), this.StatsButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}
			
			if (GUI.Button(new Rect(0, Screen.height - 150, 150, 150), this.UpgradeButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
			}
			
			if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 150, 150, 150), this.LeaderBoardButton, GUIStyle.none)) {
				this.ShowLeaderboard();
			}

		} else if (Screen.height >= 2000) {
			GUI.skin.button.fontSize = 70;
			GUI.skin.label.fontSize = 70;
			if (GUI.Button(new Rect(Screen.width - 200, 0, 200, 200), this.SettingButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}
			
			if (GUI.Button(new Rect(0, 0, 200, 200), this.StatsButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}
			
			if (GUI.Button(new Rect(0, Screen.height - 200, 200, 200), this.UpgradeButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
			}
			
			if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 200, 200, 200), this.LeaderBoardButton, GUIStyle.none)) {
				this.ShowLeaderboard();
			}
		} else {
			GUI.skin.button.fontSize = 75;
			GUI.skin.label.fontSize = 75;
			if (GUI.Button(new Rect(Screen.width - 150, 0, 150, 150), this.SettingButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}
			
			if (GUI.Button(new Rect(0, 0, 150, 150), this.StatsButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}
			
			if (GUI.Button(new Rect(0, Screen.height - 150, 150, 150), this.UpgradeButton, GUIStyle.none)) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
			}
			
			if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 150, 150, 150), this.LeaderBoardButton, GUIStyle.none)) {
				this.ShowLeaderboard();
			}

		}
		// While a level loads, for example the async MainScene load started from the location
		// menu, the column is hidden and no text button can be pressed.
		if (!Application.isLoadingLevel)
		{
			// offsetY starts at −70 and grows by buttonsPaddingY per button. With buttonsPos.y 300
			// and padding 100, Play is at 230, Options at 330, Stats at 430 and More Games at 530,
			// before scaling.
			float offsetY = -70f;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + offsetY, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y), true, false), "Play"))
			{
                SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.LocationMenu);
			}
			offsetY += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + offsetY, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y), true, false), "Options"))
			{
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}
			
			offsetY += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + offsetY, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y), true, false), "Stats")) {
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}
			
			offsetY += buttonsPaddingY;
			if (GUI.Button(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + offsetY, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y), true, false), "More Games"))
			{
				// On other platforms the button draws but a click does nothing.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					Chartboost.showMoreApps(CBLocation.Default);
				}

			}
		}
		else
		{
			GUIStyle loadingStyle = new GUIStyle();
			loadingStyle.alignment = TextAnchor.MiddleCenter;
			// The white text is multiplied by the green GUI.color tint, so the label renders
			// green.
			GUI.color = Color.green;
			loadingStyle.normal.textColor = new Color(1f, 1f, 1f);
			if (Screen.height <= 520) {
				loadingStyle.fontSize = 35;
			} else if (Screen.height <= 1200) {
				loadingStyle.fontSize = 35;
			} else if (Screen.height >= 2000) {
				loadingStyle.fontSize = 70;
			} else {
				loadingStyle.fontSize = 75;
			}
			GUI.Label(Tools.ScaledRect(0, 0, 200, 50, true, true), "Loading...", loadingStyle);
		}
	}

	private void Start()
	{
		// Fetches the more-apps content ahead of time so the More Games button can show it.
		Chartboost.cacheMoreApps(CBLocation.Default);
		if (!PlayerPrefs.HasKey("removead"))
		{
			// Written only when the key is absent, so an existing value is kept.
			PlayerPrefs.SetInt("removead", 0);
		}
		
		if (!StatsController.Instance.IsGameUpgradedToProVersion)
		{
		}
		if (!isInitialized)
		{
			isInitialized = true;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			authenticationUser ();
		}



	}

	private void Update()
	{
	}

		private void authenticationUser() {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// The callback runs once sign-in finishes. Success logs the user's details and
				// requests scores; failure only logs.
				Social.localUser.Authenticate (success => {
					if (success) {
						Debug.Log ("Authentication successful");
						string userInfo = "Username: " + Social.localUser.userName + 
							"\nUser ID: " + Social.localUser.id +
								"\nIsUnderage: " + Social.localUser.underage;
						Debug.Log (userInfo);
						Loadleaderboard();
					}
					else
						Debug.Log ("Authentication failed");
				});
			}
		}

			private static void Loadleaderboard()
		{
			// Scores arrive asynchronously and go to ProcessLoadedScores, which only logs.
			Social.LoadScores(LeaderboardID, scores => {
				ProcessLoadedScores(scores);
			});
		}
		private static void ProcessLoadedScores(IScore[] scores)
			{
				Debug.Log("load scores");
			}

				private void ShowLeaderboard()
				{
					// The same id as LeaderboardID is set on a newly created leaderboard object
					// before the platform's leaderboard UI opens.
					Social.CreateLeaderboard().id = "com.solnetec.hs";
					Social.ShowLeaderboardUI();
				
				}
				private void ShowAchievements()
				{

					Social.ShowAchievementsUI();
					
				}
	}
