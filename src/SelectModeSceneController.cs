/*
 * Switches among six MenuScreen objects so that one is active at a time, through the static
 * Instance that other screens use. Awake hides all six and Start shows the main menu. SetUiType
 * hides the current screen, carries the cloud positions over, shows the requested screen and
 * records it.
 */
using UnityEngine;

public class SelectModeSceneController : MonoBehaviour
{
    public MenuScreen mainMenu, optionsMenu, statsMenu, storeMenu, bottlesMenu, locationMenu;

    public static SelectModeSceneController Instance;

    public UIType CurrentType
    {
        get;
        private set;
    }

    private MenuScreen GetMenu(UIType type)
    {
        switch (type)
        {
            case UIType.MainMenu:
                return mainMenu;
            case UIType.OptionsMenu:
                return optionsMenu;
            case UIType.StatsMenu:
                return statsMenu;
            case UIType.StoreMenu:
                return storeMenu;
            case UIType.BottlesMenu:
                return bottlesMenu;
            case UIType.LocationMenu:
                return locationMenu;
            default:
                return null;
        }
    }

    private void SetMenuVisibility(UIType type, bool visible)
    {
        var obj = GetMenu(type).gameObject;
        if (obj != null)
            obj.SetActiveRecursively(visible);
    }

    private void HideMenu(UIType type)
    {
        SetMenuVisibility(type, false);
    }

    private void ShowMenu(UIType type)
    {
        SetMenuVisibility(type, true);
        // Restarts the cloud clock so the time spent hidden does not move the clouds.
        GetMenu(type).ResetCloudsDeltaTime();
    }

    public enum UIType
    {
        MainMenu, OptionsMenu, StatsMenu, StoreMenu, BottlesMenu, LocationMenu, None = 10
    }

    public void SetUiType(UIType type)
    {
        // Clouds are copied by index from the screen being left, as many as both screens have.
        var current = GetMenu(CurrentType);
        var next = GetMenu(type);

        if (current != null && next != null)
        {
            for (int i = 0; i != next.clouds.Count && i != current.clouds.Count; ++i)
            {
                // startingPos is copied as well as pos because a screen shown for the first time
                // runs Start, which resets pos from startingPos, and wrapping reuses
                // startingPos.y.
                next.clouds[i].startingPos = current.clouds[i].pos;
                next.clouds[i].pos = current.clouds[i].pos;
            }
        }

        // Before any change, CurrentType is MainMenu, the enum's zero value, which matches the
        // screen that Start shows.
        HideMenu(CurrentType);
        ShowMenu(type);
        CurrentType = type;
    }

    void Awake()
    {
        Instance = this;

        HideMenu(UIType.MainMenu);
        HideMenu(UIType.OptionsMenu);
        HideMenu(UIType.StatsMenu);
        HideMenu(UIType.StoreMenu);
        HideMenu(UIType.BottlesMenu);
        HideMenu(UIType.LocationMenu);
    }

    // Use this for initialization
    void Start()
    {
        ShowMenu(UIType.MainMenu);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
