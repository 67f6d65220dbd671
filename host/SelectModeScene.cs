using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The older IMGUI menus (scene 8, loaded only by `load SelectMode`): six MenuScreens, each on its
/// own object with its controller. Rects are in Tools' design units: 320 down the screen, x from the
/// screen's centre (about 180 across a 1080x1920 phone) unless a script says otherwise.
/// </summary>
public static class SelectModeScene
{
    public static void Build()
    {
        // Created first: its Update reads the swipe before the location menu asks for it.
        Make.Obj("InputController").AddComponent<InputController>();

        var scene = Make.Obj("SelectModeSceneController").AddComponent<SelectModeSceneController>();
        var menuSkin = Make.MenuSkin();
        var inGameSkin = Make.InGameSkin();
        var cloud = Make.Tex("cloud", 64, 32);
        var backRect = new Rect(0, 270, 100, 30);

        // MainMenuController: Play, Options, Stats, More Games at y 80, 120, 160, 200, and four
        // corner icons (clickable by their texture names).
        var main = Menu("MainMenu", "Main Menu", menuSkin, cloud);
        var mainController = main.gameObject.AddComponent<MainMenuController>();
        mainController.menuSkin = menuSkin;
        mainController.buttonsSize = new Vector2(120, 30);
        mainController.buttonsPos = new Vector2(0, 150);
        mainController.buttonsPaddingY = 40;
        mainController.SettingButton = Make.Tex("settings-button");
        mainController.StatsButton = Make.Tex("stats-button");
        mainController.UpgradeButton = Make.Tex("upgrade-button");
        mainController.LeaderBoardButton = Make.Tex("leaderboard-button");

        // OptionsController: Music and Sound sliders at y 62 and 112, Tutorial On/Off at 150,
        // Camera 1/3 at 210, Back at 270.
        var options = Menu("OptionsMenu", "Options", menuSkin, cloud);
        var optionsController = options.gameObject.AddComponent<OptionsController>();
        optionsController.menuSkin = menuSkin;
        optionsController.optionsMenuSkin = Make.MenuSkin();
        optionsController.optionsPos = new Vector2(0, 60);
        optionsController.optionsPadding = new Vector2(20, 50);
        optionsController.sliderThumbSize = 12;
        optionsController.backButtonRect = backRect;

        // StatsMenuController: two blocks of three label pairs, Back at the bottom.
        var stats = Menu("StatsMenu", "Stats", menuSkin, cloud);
        var statsController = stats.gameObject.AddComponent<StatsMenuController>();
        statsController.menuSkin = menuSkin;
        statsController.inGameSkin = inGameSkin;
        statsController.singleHeaderRect = new Rect(0, 40, 160, 30);
        statsController.singleTextRect = new Rect(0, 75, 160, 20);
        statsController.singleTextPadding = new Vector2(80, 22);
        statsController.totalHeaderRect = new Rect(0, 150, 160, 30);
        statsController.totalTextRect = new Rect(0, 185, 160, 20);
        statsController.totalTextPadding = new Vector2(80, 22);
        statsController.buttonBackRect = backRect;

        // The store's controller comes before its MenuScreen, so its top row (Back, Get Gems) is
        // drawn, and so takes a click, before list rows scrolled up underneath it.
        var storeObject = Make.Obj("StoreMenu");
        StoreController(storeObject.AddComponent<StoreMenuController>(), menuSkin, inGameSkin);
        var store = Menu(storeObject, "Store", menuSkin, cloud);
        store.scrollViewRect = new Rect(0, 50, 170, 248);
        store.scrollHeight = 430;

        // No controller exists for the bottles ("Get Gems") screen: only its MenuScreen.
        var bottles = Menu("BottlesMenu", "Get Gems", menuSkin, cloud);

        // LocationMenuController: one page per screen width (236 width units: 35 + 180 + 21),
        // pages 200 units tall from y 60, Back at 270.
        var location = Menu("LocationMenu", "Locations", menuSkin, cloud);
        var locationController = location.gameObject.AddComponent<LocationMenuController>();
        locationController.locationsTextures = new List<Texture2D> { Make.Tex("location-normal"), Make.Tex("location-survival") };
        locationController.locationsSize = new Vector2(180, 200);
        locationController.locationsPadding = new Rect(35, 0, 21, 0);
        locationController.startPosition = new Vector2(0, 60); // Start sets x by screen height
        locationController.lockTexture = Make.Tex("lock");
        locationController.lockedRect = new Rect(44, 75, 50, 50);
        locationController.menuSkin = menuSkin;
        locationController.noBordersSkin = Make.MenuSkin();
        locationController.buttonBackRect = backRect;
        locationController.buttonNameFont = Make.Font("menu-font");
        locationController.buttonBackground = Make.Tex("button-background");

        scene.mainMenu = main;
        scene.optionsMenu = options;
        scene.statsMenu = stats;
        scene.storeMenu = store;
        scene.bottlesMenu = bottles;
        scene.locationMenu = location;
    }

    /// <summary>
    /// A MenuScreen on its own object: header, background, three drifting clouds (every screen the
    /// same count, since SetUiType copies them by index) and a scroll smoothness.
    /// </summary>
    static MenuScreen Menu(string name, string header, GUISkin skin, Texture2D cloud)
    {
        return Menu(Make.Obj(name), header, skin, cloud);
    }

    static MenuScreen Menu(GameObject go, string header, GUISkin skin, Texture2D cloud)
    {
        var screen = go.AddComponent<MenuScreen>();
        screen.menuSkin = skin;
        screen.background = Make.Tex("menu-background");
        screen.header = new MenuScreen.MenuText { font = Make.Font("menu-font"), position = new Vector2(0.5f, 0.93f), text = header };
        screen.cloudsSize = 0.003f;
        screen.clouds = new List<MenuScreen.MenuCloud>
        {
            new MenuScreen.MenuCloud { image = cloud, speed = 0.02f, startingPos = new Vector2(0.1f, 0.85f) },
            new MenuScreen.MenuCloud { image = cloud, speed = 0.03f, startingPos = new Vector2(0.5f, 0.75f) },
            new MenuScreen.MenuCloud { image = cloud, speed = 0.015f, startingPos = new Vector2(0.8f, 0.9f) },
        };
        screen.scrollSmoothness = 4;
        screen.storeArrow = Resources.Load("menuStoreArrow") as Texture;
        return screen;
    }

    /// <summary>
    /// The older store: banner at the top, then Back, Get Gems and the gem count at y 26; below
    /// them the scrolled list from 50 to 298, above the dialog's OK (300-320). Rows are 30 units
    /// tall every 34 (a checked power-up row grows to 45 for its description); row rects are
    /// relative to the row's top.
    /// </summary>
    static void StoreController(StoreMenuController c, GUISkin menuSkin, GUISkin inGameSkin)
    {
        c.menuSkin = menuSkin;
        c.inGameSkin = inGameSkin;
        c.optionsSkin = Make.MenuSkin();
        c.bottlesFont = Make.Font("bottles-font");
        c.buttonNameFont = Make.Font("menu-font");
        c.descriptionFont = Make.Font("description-font");
        c.customGUIStyle = new GUIStyle();
        c.bannerRect = new Rect(0, 2, 170, 20);
        c.backButtonRect = new Rect(-60, 26, 55, 20);
        c.getBottlesButtonRect = new Rect(0, 26, 60, 20);
        c.bottlesRect = new Rect(122, 26, 35, 20);
        c.bottlesIconRect = new Rect(160, 26, 18, 20);
        c.labelsRect = new Rect(0, 0, 160, 20);
        c.labelsBottomPadding = 22;
        c.labelsTopPadding = 40;
        c.buttonsPadding = 34;
        c.buttonsInfo = RowInfo(30);
        c.buttonsCheckedInfo = RowInfo(45);
        c.buttonBackground = Make.Tex("row-background");
        c.iconBackground = Make.Tex("icon-background");
        c.bottleIcon = Make.Tex("gem");
        c.levelIconOn = Make.Tex("level-on");
        c.levelIconOff = Make.Tex("level-off");
        c.bannerTexture = Make.Tex("banner");
    }

    static StoreMenuController.StoreButtonInfo RowInfo(float height)
    {
        return new StoreMenuController.StoreButtonInfo
        {
            backgroundRect = new Rect(0, 0, 160, height),
            iconRect = new Rect(-68, 3, 20, 20),
            iconBackgroundRect = new Rect(-68, 3, 20, 20),
            nameRect = new Rect(-19, 1, 74, 14),
            descriptionRect = new Rect(-19, height > 30 ? 30 : 15, 74, 14),
            levelIconRect = new Rect(-52, 18, 8, 8),
            levelIconPaddingX = 10,
            bottlesRect = new Rect(40, 2, 40, 12),
            bottleIconRect = new Rect(66, 2, 10, 10),
            buyButtonRect = new Rect(45, 15, 50, 13),
        };
    }
}
