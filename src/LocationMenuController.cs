/*
 * Shows a horizontal row of location buttons that slides one slot per swipe and starts the chosen
 * game mode. Start picks the row's origin, keeps a copy in stPos and hooks DisplayLocations to the
 * MenuScreen's non-scroll GUI event. Next and Previous call Move, which tweens the row's x from
 * startPosition toward a slot computed from stPos. While the slide runs, Update copies the tweened
 * x into startPosition every frame, and the end callback updates currentLocation. A tap on an
 * unlocked item stores GameMode in PlayerPrefs and loads MainScene asynchronously.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocationMenuController : MonoBehaviour
{
	/// <summary>
	/// Slide duration handed to Motion.AddMotion in Move.
	/// </summary>
	private const float LocationsListMovingTime = 0.2f;

	public List<Texture2D> locationsTextures;

	public Vector2 locationsSize;

	public Rect locationsPadding;

	public Vector2 startPosition;

	public Texture2D lockTexture;

	public Rect lockedRect;

	public GUISkin menuSkin;

	public Rect buttonBackRect;

	public Font buttonNameFont;

	public GUISkin noBordersSkin;

	/// <summary>
	/// Index of the slot the row is scrolled to; Next and Previous keep it between 0 and the last
	/// texture index.
	/// </summary>
	private int currentLocation;

	/// <summary>
	/// True during a slide; Move ignores calls while it is set, and Update then drives
	/// startPosition from the motion.
	/// </summary>
	private bool moving;

	private MotionsCollection movingMotion;

	public Texture2D buttonBackground;

	/// <summary>
	/// Fixed origin captured in Start; Move measures destinations from it, so slot positions do not
	/// drift after repeated slides.
	/// </summary>
	private Vector2 stPos;

	private int CurLoc;

	private void Start()
	{
		currentLocation = 0;
		moving = false;
		// The list's resting start, by screen-height band; a running slide moves it from here.
			if (Screen.height <= 520) {
				startPosition.x = -20;
			} else if (Screen.height <= 1020) {
				startPosition.x = -20;
		
		} else if (Screen.height > 1020 && Screen.height <= 1100) {
			startPosition.x = -7f;
	
		} else if (Screen.height >= 1100 && Screen.height <= 1200) {
			startPosition.x = -64.1f;
		} else if (Screen.height >= 2000) {
			startPosition.x = -7f;
		} else {
			startPosition.x = -7f;
		
		}
		// Copied before any slide changes startPosition.
		stPos = startPosition;
		GetComponent<MenuScreen>().OnNonScrollViewGUI +=new MenuScreen.MenuScreenEventHandler(this.DisplayLocations);
	
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			Debug.Log("Next");
			Next();
		}
		if (InputController.Instance.IsInput(InputController.InputType.SwipeLeft, -1f))
		{
			Next();
		}
		if (InputController.Instance.IsInput(InputController.InputType.SwipeRight, -1f))
		{
			Previous();
		}
		if (moving)
		{
			// Only x follows the tween; y stays put. The end callback then snaps x to the exact
			// destination.
			startPosition = new Vector2(movingMotion[0].AbstractVector.x, startPosition.y);
		}
	}

	/// <summary>
	/// Only index 1 can be locked, while the stored purchase flag is 0 or absent; every other index
	/// is unlocked.
	/// </summary>
	private static bool GetLocked(int index)
	{
		int num = index;
		if (num == 1)
		{
		
			return PlayerPrefs.GetInt("SurvivalModeIsBought", 0) == 0;
		}
		return false;
	}

	/// <summary>
	/// Indexes 0 and 1 map to GameMode 0 and 1; any other index returns without switching the UI or
	/// loading a scene.
	/// </summary>
	private static void RunLocation(int index)
	{
		switch (index)
		{
		case 0:
			PlayerPrefs.SetInt("GameMode", 0);
			break;
		case 1:
			
			PlayerPrefs.SetInt("GameMode", 1);
			break;
		default:
			return;
		}
        SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        Application.LoadLevelAsync("MainScene");
	}
	


	private void DisplayLocations(bool handleTap)
	{
		GUI.skin = noBordersSkin;
	
		for (int i = 0; i != locationsTextures.Count; i++)
		{
			// Item i sits at startPosition.x + (i+1)·padding.x + i·(padding.width + size.x), so
			// items are one stride of size.x + padding.x + padding.width apart, the same stride
			// Move uses. With startPosition.x −20, padding.x 10, padding.width 5 and size.x 100,
			// item 0 is at −10 and item 1 at 105.
			Rect rect = Tools.ScaledRect(startPosition.x + (i + 1) * locationsPadding.x + i * locationsPadding.width + i * locationsSize.x, startPosition.y + (i + 1) * locationsPadding.y, locationsSize.x, locationsSize.y, false, false, true);
			GUI.BeginGroup(rect);
			Debug.Log(locationsTextures[i].name + " : " + i + " : " + currentLocation + " : " + handleTap + " : " + (!InputController.Instance.IsTouchHandled));
			// GUI.Button is checked first, so every button is drawn even when taps are ignored or
			// the item is locked.
			if (GUI.Button(new Rect(0f, 0f, rect.width, rect.height), locationsTextures[i]) && handleTap && !InputController.Instance.IsTouchHandled && !GetLocked(i))
			{
				AudioController.PlayButtonSound();
				RunLocation(i);
			}
			if (GetLocked(i))
			{
				// Drawn inside the group, so lockedRect is relative to the item.
				GUI.DrawTexture(Tools.ScaleRect(lockedRect, false, false), lockTexture);
			}
			GUI.EndGroup();
		}
	}

	private void OnGUI()
	{
		GUI.skin = menuSkin;
		// Bands: up to 1200 gives 35, 2000 and above gives 70, and 1201–1999 gives 75.
		if (Screen.height <= 520)
		{
			GUI.skin.button.fontSize = 35;
			GUI.skin.label.fontSize = 35;
		}
		else if (Screen.height <= 1200)
		{
			GUI.skin.button.fontSize = 35;
			GUI.skin.label.fontSize = 35;
		}
		else if (Screen.height >= 2000)
		{
			GUI.skin.button.fontSize = 70;
			GUI.skin.label.fontSize = 70;
		}
		else
		{
			GUI.skin.button.fontSize = 75;
			GUI.skin.label.fontSize = 75;
		}

		if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect, true, false), "Back"))
		{
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
		}
	}

	private void Move(bool next)
	{
		if (moving)
		{
			return;
		}
		// destX = stPos.x − stride·(currentLocation ± 1). For example, with stPos.x −20, stride
		// 115 and currentLocation 0, Next gives −135.
		float destX = stPos.x + (locationsSize.x + locationsPadding.x + locationsPadding.width) * (currentLocation + ((!next) ? (-1) : 1)) * -1f;
		Debug.Log(string.Concat(new object[]
		{
			"start = ",
			stPos,
			"dest = ",
			destX,
			" : ",
			base.gameObject.name
		}));
		movingMotion = new MotionsCollection();
		movingMotion.AddMotion(Motion.AddMotion(base.gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.SquareRoot, LocationsListMovingTime, 0f, new Vector3(startPosition.x, 0f, 0f), new Vector3(destX, 0f, 0f), false, true));
		moving = true;
		// The lambda captures next and destX, so the index change and the final snap match the
		// slide that was started.
		movingMotion.OnMotionsEnd +=new MotionsCollection.MotionsCollectionEventHandler(() => {
			moving = false;
			currentLocation += ((!next) ? (-1) : 1);
			startPosition = new Vector2(destX, startPosition.y);
		})
				;
	}

	private void Next()
	{
		if (currentLocation == locationsTextures.Count - 1)
		{
			return;
		}
		Move(true);
	}

	private void Previous()
	{
		if (currentLocation == 0)
		{
			return;
		}
		Move(false);
	}
}
