using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: objects under a parent, uGUI texts, blank placeholder art.
/// (Named Make, not Build, so that a builder method called Build can still use it.)
/// </summary>
public static class Make
{
    /// <summary>A new active object, under parent when one is given.</summary>
    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>An object that starts hidden (a panel a script shows later).</summary>
    public static GameObject Hidden(string name, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>An object with a uGUI Text showing text.</summary>
    public static Text Text(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An object holding a uGUI Slider (range 0..1).</summary>
    public static Slider Slider(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Slider>();
    }

    /// <summary>A uGUI button: an object with its label as a Text child.</summary>
    public static GameObject Button(string name, GameObject parent, string label)
    {
        var go = Obj(name, parent);
        Text("Label", go, label);
        return go;
    }

    /// <summary>A blank texture with a name (shown by `show` and clickable by that name in IMGUI).</summary>
    public static Texture2D Tex(string name, int width = 64, int height = 64)
    {
        return new Texture2D(width, height) { name = name };
    }

    /// <summary>The placeholder GUI skins from Resources.</summary>
    public static GUISkin MenuSkin()
    {
        return Resources.Load("DM_GUI_Menu_Skin") as GUISkin;
    }

    public static GUISkin InGameSkin()
    {
        return Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin;
    }

    /// <summary>A named blank audio clip (one second of silence).</summary>
    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    public static Font Font(string name)
    {
        return new Font(name);
    }
}
