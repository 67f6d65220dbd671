/*
 * Draws a statistics screen with Unity's immediate-mode GUI, rebuilt on every OnGUI call. Each
 * pass shows a "Single Fly" block and an "All Time" block, each made of a header label and
 * caption/value rows read from StatsController.Instance and drawn by MenuScreen.DisplayListPair. A
 * Back button then switches SelectModeSceneController to its main menu UI. Font sizes scale with
 * screen width and are written into the skin before each block is drawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class StatsMenuController : MonoBehaviour
{
    public GUISkin menuSkin;
    public GUISkin inGameSkin;

    public Rect singleHeaderRect;
    public Rect singleTextRect;
    public Vector2 singleTextPadding;

    public Rect totalHeaderRect;
    public Rect totalTextRect;
    public Vector2 totalTextPadding;

    public Rect buttonBackRect;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnGUI()
    {
        // Because of this assignment, the later GUI.skin.button and GUI.skin.label size changes
        // write into menuSkin's own styles, so they persist after this method returns.
        GUI.skin = menuSkin;

        var headerStyle = new GUIStyle()
        {
            font = menuSkin.font,
            alignment = TextAnchor.MiddleCenter,
            normal = new GUIStyleState() { textColor = new Color(0, 1, 1) }
        };

        int headerFontSize = 15;
        // The size grows linearly with width, relative to 236 pixels: at 1180 pixels, 1180 / 236 *
        // 15 = 75, truncated to int.
        headerStyle.fontSize = (int)(Screen.width / 236f * headerFontSize);
        GUI.Label(Tools.ScaleRect(singleHeaderRect, true, false), "Single Fly", headerStyle);
        // Keys are row captions and values are pre-formatted text; N0 adds group separators and
        // drops decimals, so 1234567 shows as 1,234,567 in an English culture.
        var singleDic = new Dictionary<string, string>()
        {
           {"Highest Score:", string.Format("{0:N0}", StatsController.Instance.HighestScore)},
           {"Longest Fly:", string.Format("{0} m", StatsController.Instance.LongestFly)},
           {"Max Gems:", string.Format("{0}", StatsController.Instance.MaxBottles)},
        };

        int singleFontSize = 15;
        // These sizes must be set before DisplayListPair runs, because menuSkin, which is passed
        // to it, is the skin being changed here.
        GUI.skin.button.fontSize = (int)(Screen.width / 236f * singleFontSize);
        GUI.skin.label.fontSize = (int)(Screen.width / 236f * singleFontSize);
        MenuScreen.DisplayListPair(singleDic, menuSkin, inGameSkin.font, menuSkin.font,
                                   singleTextRect, singleTextPadding);

        GUI.Label(Tools.ScaleRect(totalHeaderRect, true, false), "All Time", headerStyle);
        var totalDic = new Dictionary<string, string>()
        {
           {"Total Games:", string.Format("{0}", StatsController.Instance.TotalGames)},
           {"Total Distance:", string.Format("{0:N0}", StatsController.Instance.TotalDistance)},
           {"Total Gems:", string.Format("{0:N0}", StatsController.Instance.TotalBottles)},
        };

        int totalFontSize = 15;
        headerStyle.fontSize = (int)(Screen.width / 236f * totalFontSize);
        GUI.skin.button.fontSize = (int)(Screen.width / 236f * totalFontSize);
        GUI.skin.label.fontSize = (int)(Screen.width / 236f * totalFontSize);
        MenuScreen.DisplayListPair(totalDic, menuSkin, inGameSkin.font, menuSkin.font,
                                   totalTextRect, totalTextPadding);

        if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect, true, false), "Back"))
        {
            // The screen is left by changing the UI type, not by loading a scene.
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }
}
