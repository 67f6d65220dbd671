/*
 * Options screen that edits local copies of the settings and writes them back only when Back is
 * pressed. Start reads the tutorial and camera flags from PlayerPrefs, defaulting to tutorial on
 * and first-person off, and reads the volumes from AudioController. OnGUI draws Back, then
 * DisplayContent draws rows optionsPadding.y apart: music and sound sliders, then the tutorial and
 * camera toggles.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour 
{
    public GUISkin menuSkin, optionsMenuSkin;

    public Vector2 optionsPos;
    public Vector2 optionsPadding;
    public float sliderThumbSize;

    public Rect backButtonRect;

    float audioVolume, musicVolume;

    bool tutorial;
    bool firstPersonCamera;

    void Start()
    {
        tutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1;
        firstPersonCamera = PlayerPrefs.GetInt("Camera", 0) == 1;

        AudioController.LoadVolumes();
        audioVolume = AudioController.SoundVolume;
        musicVolume = AudioController.MusicVolume;
    }

    void Update()
    {

    }

    void OnGUI()
    {
        GUI.skin = menuSkin;
        
            // Screen heights up to 1200 give 25, heights from 2000 give 70, and heights from 1201
            // to 1999 give 75; for example, a height of 1500 gets 75.
            if (Screen.height <= 520)
            {
                GUI.skin.button.fontSize = 25;
            }
            else if (Screen.height <= 1200)
            {
                GUI.skin.button.fontSize = 25;
            }
            else if (Screen.height >= 2000)
            {
                GUI.skin.button.fontSize = 70;
            }
            else
            {
                GUI.skin.button.fontSize = 75;
            }
        

        // The only place where the settings are stored and applied. It leaves the screen through
        // SelectModeSceneController.Instance, which must already be set.
        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect), "Back"))
        {
            PlayerPrefs.SetInt("Tutorial", tutorial ? 1 : 0);
            PlayerPrefs.SetInt("Camera", firstPersonCamera ? 1 : 0);

            AudioController.SoundVolume = audioVolume;
            AudioController.MusicVolume = musicVolume;

            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }

        DisplayContent();
    }

    /// <summary>
    /// Labels sit in 200-wide rects starting at optionsPos.x - optionsPadding.x, with right-aligned
    /// text, and controls start at optionsPos.x + optionsPadding.x. The skin alternates between
    /// menuSkin for labels and optionsMenuSkin for toggles, and font sizes are set again after each
    /// switch because they belong to the skin.
    /// </summary>
    void DisplayContent()
    {
        GUI.skin = menuSkin;

        if (Screen.height <= 520)
        {
            GUI.skin.button.fontSize = 25;
            GUI.skin.label.fontSize = 25;
        }
        else if (Screen.height <= 1200)
        {
            GUI.skin.button.fontSize = 25;
            GUI.skin.label.fontSize = 25;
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


        var noticeStyle = new GUIStyle();
        noticeStyle.font = menuSkin.font;
        noticeStyle.alignment = TextAnchor.UpperRight;
        noticeStyle.normal.textColor = Color.white;

        var noticeStyleLeft = new GUIStyle();
        noticeStyleLeft.font = menuSkin.font;
        noticeStyleLeft.alignment = TextAnchor.UpperLeft;
        noticeStyleLeft.normal.textColor = new Color(1f, 1f, 1f);


            if (Screen.height <= 520)
            {
				noticeStyle.fontSize = 25;
                noticeStyleLeft.fontSize = 25;
            }
            else if (Screen.height <= 1200)
            {
                noticeStyleLeft.fontSize = 25;
				noticeStyle.fontSize = 25;
            }
            else if (Screen.height >= 2000)
            {
                noticeStyleLeft.fontSize = 70;
                noticeStyle.fontSize = 70;
            }
            else
            {
                noticeStyleLeft.fontSize = 75;
                noticeStyle.fontSize = 75;
            }
        

        // The thumb is two units wider than it is tall. The slider gets a negative top padding of
        // a fifth of the thumb size, rounded up.
        GUI.skin.horizontalSliderThumb.fixedWidth = Tools.ScaleScalar(sliderThumbSize + 2);
        GUI.skin.horizontalSliderThumb.fixedHeight = Tools.ScaleScalar(sliderThumbSize);
        GUI.skin.horizontalSlider.padding = new RectOffset(0, 0, -Mathf.CeilToInt(Tools.ScaleScalar(sliderThumbSize / 5)), 0);

        float y = 0;

        GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + y, 200, 50), "Music", noticeStyle);
        // Both sliders range from 0 to 1 and only change the local copies.
        musicVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + y + 2, 135, 12), musicVolume, 0, 1);
        y += optionsPadding.y;

        GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + y, 200, 50), "Sound", noticeStyle);
        audioVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + y + 2, 135, 12), audioVolume, 0, 1);
        y += optionsPadding.y;

        GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + y, 200, 50), "Tutorial", noticeStyle);

        GUI.skin = optionsMenuSkin;
        
            if (Screen.height <= 520)
            {
                GUI.skin.button.fontSize = 25;
                GUI.skin.label.fontSize = 25;
            }
            else if (Screen.height <= 1200)
            {
                GUI.skin.button.fontSize = 25;
                GUI.skin.label.fontSize = 25;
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
        

        // The toggle buttons sit 35 units left of the slider column, and this one is also 10 units
        // higher.
        if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35, optionsPos.y + y - 10, 60, 35), tutorial ? "On" : "Off"))
        {
            tutorial = !tutorial;
        }
        y += optionsPadding.y;

        GUI.skin = menuSkin;
        GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + y, 200, 50), "Default\nCamera", noticeStyle);

        GUI.skin = optionsMenuSkin;
        // Shows "1" when firstPersonCamera is set and "3" otherwise, and each press flips the
        // flag.
        if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35, optionsPos.y + y, 60, 35), firstPersonCamera ? "1" : "3"))
        {
            firstPersonCamera = !firstPersonCamera;
        }
    }
}
