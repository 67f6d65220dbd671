/*
 * Runs the game's screen-space UI. It switches between the in-game, pause and death-screen menu
 * objects, draws their immediate-mode buttons and labels, and updates a GUITexture progress bar
 * from the player every frame. SetUiType records CurrentType, which OnGUI reads on every GUI pass
 * to pick a drawing method; the pause menu is drawn instead through the MenuScreen event hooked up
 * in Awake. Awake also publishes the static Instance and hides all three menus, so the menu
 * references and the paused menu's MenuScreen must be assigned before it runs. Font sizes are
 * scaled by Screen.width / 236 so text grows with the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the UI of the game.
/// </summary>
public class UIController : MonoBehaviour
{
    #region publics

    #region Attributes

    public GUISkin inGameSkin;
    public GUISkin menuSkin;

    // In Game UI

  // Pause button
    public Texture2D pauseButton;
    public Rect pauseButtonRect;

    // Power up states
    public Texture2D goldenStaffIcon;
    public Texture2D wormholeIcon;
    public Texture2D wineBoosterIcon;
    public Texture2D tigerClawIcon;
    public Texture2D bottleIcon;

    /// <summary>
    /// Used for whichever power-up icon DrawInGameMenu shows; survival mode uses bottleIconRect
    /// instead.
    /// </summary>
    public Rect powerUpIconRect;
    public Rect bottleIconRect;

    // Alcohol bar
    [Serializable]
    public class ProgressBar
    {
        /// <summary>
        /// position is the bar's centre and width its full length; both the background and the
        /// filled part are sized from them.
        /// </summary>
        public Vector3 position;
        public float width;
        public GUITexture background;
        public GUITexture foreground;

        private float progress = 0f;

        /// <summary>
        /// Setting it rescales the bar. The foreground's x is position.x + width*progress/2 -
        /// width/2 and its x scale is width*progress, so its left edge stays at position.x -
        /// width/2 and it grows to the right. Width 0.4 at progress 0.5 gives a centre of
        /// position.x - 0.1 and a length of 0.2. The value is not clamped to 0..1.
        /// </summary>
        public float Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
                background.transform.localScale = new Vector3(width, background.transform.localScale.y, background.transform.localScale.z);
                foreground.transform.localPosition = new Vector3(position.x, position.y, position.z + 1);
                foreground.transform.localPosition = new Vector3((position.x + (width * progress / 2) - (width / 2)), position.y, position.z + 1);
                foreground.transform.localScale = new Vector3(width * progress, foreground.transform.localScale.y, foreground.transform.localScale.z); 
            }
        }


        /// <summary>
        /// Toggles both textures together; Progress can still be set while the bar is hidden.
        /// </summary>
        public void Show()
        {
			background.enabled = true;
			foreground.enabled = true;
        }

        public void Hide()
        {
			background.enabled = false;
			foreground.enabled = false;
        }
    }

    public ProgressBar alcoholBar;

    /// <summary>
    /// None has no menu object, so hiding or showing it does nothing. CurrentType starts as InGame,
    /// the zero value.
    /// </summary>
    public enum UIType
    {
        InGame = 0,
        Pause = 1,
        DeathScreen = 2,
        None = 10,
    }
	
	// Different UI type
    public Transform inGameMenu;
    public Transform pausedMenu;
    public Transform deathScreenMenu;

    /// <summary>
    /// Changed only by SetUiType; OnGUI reads it on every GUI pass.
    /// </summary>
    public UIType CurrentType
    {
        get;
        private set;
    }
	
    #endregion

    #region Properties
    // Current UIController
    public static UIController Instance;
    private bool isInit = false;

    public Rect pauseMenuRightTextRect;
    public Rect pauseMenuLeftTextRect;
    public float pauseMenuTextPadding = 0.0f;

    // Death Screen UI

    public Rect deathScreenTextRect;
    public Font deathScreenTextFont;
    public Font Rightfont;
    public Rect deathScreenScoreRect;
    public Font deathScreenScoreFont;
    public Rect deathScreenRightTextRect;
    public Rect deathScreenLeftTextRect;
    public float deathScreenTextPadding = 0.0f;

    public float buttonsPaddingY = 0.0f;
    public Vector2 buttonsSize;
    public Vector2 pauseButtonsPos;

    public Rect deathScreenTwitterRect;
    public Rect deathScreenFacebookRect;
    public Texture2D deathScreenTwitterButton;
    public Texture2D deathScreenFacebookButton;

    public string PayProduct = string.Empty;
	
	#endregion
	
	#endregion

    #region privates

    #region Attributes

    private string lastResponse = string.Empty;

    #endregion

    #region Properties
 
    #endregion

    #endregion
	/// <summary>
	/// Maps a UI type to its menu root, or to null for None.
	/// </summary>
	Transform GetMenu(UIType type)
	{
		switch(type)
		{
		case UIType.InGame:
			return inGameMenu;
		case UIType.Pause:
			return pausedMenu;
		case UIType.DeathScreen:
			return deathScreenMenu;
		default:
			return null;
		}
	}
	
	void SetMenuVisibility(UIType type, bool visible)
	{
		Transform menuTransform = GetMenu (type);
		if(menuTransform != null)
		{
			// SetActiveRecursively toggles the menu object together with all of its children.
			menuTransform.gameObject.SetActiveRecursively(visible);
		}
	}
	
	void HideMenu(UIType type)
	{
		SetMenuVisibility (type, false);
	}
	
	void ShowMenu(UIType type)
	{
		SetMenuVisibility (type, true);
	}

    /// <summary>
    /// Hides the previous type's menu before showing the new one, then records the new type.
    /// Passing the current type hides and then reshows the same menu. The first call hides the
    /// InGame menu, because CurrentType starts at InGame.
    /// </summary>
    public void SetUiType(UIType type)
    {
		HideMenu(CurrentType);
		ShowMenu(type);
		
        CurrentType = type;
    }

    #region Methods

    private static bool isInitialized = false;

    void Awake()
    {
        // Assigned in Awake, so it is set before other scripts' Start methods in the same scene
        // run.
        Instance = this;
		// The pause menu's contents are drawn when MenuScreen raises this event, which is why
		// OnGUI draws nothing for Pause.
		pausedMenu.GetComponent<MenuScreen>().OnNonScrollViewGUI += DrawPauseMenu;
		// Every menu starts hidden until SetUiType shows one.
		HideMenu(UIType.InGame);
		HideMenu(UIType.Pause);
		HideMenu(UIType.DeathScreen);
    }

	// Use this for initialization
	void Start () {
        // Applies the bar's layout with an empty fill before the first Update.
        alcoholBar.Progress = 0f;
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

	// Update is called once per frame
	void Update () {
	    UpdateAlcoholBar();
	}

    /// <summary>
    /// Outside survival mode the bar shows the time left on the active power-up: PowerUp.Progress
    /// 0.25 fills it to 0.75, and it hides when the player has no PowerUp. In survival mode it
    /// shows the player's Alcohol out of 100, so 45 gives 0.45. That branch calls neither Show nor
    /// Hide, so visibility stays as it was.
    /// </summary>
    private void UpdateAlcoholBar()
    {
        if (!GameController.IsSurvival)
        {
            PowerUp currentPowerUp = PersonController.Instance.GetComponent<PowerUp>();
            if (currentPowerUp != null)
            {
                alcoholBar.Show();
                alcoholBar.Progress = 1 - currentPowerUp.Progress;
            }
            else
            {
                alcoholBar.Hide();
            }
        }
        else
        {
            alcoholBar.Progress = PersonController.Instance.Alcohol / 100f;
        }
    }

    void OnGUI()
    {
       // The Pause branch draws nothing; the pause menu comes from the MenuScreen event hooked in
       // Awake.
       if(CurrentType == UIType.InGame)
			DrawInGameMenu();
	   else if(CurrentType == UIType.Pause)
			;
	   else if(CurrentType == UIType.DeathScreen)
			DrawDeathScreenMenu();    
    }
	
	// Actions
	public void PauseButtonPressed()
	{
		GameController.Pause();
	}

    void DrawDeathScreenMenu()
    {
        GUI.skin = menuSkin;
        int normalTextSize = 15;
        // Writes the size into the menuSkin asset itself, so it persists after this call. A
        // 1180-pixel-wide screen gives 1180 / 236 * 15 = 75.
        menuSkin.button.fontSize = (int)(Screen.width / 236f * normalTextSize);
        menuSkin.label.fontSize = (int)(Screen.width / 236f * normalTextSize);

        // The first button sits 15 units below pauseButtonsPos, and each following button adds
        // buttonsPaddingY.
        float additionalPaddingY = 15f; 

        GUI.backgroundColor = Color.white;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + additionalPaddingY, buttonsSize.x, buttonsSize.y)
                         , "Play Again"))
        {
            // Play Again and New Game start the new game through GamePlayUI, which goes back to
            // its play panel and calls Reset(1); Reset(0) is used for Main Menu.
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<GamePlayUI>().NewGameGO();
        }

        additionalPaddingY += buttonsPaddingY;

        GUI.backgroundColor = Color.white;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + additionalPaddingY, buttonsSize.x, buttonsSize.y)
                        , "Main Menu"))
        {
            // Unlike the pause menu, the death screen returns to the main menu without a
            // confirmation dialog.
            GameController.Instance.Reset(0);
        }

        GUIStyle deathScreenTextStyle = new GUIStyle();
        deathScreenTextStyle.font = deathScreenTextFont;
        deathScreenTextStyle.alignment = TextAnchor.MiddleCenter;
        deathScreenTextStyle.normal.textColor = Color.green;

        GUIStyle deathScreenscoreStyle = new GUIStyle();
        deathScreenscoreStyle.font = deathScreenScoreFont;
        deathScreenscoreStyle.alignment = TextAnchor.MiddleCenter;
        deathScreenscoreStyle.normal.textColor = Color.green;

        GUIStyle deathScreenleftTextStyle = new GUIStyle();
        deathScreenleftTextStyle.font = menuSkin.font;
        deathScreenleftTextStyle.alignment = TextAnchor.MiddleRight;
        deathScreenleftTextStyle.normal.textColor = Color.white;
        
        GUIStyle deathScreenrightTextStyle = new GUIStyle();
        deathScreenrightTextStyle.font = Rightfont;
        deathScreenrightTextStyle.alignment = TextAnchor.MiddleLeft;
        deathScreenrightTextStyle.normal.textColor = new Color(0f , 1f , 1f , 1f);

        // Resets the row offset for the stat labels, which are laid out independently of the
        // buttons.
        additionalPaddingY = 0f;
        int deathScreenTextSize = 17; 
        int deathScreenScoreTextSize = 30;
        int deathScreenRightLeftTextSize = 20; 
        deathScreenTextStyle.fontSize = (int)(Screen.width / 236f * deathScreenTextSize);
        deathScreenscoreStyle.fontSize = (int)(Screen.width / 236f * deathScreenScoreTextSize);
        deathScreenleftTextStyle.fontSize = (int)(Screen.width / 236f * deathScreenRightLeftTextSize);
        deathScreenrightTextStyle.fontSize = (int)(Screen.width / 236f * deathScreenRightLeftTextSize);
        GUI.Label(Tools.ScaleRect(deathScreenTextRect), "You can do much better!", deathScreenTextStyle);
        // N0 formats the score with group separators and no decimals, following the current
        // culture.
        GUI.Label(Tools.ScaleRect(deathScreenScoreRect), string.Format("{0:N0}", StatsController.Instance.Score), deathScreenscoreStyle);

        // Each stat row pairs a right-aligned caption with a left-aligned value, and rows are
        // spaced by deathScreenTextPadding: Distance, then Gems from BottlesCount, then
        // Multiplier.
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + additionalPaddingY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height)
            , string.Format("{0}", "Distance:"), deathScreenleftTextStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + additionalPaddingY, deathScreenRightTextRect.width, deathScreenRightTextRect.height)
            , string.Format("{0} m", StatsController.Instance.Distance), deathScreenrightTextStyle);

        additionalPaddingY += deathScreenTextPadding;
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + additionalPaddingY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height)
            , string.Format("{0}", "Gems:"), deathScreenleftTextStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + additionalPaddingY, deathScreenRightTextRect.width, deathScreenRightTextRect.height)
            , string.Format("{0}", StatsController.Instance.BottlesCount), deathScreenrightTextStyle);

		additionalPaddingY+= deathScreenTextPadding;
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + additionalPaddingY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height)
            , string.Format("{0}", "Multiplier:"), deathScreenleftTextStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + additionalPaddingY, deathScreenRightTextRect.width, deathScreenRightTextRect.height)
            , string.Format("{0} x", StatsController.Instance.Multiplier), deathScreenrightTextStyle);

        // The social buttons are drawn with the in-game skin rather than the menu skin.
        GUI.skin = inGameSkin;
        DrawSocialButtons();
    }

    void DrawSocialButtons()
    {

        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenTwitterRect), deathScreenTwitterButton))
        {
        }
        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenFacebookRect), deathScreenFacebookButton))
        {
        }
    }

    /// <summary>
    /// Called by the paused menu's MenuScreen, with handleTap telling whether clicks should act.
    /// ButtonSound runs before the &amp;&amp; test, so buttons are always drawn, but their actions
    /// run only when handleTap is true; handleTap also sets the pressed-text colour.
    /// </summary>
    void DrawPauseMenu(bool handleTap)
    {
		GUI.skin = menuSkin;
		// Copies the skin's button style so the colour and size changes here leave menuSkin
		// untouched.
		GUIStyle myButtonStyle = new GUIStyle(GUI.skin.button);
		myButtonStyle.active.textColor = handleTap ? new Color(0.2f, 0.0f, 0.0f) : Color.white;
		
		int normalTextSize = 15;
        {
            myButtonStyle.fontSize = (int)(Screen.width / 236f * normalTextSize);
        }

        float additionalPaddingY = 0f;

        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + additionalPaddingY, buttonsSize.x, buttonsSize.y)
                        , "Resume", myButtonStyle) && handleTap)
        {
            // Resume acts at once, while New Game and Main Menu first open a Yes/No dialog.
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<GamePlayUI>().ResumeButton();
        }

        additionalPaddingY += buttonsPaddingY;

        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + additionalPaddingY, buttonsSize.x, buttonsSize.y)
                        , "New Game", myButtonStyle) && handleTap)
        {
			// The lambda is handed to ShowDialog for the dialog to invoke, so NewGameGO is not
			// called directly by this click.
			pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to start a new game?\nYour progress would be lost.", MenuScreen.DialogInfo.DialogButtonsType.YesNo, () => {
				GameObject.FindGameObjectWithTag("Canvas").GetComponent<GamePlayUI>().NewGameGO();
			});	
        }

        additionalPaddingY += buttonsPaddingY;

        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + additionalPaddingY, buttonsSize.x, buttonsSize.y)
                        , "Main Menu", myButtonStyle) && handleTap)
        {
			pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to return to menu?\nYour progress would be lost.", MenuScreen.DialogInfo.DialogButtonsType.YesNo, () => {
				GameController.Instance.Reset(0);
			});


        }

        GUIStyle leftTextStyle = new GUIStyle()
        {
            font = menuSkin.font,
            alignment = TextAnchor.MiddleRight,
            normal = { textColor = new Color(1f, 1f, 1f, 1f) }
        };
        
        // The value font is loaded from Resources on every draw of this menu; if the asset is
        // missing or not a Font, the as cast yields null.
        GUIStyle rightTextStyle = new GUIStyle()
        {
            font = Resources.Load("Mido-score") as Font,
            alignment = TextAnchor.MiddleLeft,
            normal = {textColor = new Color(0f , 1f , 1f , 1f)}
        };
        
        
        
        // Uses the same row layout as the death screen, with the pause-menu rects and padding and
        // Score as an extra first row.
        additionalPaddingY = 0f;
        int pauseScreenLeftRightTextSize = 20; 
        leftTextStyle.fontSize = (int)(Screen.width / 236f * pauseScreenLeftRightTextSize);
        rightTextStyle.fontSize = (int)(Screen.width / 236f * pauseScreenLeftRightTextSize);

        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + additionalPaddingY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height)
            , string.Format("{0}", "Score:"), leftTextStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + additionalPaddingY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height)
            , string.Format("{0:N0}", StatsController.Instance.Score), rightTextStyle);

        additionalPaddingY += pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + additionalPaddingY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height)
            , string.Format("{0}", "Distance:"), leftTextStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + additionalPaddingY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height)
            , string.Format("{0} m", StatsController.Instance.Distance), rightTextStyle);

        additionalPaddingY += pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + additionalPaddingY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height)
            , string.Format("{0}", "Gems:"), leftTextStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + additionalPaddingY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height)
            , string.Format("{0}", StatsController.Instance.BottlesCount), rightTextStyle);

		additionalPaddingY+= pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + additionalPaddingY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height)
            , string.Format("{0}", "Multiplier:"), leftTextStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + additionalPaddingY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height)
            , string.Format("{0} x", StatsController.Instance.Multiplier), rightTextStyle);
    
    }

    /// <summary>
    /// Outside survival mode shows the icon for the active power-up type, or nothing when there is
    /// no PowerUp or its type has no case. Survival mode always shows the bottle icon. ButtonSound
    /// is used only to draw the icon, and its result is ignored.
    /// </summary>
    void DrawInGameMenu()
    {
        GUI.skin = inGameSkin;
        if (!GameController.IsSurvival)
        {
            var currentPowerUp = PersonController.Instance.GetComponent<PowerUp>();
            if (currentPowerUp != null)
            {
                switch (currentPowerUp.powerUpType)
                {
                    case PowerUp.PowerUpType.GoldenStaff:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), goldenStaffIcon);
                        break;
                    case PowerUp.PowerUpType.WormHole:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wormholeIcon);
                        break;
                    case PowerUp.PowerUpType.WineBooster:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wineBoosterIcon);
                        break;
                    case PowerUp.PowerUpType.TigerClaw:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), tigerClawIcon);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            AudioController.ButtonSound(Tools.ScaledRect(bottleIconRect.x, bottleIconRect.y, bottleIconRect.width, bottleIconRect.height), bottleIcon);
        }
    }


    private void FacebookShareOnClicked()
    {
    }


	
	
	
	void TwitterShareOnClicked()
	{
	}

    static void OnFacebookLogin()
    {
        
        FacebookShowPostMessageDialog();
    }

    public static void FacebookShowPostMessageDialog()
    {
    }


    void OnFacebookMessageSent()
    {
        // Shows the confirmation on the death-screen menu's MenuScreen with a single Ok button and
        // no callback.
        this.deathScreenMenu.GetComponent<MenuScreen>().ShowDialog("Sent successfully", "Your message was sent successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
    }

    static void OnTwitterLogin()
	{
		TwitterComposeTweet ();
	}
	
	public static void TwitterComposeTweet()
	{
    }

	void OnHideUnity(bool isGameShown)
	{
    	Debug.Log("Is game showing? " + isGameShown);
	}
	
	/// <summary>
	/// Runs as a coroutine; waiting for the end of the frame lets ReadPixels capture the fully
	/// rendered screen. The whole screen is copied into an RGB24 texture, applied and encoded as
	/// PNG, then attached to a WWWForm with one text field that includes the current score.
	/// </summary>
	IEnumerator TakeScreenshot()
	{
		yield return new WaitForEndOfFrame();
		
		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();

		byte[] screenshot = tex.EncodeToPNG();
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
		wwwForm.AddField("I just made Score in Gangnam Fly ", "herp derp.  I did a thing!  Did I do this right?" + StatsController.Instance.Score);
	}
	
	
	void TwitterReponse(string str)
	{
		if(str == "Follow successfull")
		{
			
		}
	}

    #endregion
}
