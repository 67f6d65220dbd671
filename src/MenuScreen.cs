/*
 * Runs one menu screen on Unity's immediate-mode GUI. Start builds the header text, the background
 * and the cloud textures, and Update moves the clouds. Each OnGUI pass draws the subscribers'
 * fixed content and scroll-view content, the modal dialog and the store hint arrow. Subscribers to
 * OnScrollViewGUI and OnNonScrollViewGUI get a flag that says whether a tap should count as a
 * press this frame. Touch deltas are averaged over a sliding window to scroll the view.
 * ShowDialog(label, …) records a dialog and its callbacks, and the parameterless ShowDialog draws
 * it until a button handler clears IsDialogShown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuScreen : MonoBehaviour
{
    /// <summary>
    /// Bobbing state for the store hint arrow. Each pass adds arrowUpDown to arrowDelta, and the
    /// direction flips at MoveDelta or below zero, so arrowDelta runs from -1 to 100 and back. The
    /// arrow is drawn arrowDelta/8 below arrowY, which gives a swing of about 12.5 units.
    /// </summary>
    private float arrowX = 0, arrowY = 65, arrowDelta = 1, arrowUpDown = 1;
    
    /// <summary>
    /// This threshold is used twice: as the scaled distance a touch must travel before its release
    /// counts as a drag, and as the arrow's size and bob range.
    /// </summary>
    const float MoveDelta = 100;

    [Serializable]
    public class MenuCloud
    {
        public Texture2D image;
        public float speed;
        public Vector2 startingPos;

        [HideInInspector]
        public GUITexture guiTexture;

        [HideInInspector]
        public Vector2 pos;
    }

    [Serializable]
    public class MenuText
    {
        public Font font;
        public Vector2 position;
        public string text;
    }

    public delegate void MenuScreenEventHandler(bool handleTap);
    public event MenuScreenEventHandler OnScrollViewGUI, OnNonScrollViewGUI;

    public GUISkin menuSkin;
    public Texture2D background;   
    public List<MenuCloud> clouds;
    public float cloudsSize;
    public MenuText header;

    public Rect scrollViewRect;
    public float scrollHeight;
    public Texture storeArrow;

    /// <summary>
    /// Creates a child GameObject under guiParent with a GUITexture at pos. When no pixelInset is
    /// given, the inset is an empty rect, so the drawn size comes from the transform scale.
    /// </summary>
    public static GUITexture CreateGuiTexture(string name, Transform guiParent, Vector3 pos, Texture2D texture, Rect? pixelInset = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = guiParent;
        obj.transform.localPosition = pos;

        GUITexture guiTexture = obj.AddComponent<GUITexture>();
        guiTexture.texture = texture;
        guiTexture.pixelInset = pixelInset.HasValue ? pixelInset.Value : new Rect(0, 0, 0, 0);

        return guiTexture;
    }

    private static GUIText CreateGuiText(string name, Transform guiParent, Vector3 pos, Font font, string content)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = guiParent;
        go.transform.localPosition = pos;

        GUIText guiText = go.AddComponent<GUIText>();
        guiText.font = font;
		int fontSize = 25;
		// Font size scales with screen width against a base of 236 units. For example, a width of
		// 472 gives 472/236*25 = 50.
		guiText.fontSize = (int)(Screen.width/236f*fontSize);
        guiText.material.color = new Color(0, 0, 0);
        guiText.text = content;
        guiText.anchor = TextAnchor.MiddleCenter;

        return guiText;
    }

    private DateTime lastCloudsDrawn;
    /// <summary>
    /// ShowMenu calls this so that the next DrawClouds measures time from now; without it, clouds
    /// would jump forward by the time the screen spent hidden.
    /// </summary>
    public void ResetCloudsDeltaTime()
    {
        lastCloudsDrawn = DateTime.Now;
    }

    void Start()
    {
        // dialogButtonsY of 0 means the dialog button offset has not yet been applied.
        dialogButtonsY = 0;
        dialogParams = new DialogParams {
            MenuSkin = Resources.Load("DM_GUI_Menu_Skin") as GUISkin, 
            InGameMenu = Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin,
            MessageFont = Resources.Load("new 1") as GUISkin,
            LabelRect = new Rect(0, 150, 300, 50),
            MessageRect = new Rect(0, 165, 180, 100),
            ButtonsRect = new Rect(45, 250, 85, 20),	
			FrameRect = new Rect(0, 70, 240, 300),
            Background = Resources.Load("dialog-background") as Texture2D,
			Frame = Resources.Load("dialog-frame") as Texture2D
        };   

        CreateGuiText("Header", transform, header.position, header.font, header.text);
        CreateGuiTexture("Background", transform, new Vector3(0.5f, 0.5f, 0), background);

        foreach (var cloud in clouds)
        {
            cloud.pos = cloud.startingPos;            
            cloud.guiTexture = CreateGuiTexture("Cloud", transform, Vector3.zero, cloud.image);
            // The height is divided by the height/width ratio so the on-screen shape matches the
            // image. For example, an 800x480 screen, a 100x50 image and size 0.001 give a scale of
            // 0.1 x 0.0833, which is 80 x 40 pixels.
            cloud.guiTexture.transform.localScale = new Vector3(cloud.image.width * cloudsSize, cloud.image.height * cloudsSize / ((float)Screen.height / Screen.width), 1);
        }

        ResetCloudsDeltaTime();
        
        scrollPosition = new Vector2(0, 0);      
        
        // Fills the smoothing window with scrollSmoothness zeros, which SmoothDelta needs before
        // the first OnGUI reads it.
        ResetDeltas();
    }

    void Update()
    {
        DrawClouds();
    }

    private void DrawClouds()
    {
        // Wall-clock seconds since the last draw or reset, taken from DateTime rather than frame
        // time.
        float deltaTime = (float)((DateTime.Now - lastCloudsDrawn).TotalMilliseconds / 1000.0);
        foreach (var cloud in clouds)
        {
            cloud.pos += new Vector2(cloud.speed * deltaTime, 0);
            // A cloud that passes 1.2 re-enters at -0.2 on its starting row, so it wraps with a
            // 0.2 margin beyond each edge.
            if (cloud.pos.x >= 1.2f)
            {
                cloud.pos = new Vector2(-0.2f, cloud.startingPos.y);
            }

            cloud.guiTexture.transform.localPosition = new Vector3(cloud.pos.x, cloud.pos.y, 1);
        }

        lastCloudsDrawn = DateTime.Now;
    }

    /// <summary>
    /// Draws one row per dictionary entry, in enumeration order. The key is right-aligned in white,
    /// the value is left-aligned in cyan, the two halves are pushed apart by padding.x, and rows
    /// step down by padding.y.
    /// </summary>
    public static void DisplayListPair(Dictionary<string, string> lists, GUISkin skin, Font fontRight, Font fontLeft, Rect rect, Vector2 padding)
    {
        GUI.skin = skin;
        var noticeLeftStyle = new GUIStyle { font = fontLeft, alignment = TextAnchor.MiddleRight, normal = { textColor = new Color(1f, 1f, 1f) } };
        var noticeRightStyle = new GUIStyle { font = fontLeft, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0f, 1f, 1f) } };
        int fontSizeLeft = 20;
        int fontSizeRight = 20;
        noticeLeftStyle.fontSize = (int)(Screen.width/236f *fontSizeLeft);
        noticeRightStyle.fontSize = (int)(Screen.width/236f *fontSizeRight);

        float y = 0;
        foreach (var pair in lists)
        {
            GUI.Label(Tools.ScaledRect(rect.x - padding.x/2, rect.y + y, rect.width/2, rect.height), pair.Key, noticeLeftStyle);
            GUI.Label(Tools.ScaledRect(rect.x + padding.x/2, rect.y + y, rect.width/2, rect.height), pair.Value, noticeRightStyle);
            y += padding.y;
        }
    }

    private Vector2 scrollPosition;
    public int scrollSmoothness;
    private List<Vector2> deltas;

    private int scrollTouchId;
    private Vector2 scrollTouchStartPos;

    private void ResetDeltas()
    {
        deltas = new List<Vector2>();
        for (int i = 0; i != scrollSmoothness; ++i)
            deltas.Add(Vector2.zero);
    }

    /// <summary>
    /// Appends the newest delta and drops the oldest, so the window keeps a fixed length.
    /// </summary>
    private void UpdateDelta(Vector2 delta)
    {
        deltas.Add(delta);
        deltas.RemoveAt(0);
    }

    private Vector2 SmoothDelta
    {
        get
        {
            // Returns the mean of the window. For example, with scrollSmoothness 4, one move of
            // (0,20) followed by idle frames yields (0,5) for four frames and then zero, which
            // gives a short glide.
            return deltas.Aggregate(Vector2.zero, (current, delta) => current + delta) / deltas.Count;
        }
    }
    [HideInInspector]
    public DialogParams dialogParams;
    private DialogInfo dialogInfo;

    /// <summary>
    /// While this is true, scroll input is ignored and subscribers receive false. It is cleared by
    /// the handler that ShowDialog adds to every button.
    /// </summary>
    private bool IsDialogShown
    {
        get;
        set;
    }

    void OnGUI()
    {
        if (IsDialogShown) // show something behind
            ShowDialog();

        if (OnNonScrollViewGUI != null)
            OnNonScrollViewGUI(!IsDialogShown);

        if (OnScrollViewGUI != null)
        {
            GUI.skin = menuSkin;

            var rect = Tools.ScaledRect(scrollViewRect.x, scrollViewRect.y, scrollViewRect.width, scrollViewRect.height);
            // Widens the view by the scrollbar width plus one and shifts it left by half that
            // width, so the bar sits outside the content area and the whole stays centred.
            rect.width += GUI.skin.verticalScrollbar.fixedWidth + 1;
            rect.x -= GUI.skin.verticalScrollbar.fixedWidth / 2f;

            if (!IsDialogShown)
            {
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                    scrollTouchStartPos = Input.touches[0].position;

                // A zero is pushed on every frame without a move inside the view, so the average
                // decays instead of holding its last value.
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && Tools.IsInsideRect(Input.touches[0].position, rect))
                    UpdateDelta(Input.touches[0].deltaPosition);
                else
                    UpdateDelta(Vector2.zero);

                scrollPosition += SmoothDelta / Tools.ScreenHeightCoefficient;
            }

            scrollPosition = GUI.BeginScrollView(rect,
                scrollPosition, 
                Tools.ScaledRect(0, 0, scrollViewRect.width, scrollHeight), false, true);

            // handleTap is false when the first touch ends or is cancelled after moving more than
            // MoveDelta scaled units from its start, so releasing a drag does not press a button.
            // It is also false while a dialog is shown.
            OnScrollViewGUI(!(Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) &&
                            Tools.ScaleScalar((Input.touches[0].position - scrollTouchStartPos).magnitude) > MoveDelta) && !IsDialogShown);
            
            GUI.EndScrollView();
        }

        if (IsDialogShown) // show dialog
            ShowDialog();
        // PlayerPrefs StoreArrow 0 means the store arrow is shown. The H key hides it and the S
        // key shows it again.
        if (Input.GetKeyDown(KeyCode.H))
            PlayerPrefs.SetInt("StoreArrow", 1);
		if(Input.GetKeyDown(KeyCode.S))
            PlayerPrefs.SetInt("StoreArrow", 0);
		if (SelectModeSceneController.Instance != null && SelectModeSceneController.Instance.CurrentType == SelectModeSceneController.UIType.StoreMenu && PlayerPrefs.GetInt("StoreArrow") == 0)
		{

			// Any scroll movement on the store screen sets the flag, so the arrow is hidden from
			// then on.
			if(Mathf.Abs(SmoothDelta.y) > 0.01f) PlayerPrefs.SetInt("StoreArrow", 1);
			int lastDepth =  GUI.depth;
	        GUI.depth = 1; 
	        if(arrowDelta >= MoveDelta || arrowDelta < 0) arrowUpDown *= -1;
			arrowDelta += arrowUpDown;
			GUI.DrawTexture(Tools.ScaleRect(new Rect(arrowX, arrowY + arrowDelta/8, MoveDelta, MoveDelta), true, true),
			Resources.Load("menuStoreArrow") as Texture);
			GUI.depth = lastDepth;
		}
    }

    [Serializable]
    public class ButtonsSeriesInfo
    {
        public Rect labelRect;
        public float labelBottomPadding;
        public float labelTopPadding;
        public Rect buttonsPadding;
    }

    /// <summary>
    /// Draws a centred gold heading and then each button at a running y offset. A checked button
    /// also adds the difference between its checked and normal background heights. Returns the
    /// height used: for example, three unchecked buttons with padding 40, bottom 30 and top 20 give
    /// y = 150, and the method returns 150 - 40 + 20 = 130.
    /// </summary>
    public float DisplayButtonsSeries(string label, List<MenuListButton> buttons, ButtonsSeriesInfo info, bool handleTap)
    {
        var noticeStyle = new GUIStyle { font = header.font, alignment = TextAnchor.MiddleCenter, normal = { textColor = new Color(1f, 0.85f, 0f) } };
        
            // Screen heights up to 1200 give 25, heights from 2000 give 70, and heights in between
            // give 75.
            if (Screen.height <= 520)
            {
                noticeStyle.fontSize = 25;
            }
            else if (Screen.height <= 1200)
            {
                noticeStyle.fontSize = 25;
            }
            else if (Screen.height >= 2000)
            {
                noticeStyle.fontSize = 70;
            }
            else
            {
                noticeStyle.fontSize = 75;
            }
 

        GUI.Label(Tools.ScaleRect(info.labelRect), label, noticeStyle);

        var y = info.labelBottomPadding;
        foreach (var button in buttons)
        {
            button.DisplayButton(y, handleTap);
            y += info.buttonsPadding.height;
            if (button.IsChecked)
                y += button.CheckedInfo.backgroundRect.height - button.Info.backgroundRect.height;
        }

        return y - info.buttonsPadding.height + info.labelTopPadding;
    }

    [Serializable]
    public class DialogParams
    {
        public GUISkin MenuSkin;
        public GUISkin InGameMenu;
        public GUISkin MessageFont;

        public Rect LabelRect;
        public Rect MessageRect;
        public Rect ButtonsRect;
		public Rect FrameRect;

        public Texture2D Background;
		public Texture2D Frame;		
    }

    [Serializable]
    public class DialogInfo
    {
        public event DialogEventHandler OnYes, OnNo, OnOk;
        public delegate void DialogEventHandler();

        public string Label;
        public string Message;
        public DialogButtonsType ButtonsType;
        public DialogParams Params;

        public void YesClicked()
        {
            if (OnYes != null)
                OnYes();
        }

        public void NoClicked()
        {
            if (OnNo != null)
                OnNo();
        }

        public void OkClicked()
        {
            if (OnOk != null)
                OnOk();
        }

        public enum DialogButtonsType
        {
            YesNo, Ok
        }
    }

    float dialogButtonsY;

    /// <summary>
    /// A request while a dialog is shown is ignored. Each button event gets the caller's handler,
    /// which may be null, followed by a handler that clears IsDialogShown, so the caller's code
    /// runs first.
    /// </summary>
    public void ShowDialog(string label, string message, DialogInfo.DialogButtonsType buttonsType,
        DialogInfo.DialogEventHandler onYes = null, DialogInfo.DialogEventHandler onNo = null, DialogInfo.DialogEventHandler onOk = null)
    {
        if (IsDialogShown) return;

        IsDialogShown = true;

        dialogInfo = new DialogInfo
        {
            Label = label,
            Message = message,
            Params = dialogParams,
            ButtonsType = buttonsType
        };
        dialogInfo.OnNo += onNo;
        dialogInfo.OnNo += () => { IsDialogShown = false; };
        dialogInfo.OnYes += onYes;
        dialogInfo.OnYes += () => { IsDialogShown = false; };
        dialogInfo.OnOk += onOk;
        dialogInfo.OnOk += () => { IsDialogShown = false; };
        
        int buttonFontSize = 12;
        int labelFontSize = 20;
        int messageFontSize = 12;
        
         dialogInfo.Params.MenuSkin.button.fontSize = (int)(Screen.width/236f*buttonFontSize);
         dialogInfo.Params.MenuSkin.label.fontSize = (int)(Screen.width/236f*labelFontSize);
         dialogInfo.Params.MessageFont.label.fontSize = (int)(Screen.width/236f*messageFontSize);
        
        // Params is the same dialogParams object every time, so ButtonsRect.y keeps its edits. The
        // offset is computed once (250 + 50 = 300 with the Start values) and then reassigned,
        // instead of adding 50 on each dialog.
        if (dialogButtonsY == 0)
            dialogButtonsY = dialogInfo.Params.ButtonsRect.y + 50;
        dialogInfo.Params.ButtonsRect.y = dialogButtonsY;
    }

    /// <summary>
    /// Draws a 60%-opaque background stretched to twice the screen size, then the frame, the black
    /// centred label and the wrapped message, and last the buttons, whose callbacks close the
    /// dialog.
    /// </summary>
    void ShowDialog()
    {
        GUI.skin = dialogInfo.Params.MenuSkin;
        GUI.color = new Color(1, 1, 1, 0.6f);
        GUI.Label(new Rect(-0.5f * Screen.width, -0.5f * Screen.height, 2 * Screen.width, 2 * Screen.height),
            dialogInfo.Params.Background, dialogInfo.Params.InGameMenu.button);
        GUI.color = new Color(1, 1, 1, 1);
        GUI.Label(Tools.ScaleRect(dialogInfo.Params.FrameRect), dialogInfo.Params.Frame, dialogInfo.Params.InGameMenu.button);
        GUI.Label(Tools.ScaleRect(dialogInfo.Params.LabelRect), dialogInfo.Label, new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleCenter, normal = { textColor = Color.black }});
        GUI.Label(Tools.ScaleRect(dialogInfo.Params.MessageRect), dialogInfo.Message, new GUIStyle { font = dialogInfo.Params.MessageFont.label.font, fontSize = dialogInfo.Params.MessageFont.label.fontSize, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0f, 0f, 0f) }, wordWrap = true });

        switch (dialogInfo.ButtonsType)
        {
            case DialogInfo.DialogButtonsType.YesNo:
                // Yes uses the negated x and No the positive x, mirroring the pair about x = 0; OK
                // sits at x = 0.
                if (AudioController.ButtonSound(Tools.ScaledRect(-dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "Yes"))
                    dialogInfo.YesClicked();
            	
                if (AudioController.ButtonSound(Tools.ScaledRect(dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "No"))
                    dialogInfo.NoClicked();
                break;
            case DialogInfo.DialogButtonsType.Ok:
                if (AudioController.ButtonSound(Tools.ScaledRect(0, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "OK"))
                    dialogInfo.OkClicked();
                break;
        }
    }
}
