/*
 * Runs an in-game shop, drawn with Unity's immediate-mode GUI, where gems (counted as "bottles")
 * are spent on power-up upgrades, vehicles and an unlockable mode. StoreButton.InitButtons builds
 * one static StoreButton whose Buttons list holds every item, and reads each item's level, price
 * and bought flag from PlayerPrefs. Start must run it before any drawing, then copies the
 * inspector's skins, fonts, textures and layouts onto each item and subscribes to its buy and
 * select events. MenuScreen calls DisplayContent from its scroll view, which draws the items in
 * three titled groups, while OnGUI draws the fixed header and footer. Buy clicks route through
 * OnBuyButtonClicked to a handler for each item type, which charges gems through StatsController
 * and writes the new state to PlayerPrefs under keys built from the item id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Random = UnityEngine.Random;

public class StoreMenuController : MonoBehaviour {
    /// <summary>
    /// Each button id is also the stem of its PlayerPrefs keys, e.g. "GoldenStaff" + "Level" gives
    /// "GoldenStaffLevel" and "GoldenStaff" + "IsBought" gives "GoldenStaffIsBought".
    /// </summary>
    public const string GoldenStaffButtonId = "GoldenStaff";

    public const string WormHoleButtonId = "WormHole";

    public const string WineBoosterButtonId = "WineBooster";

    public const string TigerClawButtonId = "TigerClaw";

    public const string TheFatDragonButtonId = "TheFatDragon";

    public const string HoverBoardButtonId = "HoverBoard";

    public const string StolenCapeButtonId = "StolenCape";

    public const string UFOFromPlutoButtonId = "UFOFromPluto";
    /// <summary>
    /// Item6ButtonId and Item7ButtonId are used only by IsVehicleBought; InitButtons builds no
    /// store entry for them.
    /// </summary>
    public const string Item5ButtonId = "Item5";
    public const string Item6ButtonId = "Item6";
    public const string Item7ButtonId = "Item7";

    public const string SurvivalModeButtonId = "SurvivalMode";


    /// <summary>
    /// Despite its name, this is appended after the item id, like the other key parts.
    /// </summary>
    public const string LevelPlayerPrefsPrefix = "Level";

    public const string BottlesCountPlayerPrefsPrefix = "BottlesCount";

    public const string IsBoughtPlayerPrefsPostfix = "IsBought";

    /// <summary>
    /// Holds the chosen PersonController.PlayerVehicle as an int; every read here defaults to 0
    /// when the key is absent.
    /// </summary>
    public const string PlayerVehicleKey = "PlayerVehicle";

    static string[] InAppPurchaseIds = {
        UpgradeEverythingInAppPurchaseId,
        UpgradeEverythingInAppPurchaseId1,
        UpgradeEverythingInAppPurchaseId2,
        UpgradeEverythingInAppPurchaseId3,
        UpgradeEverythingInAppPurchaseId4,
        UpgradeEverythingInAppPurchaseId5
    };

    static string UpgradeEverythingInAppPurchaseId = "com.ellavel.upgradeEverything1";

    static string UpgradeEverythingInAppPurchaseId1 = "com.ellavel.upgradeEverything2";

    static string UpgradeEverythingInAppPurchaseId2 = "com.ellavel.upgradeEverything3";

    static string UpgradeEverythingInAppPurchaseId3 = "com.ellavel.upgradeEverything4";

    static string UpgradeEverythingInAppPurchaseId4 = "com.ellavel.upgradeEverything5";

    static string UpgradeEverythingInAppPurchaseId5 = "com.ellavel.lives";

    const int UpgradeEverythingBottlesQuantity = 300000;

    /// <summary>
    /// Power-up levels run from 0 to this value; reaching it marks the power-up as bought, which
    /// hides its buy button.
    /// </summary>
    public const int MaxPowerUpLevel = 5;

    /// <summary>
    /// Indexed by the level being upgraded from: level 0 to 1 costs 1000, and level 4 to 5 costs
    /// 15000. Five entries cover levels 0 to 4, and level 5 is never used as an index because the
    /// item is marked bought at that point instead.
    /// </summary>
    static readonly int[] PowerUpUpgradePrices = { 1000, 3000, 8000, 10000, 15000 };

    /// <summary>
    /// Layout for one store row in unscaled units. DisplayButton passes each rect through
    /// Tools.ScaledRect and adds the row's vertical padding to y.
    /// </summary>
    [Serializable]
    public class StoreButtonInfo: MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect iconPadding;
        public Rect iconBackgroundRect;
        public Rect bottlesRect;
        public Rect descriptionRect;
        public Rect bottleIconRect;
        public Rect levelIconRect;
        /// <summary>
        /// Horizontal step between consecutive level pips; pip i is drawn at levelIconRect.x + i *
        /// levelIconPaddingX.
        /// </summary>
        public float levelIconPaddingX;
        public Rect buyButtonRect;
    }

    /// <summary>
    /// One class serves two roles: the static Instance is the container whose Buttons list holds
    /// the items, and each item in that list is a StoreButton that draws its own row.
    /// </summary>
    class StoreButton : MenuListButton {


        public StoreMenuButtonType ButtonType { get; set; }

        public PersonController.PlayerVehicle PlayerVehicle { get; set; }

        public PowerUp.PowerUpType PowerUpType { get; set; }

        /// <summary>
        /// The price in gems. For a power-up it is the price of the next upgrade, which is
        /// persisted. Vehicles and the location use fixed prices.
        /// </summary>
        public int BottlesCount { get; set; }

        /// <summary>
        /// -1 marks an item without levels (vehicles and the location). For such items no pips are
        /// drawn and the description is always shown; power-ups hold 0 to MaxPowerUpLevel.
        /// </summary>
        public int Level { get; set; }

        public string AchievementId { get; set; }

        public GUISkin OptionsSkin { get; set; }

        public GUISkin InGameSkin { get; set; }

        public Font DescriptionFont { get; set; }

        public Texture2D IconBackground { get; set; }

        public Texture2D Icon { get; set; }

        public Texture2D BottleIcon { get; set; }

        public Texture2D LevelIconOn { get; set; }

        public Texture2D LevelIconOff { get; set; }



        /// <summary>
        /// Null until InitButtons runs. Start, DisplayContent, OnGUI and the purchase helpers all
        /// dereference it.
        /// </summary>
        public static StoreButton Instance;

        /// <summary>
        /// Each call builds a new container and new items from PlayerPrefs, so the old items and
        /// any handlers attached to them are dropped. Start therefore re-attaches assets and events
        /// after calling it.
        /// </summary>
        public static void InitButtons()
        {

            Instance = new StoreButton
            {
                Buttons = new List<MenuListButton> {
                    new StoreButton {
                        // Power-up entries fall back to PowerUpUpgradePrices[0] and level 0 when
                        // nothing is stored yet. Convert.ToBoolean turns the stored int into the
                        // bought flag: a missing key reads 0 and gives false, and any non-zero
                        // value gives true.
                        Id = GoldenStaffButtonId,
                        Name = "Magnet",
                        ButtonType  =  StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.GoldenStaff,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(GoldenStaffButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(GoldenStaffButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "Increase the duration of the Magnet",
                        Level = PlayerPrefs.GetInt(GoldenStaffButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgrademagnet",
                        Icon = Resources.Load("icon-golden-staff") as Texture2D
                    },

                    new StoreButton {
                        Id = WormHoleButtonId,
                        Name = "Doodle Doo",
                        ButtonType  =  StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.WormHole,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(WormHoleButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(WormHoleButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "Increase the duration of the Doodle Doo",
                        Level = PlayerPrefs.GetInt(WormHoleButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgradedoodledoo",
                        Icon = Resources.Load("icon-wormhole") as Texture2D
                    },

                    new StoreButton {
                        Id = WineBoosterButtonId,
                        Name = "Big Bite",
                        ButtonType  =  StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.WineBooster,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(WineBoosterButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(WineBoosterButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "Increase the duration of the Big Bite",
                        Level = PlayerPrefs.GetInt(WineBoosterButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgrade2xbigbite",
                        Icon = Resources.Load("icon-megabottle") as Texture2D
                    },

                    new StoreButton {
                        Id = TigerClawButtonId,
                        Name = "Shield",
                        ButtonType  =  StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.TigerClaw,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(TigerClawButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(TigerClawButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "Increase the duration of the Shield",
                        Level = PlayerPrefs.GetInt(TigerClawButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgradeshield",
                        Icon = Resources.Load("icon-lion") as Texture2D
                    },

                    new StoreButton {
                        Id = TheFatDragonButtonId,
                        Name = "The Fat Dragon",
                        ButtonType  =  StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.TheFatDragon,
                        BottlesCount = 0,
                        IsBought = true,
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.TheFatDragon,
                        Description = "Die once and start again",
                        Level = -1,
                        AchievementId = null,
                        Icon = Resources.Load("icon-dragon") as Texture2D
                    },

                    new StoreButton {
                        Id = HoverBoardButtonId,
                        Name = "BMX",
                        ButtonType  =  StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.HoverBoard,
                        BottlesCount = 25000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(HoverBoardButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.HoverBoard,
                        Description = "2 Lives always when you upgrade\nto BMX",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockhoverboard",
                        Icon = Resources.Load("icon-hoverboard") as Texture2D
                    },

                    new StoreButton {
                        Id = StolenCapeButtonId,
                        Name = "Stolen Cape",
                        ButtonType  =  StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.StolenCape,
                        BottlesCount = 30000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(StolenCapeButtonId +IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.StolenCape,
                        Description = "3 Lives always when you upgrade\nto the Stolen Cape",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockstolencape",
                        Icon = Resources.Load("icon-stolencape") as Texture2D
                    },

                    new StoreButton {
                        Id = UFOFromPlutoButtonId,
                        Name = "UFO",
                        ButtonType  =  StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.UFOFromPluto,
                        BottlesCount = 40000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(UFOFromPlutoButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.UFOFromPluto,
                        Description = "4 Lives always when you upgrade\nto the UFO",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockufofrompluto",
                        Icon = Resources.Load("icon-ufo") as Texture2D
                    },

                    new StoreButton {
                        Id = Item5ButtonId,
                        Name = Item5ButtonId,
                        ButtonType  =  StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.Item5,
                        BottlesCount = 45000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(Item5ButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.Item5,
                        Description = "6 Lives always when you upgrade\nto the Item5",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockufofrompluto",
                        Icon = Resources.Load("icon-ufo") as Texture2D
                    },

                    new StoreButton {
                        Id = SurvivalModeButtonId,
                        Name = "Survival Mode",
                        ButtonType  =  StoreMenuButtonType.Location,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = 50000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(SurvivalModeButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "No Gems. No Fly\nThink you can beat this?",
                        Level = -1,
                        AchievementId = null,
                        Icon = Resources.Load("icon-survival") as Texture2D
                    }
                }
            };
        }


        /// <summary>
        /// Raised only for an item that is not bought yet; the controller routes it by ButtonType.
        /// </summary>
        public event StoreButtonEventsHandler OnBuyButtonClicked;

        /// <summary>
        /// Raised when a bought item's row is tapped; the controller acts on it only for vehicles.
        /// </summary>
        public event StoreButtonEventsHandler OnStoreItemSelected;

        public delegate void StoreButtonEventsHandler(StoreButton button);

        /// <summary>
        /// Draws one row. padding shifts every rect down to this row's place in the group, and
        /// handleTap decides whether a tap on the row changes selection. GUI elements are drawn in
        /// call order, so later draws appear on top of earlier ones.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;

            // A checked row switches to the CheckedInfo layout. The cast requires both layouts to
            // be StoreButtonInfo, which Start ensures by assigning buttonsInfo and
            // buttonsCheckedInfo.
            var info = (StoreButtonInfo)(IsChecked ? CheckedInfo : Info);
            // The buy button is drawn first with an empty label, and only this call handles the
            // click, for an item not bought yet. The "Buy" label further down is a second, purely
            // visual draw in the same rect, and its result is ignored.
            if (AudioController.ButtonSound(Tools.ScaledRect(
                    info.buyButtonRect.x,
                    info.buyButtonRect.y + padding,
                    info.buyButtonRect.width,
                    info.buyButtonRect.height),
                    string.Empty,
                    new GUIStyle(OptionsSkin.button) { font = ButtonNameFont, padding = { top = 2 } }
                )) {
                Debug.Log("Buy button '" + Name + "' clicked");
                // The IsBought check makes a max-level power-up, which is marked bought, ignore
                // further clicks even though the empty button is still drawn.
                if (!IsBought && OnBuyButtonClicked != null) {
                    OnBuyButtonClicked(this);
                }
            }

            if (AudioController.ButtonSound(Tools.ScaledRect(
                info.backgroundRect.x,
                info.backgroundRect.y + padding,
                info.backgroundRect.width,
                info.backgroundRect.height,
                true, false),
                string.Empty,
                new GUIStyle { normal = { background = ButtonBackground } })) {
                // When handleTap is false, a press on the row still goes through ButtonSound but
                // changes neither the check nor the selection.
                if (handleTap) {
                    Instance.UncheckAll();
                    SetChecked(this);
                    // An unbought row can still be checked, which expands its description, but
                    // only a bought row raises OnStoreItemSelected.
                    if (IsBought && OnStoreItemSelected != null) {
                        OnStoreItemSelected(this);
                    }
                }

            }


            if (!IsBought) {
                AudioController.ButtonSound(Tools.ScaledRect(
                    info.buyButtonRect.x,
                    info.buyButtonRect.y + padding,
                    info.buyButtonRect.width,
                    info.buyButtonRect.height),
                    "Buy",
                    new GUIStyle(OptionsSkin.button) { font = ButtonNameFont, padding = { top = 2 } });
            }

            // Icon is null when Resources.Load finds no asset or the asset is not a Texture2D,
            // because the "as" cast yields null.
            if (Icon != null) {
                AudioController.ButtonSound(Tools.ScaledRect(
                    info.iconRect.x,
                    info.iconRect.y + padding,
                    info.iconRect.width,
                    info.iconRect.height), string.Empty, new GUIStyle { normal = { background = Icon } });
            }

            var style = new GUIStyle {
                font = ButtonNameFont, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0.85882354f, 0.5529412f, 0) }
            };
            // Picks the name font size from the screen height: 1080 gives 25, 1500 gives 70 and
            // 2160 gives 80.
            if (Screen.height <= 520) {
                style.fontSize = 25;
            } else if (Screen.height <= 1200) {
                style.fontSize = 25;
            } else if(Screen.height >= 2000) {
                style.fontSize = 80;
            }else {
                style.fontSize = 70;
            }

            GUI.Label(Tools.ScaledRect(
                info.nameRect.x,
                info.nameRect.y + padding,
                info.nameRect.width,
                info.nameRect.height), Name, style);

            // Font and size for the price/status text on the right side of the row; the size bands
            // follow the screen height as for the name.
            style = new GUIStyle { font = InGameSkin.font, alignment = TextAnchor.MiddleRight, normal = { textColor = IsBought ? new Color(0.85882354f, 0.5529412f, 0) : new Color(0.85882354f, 0.5529412f, 0) } };
            if (Screen.height <= 520) {
                style.fontSize = 25;
            } else if (Screen.height <= 1200) {
                style.fontSize = 25;
            } else if(Screen.height >= 2000) {
                style.fontSize = 70;
            }else {
                style.fontSize = 70;
            }
            // A bought and selected item shows "Active", a bought one "Bought", and any other its
            // price formatted with group separators for the current culture, e.g. 25000 becomes
            // "25,000" under en-US.
            GUI.Label(Tools.ScaledRect(
                info.bottlesRect.x,
                info.bottlesRect.y + padding,
                info.bottlesRect.width,
                info.bottlesRect.height),
                IsBought ? IsSelected ? "Active" : "Bought" : string.Format("{0:N0}", BottlesCount),
                style);
            // The gem icon sits beside the price, so it is drawn only while a price is shown.
            if (!IsBought) {
                AudioController.ButtonSound(Tools.ScaledRect(
                    info.bottleIconRect.x,
                    info.bottleIconRect.y + padding,
                    info.bottleIconRect.width,
                    info.bottleIconRect.height),
                    string.Empty,
                    new GUIStyle { normal = { background = BottleIcon } });
            }

            // Draws MaxPowerUpLevel pips, with the first Level of them lit. For Level 2, pips 0
            // and 1 use LevelIconOn and pips 2 to 4 use LevelIconOff.
            if (Level > -1) {
                for (var i = 0; i != MaxPowerUpLevel; i++) {
                    AudioController.ButtonSound(Tools.ScaledRect(
                        info.levelIconRect.x + (i * info.levelIconPaddingX),
                        info.levelIconRect.y + padding,
                        info.levelIconRect.width,
                        info.levelIconRect.height),
                        string.Empty,
                        new GUIStyle { normal = { background = i <= (Level - 1) ? LevelIconOn : LevelIconOff } });
                }
            }


            // Level-less items always show their description, and power-ups show it only while
            // checked. Level-less items keep the unchecked Info layout even when checked, so their
            // text does not move.
            if (Level == -1 || IsChecked) {
                style = new GUIStyle { font = DescriptionFont, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0.0f, 0.0f, 0.0f) }};
                var descriptionInfo = Level == -1 ? (StoreButtonInfo)Info : info;
                GUI.Label(Tools.ScaledRect(
                    descriptionInfo.descriptionRect.x,
                    descriptionInfo.descriptionRect.y + padding,
                    descriptionInfo.descriptionRect.width,
                    descriptionInfo.descriptionRect.height),
                    Description, style);
            }

        }
    }

    /// <summary>
    /// The inspector values below are copied onto every StoreButton in Start. Changes made to them
    /// after Start do not reach the buttons.
    /// </summary>
    public Font bottlesFont;

    public Font buttonNameFont;

    public Font descriptionFont;

    public Rect bottlesRect;

    public Rect bottlesIconRect;

    public Rect getBottlesButtonRect;

    public Rect backButtonRect;

    public Rect bannerRect;

    public Rect labelsRect;

    /// <summary>
    /// Row layouts for the unchecked and checked states; both must be set in the inspector before
    /// DisplayButton can draw a row.
    /// </summary>
    public StoreButtonInfo buttonsInfo;

    public StoreButtonInfo buttonsCheckedInfo;

    /// <summary>
    /// The label paddings, labelsRect and buttonsPadding are packed into the
    /// MenuScreen.ButtonsSeriesInfo used for all three groups in DisplayContent.
    /// </summary>
    public float labelsTopPadding;

    public float labelsBottomPadding;

    public float buttonsPadding;

    public GUISkin menuSkin;

    public GUISkin inGameSkin;

    public GUISkin optionsSkin;

    public Texture2D buttonBackground;

    public Texture2D iconBackground;

    public Texture2D bottleIcon;

    public Texture2D levelIconOn;

    public Texture2D levelIconOff;
    public Texture2D bannerTexture;

    /// <summary>
    /// Chooses which purchase handler OnBuyButtonClicked calls, and whether selecting the item
    /// equips it.
    /// </summary>
    public enum StoreMenuButtonType {
        PowerUp,
        Vehicle,
        Location
    }





    /// <summary>
    /// Style of the banner button at the top of OnGUI.
    /// </summary>
    public GUIStyle customGUIStyle;

    /// <summary>
    /// Maps a vehicle to its button id and reads its bought flag straight from PlayerPrefs, so it
    /// works even when the store has never been opened. A vehicle with no mapped id, such as None
    /// or TheFatDragon, counts as bought. For example, HoverBoard reads "HoverBoardIsBought", and a
    /// stored 0 or a missing key returns false.
    /// </summary>
    public static bool IsVehicleBought(PersonController.PlayerVehicle vehicle)
    {
        string buttonId = null;
        switch (vehicle) {
            case PersonController.PlayerVehicle.HoverBoard:
                buttonId = HoverBoardButtonId;
                break;
            case PersonController.PlayerVehicle.StolenCape:
                buttonId = StolenCapeButtonId;
                break;
            case PersonController.PlayerVehicle.UFOFromPluto:
                buttonId = UFOFromPlutoButtonId;
                break;
            case PersonController.PlayerVehicle.Item5:
                buttonId = Item5ButtonId;
                break;
            case PersonController.PlayerVehicle.Item6:
                buttonId = Item6ButtonId;
                break;
            case PersonController.PlayerVehicle.Item7:
                buttonId = Item7ButtonId;
                break;
        }
        if (buttonId == null) {
            return true;
        }
        return PlayerPrefs.GetInt(buttonId + IsBoughtPlayerPrefsPostfix) != 0;
    }

    // Use this for initialization
    private void Start() {
        // Needs a MenuScreen on the same GameObject. The scroll view then calls DisplayContent
        // each GUI pass.
        GetComponent<MenuScreen>().OnScrollViewGUI += DisplayContent;

        // Must run before the loop below, which iterates the list this call creates.
        StoreButton.InitButtons();
        foreach (StoreButton button in StoreButton.Instance.Buttons) {
            button.ButtonBackground = buttonBackground;
            button.MenuSkin = menuSkin;
            button.Info = buttonsInfo;
            button.CheckedInfo = buttonsCheckedInfo;
            button.OptionsSkin = optionsSkin;
            button.InGameSkin = inGameSkin;
            button.ButtonNameFont = buttonNameFont;
            button.DescriptionFont = descriptionFont;
            button.IconBackground = iconBackground;
            button.BottleIcon = bottleIcon;
            button.LevelIconOn = levelIconOn;
            button.LevelIconOff = levelIconOff;
            // The buy handler is an instance method because it needs GetComponent for dialogs,
            // while OnStoreItemSelected is static.
            button.OnBuyButtonClicked += OnBuyButtonClicked;
            button.OnStoreItemSelected += OnStoreItemSelected;
        }
    }

    // Update is called once per frame
    private void Update() {
    }

    /// <summary>
    /// Draws the parts that stay fixed outside the scroll view: the banner, the gem total with its
    /// icon, and the Get Gems and Back buttons.
    /// </summary>
    private void OnGUI() {
        //Banner
        if(AudioController.ButtonSound(Tools.ScaleRect(bannerRect), string.Empty, customGUIStyle)) {
            BuyBottles(UpgradeEverythingInAppPurchaseId);
        }

        GUI.skin = menuSkin;
        // The fontSize of 30 set here is always replaced by one of the branches below.
        var style = new GUIStyle{ font = bottlesFont, fontSize = 30, alignment = TextAnchor.MiddleRight, normal = { textColor = new Color(0.85882354f, 0.5529412f, 0) }};
        if (Screen.height <= 520) {
            style.fontSize = 25;
        } else if(Screen.height <= 1200){
            style.fontSize = 25;
        }else if(Screen.height >= 2000) {
            style.fontSize = 70;
        }else {
            style.fontSize = 70;
        }
        // Shows the player's current gem total from StatsController, formatted with group
        // separators.
        GUI.Label(Tools.ScaleRect(bottlesRect, false, false), string.Format("{0:N0}", StatsController.Instance.TotalBottles), style);
        style = new GUIStyle { normal = { background = bottleIcon } };
        AudioController.ButtonSound(Tools.ScaleRect(bottlesIconRect, false, false), string.Empty, style);
        // Hands control to SelectModeSceneController, which switches the menu to the gems screen.
        if (AudioController.ButtonSound(Tools.ScaleRect(getBottlesButtonRect), "Get Gems")) {
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.BottlesMenu);
        }

        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false), "Back")) {
            // Clears the checked row, so the store does not open with a row expanded the next time
            // it is shown.
            StoreButton.Instance.UncheckAll();
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }

    /// <summary>
    /// Stacks three titled groups vertically. y collects the height each DisplayButtonsSeries call
    /// returns in unscaled units and is scaled with Tools.ScaleScalar to place the next group. For
    /// example, if the power-up group returns 800, the vehicle group starts at ScaleScalar(800).
    /// </summary>
    void DisplayContent(bool handleTap)
    {
        var y = 0f;
        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(y), Screen.width, Screen.height));
        var seriesInfo = new MenuScreen.ButtonsSeriesInfo
        {
            buttonsPadding = new Rect(0, 0, 0, buttonsPadding),
            labelBottomPadding = labelsBottomPadding,
            labelTopPadding = labelsTopPadding,
            labelRect = labelsRect
        };
        // GetButtonsById takes this list of ids and returns the items to show in this group.
        y += GetComponent<MenuScreen>().DisplayButtonsSeries("Powerups", StoreButton.Instance.GetButtonsById(new List<string>
            {
                GoldenStaffButtonId,
                WormHoleButtonId,
                WineBoosterButtonId,
                TigerClawButtonId
            }), seriesInfo, handleTap);
        // Each group is wrapped in its own BeginGroup/EndGroup pair; the calls must stay paired or
        // GUI layout breaks for the rest of the pass.
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(y), Screen.width, Screen.height));
        y += GetComponent<MenuScreen>().DisplayButtonsSeries("Vehicles & Lives", StoreButton.Instance.GetButtonsById(new List<string>
            {
                TheFatDragonButtonId,
                HoverBoardButtonId,
                StolenCapeButtonId,
                UFOFromPlutoButtonId,
                Item5ButtonId
            }), seriesInfo, handleTap);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(y), Screen.width, Screen.height));
        y += GetComponent<MenuScreen>().DisplayButtonsSeries("Unlock Levels", StoreButton.Instance.GetButtonsById(new List<string>
            {
                SurvivalModeButtonId
            }), seriesInfo, handleTap);
        GUI.EndGroup();


    }

    /// <summary>
    /// Dispatches a buy click by item type. The subscription in Start connects every item to this
    /// method.
    /// </summary>
    void OnBuyButtonClicked(StoreButton button)
    {
        
        switch (button.ButtonType) {
            case StoreMenuButtonType.PowerUp:
                OnUpgradePowerUpButtonClicked(button);
                break;
            case StoreMenuButtonType.Vehicle:
                OnBuyVehicleButtonClicked(button);
                break; 
            case StoreMenuButtonType.Location:
                OnBuyLocationButtonClicked(button);
                break; 
        }
    }

    /// <summary>
    /// One gem payment raises the level by one. For example, at level 0 with price 1000, a
    /// successful charge sets level 1 and stores the next price, PowerUpUpgradePrices[1] = 3000. At
    /// level 4 a payment of 15000 reaches level 5, which marks the item bought and reports its
    /// achievement instead of setting a new price.
    /// </summary>
    void OnUpgradePowerUpButtonClicked(StoreButton button)
    {
        // Guards against a click arriving for a power-up that is already at the maximum level.
        if (button.Level >= MaxPowerUpLevel) {
            return;
        }

        Debug.Log("Distract gems:" + button.BottlesCount);

        // A false result from TakeBottleLikeGameCoins leaves the level, price and flags unchanged
        // and only shows the dialog.
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount)) {
            button.Level++;
            PlayerPrefs.SetInt(button.Id + LevelPlayerPrefsPrefix, button.Level);
            // Applies the new level to the power-up's duration right away.
            PowerUp.SetPowerUpDurationTimeForPowerUpType(button.PowerUpType, button.Level);
            if (button.Level >= MaxPowerUpLevel) {
                MarkItemAsBought(button);
                ReportButtonAchievement(button);
            }
            else {
                // The new level indexes the price table, so after reaching level 3 the next price
                // is PowerUpUpgradePrices[3] = 10000.
                button.BottlesCount = PowerUpUpgradePrices[button.Level];
                PlayerPrefs.SetInt(button.Id + BottlesCountPlayerPrefsPrefix, button.BottlesCount);
            }
        }
        else {
            GetComponent<MenuScreen>().ShowDialog("Get Gems", "Sorry, you have too few gems to purchase the item.",
                MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
        }
    }

    /// <summary>
    /// Items with a null AchievementId, such as The Fat Dragon and Survival Mode, report nothing.
    /// </summary>
    static void ReportButtonAchievement(StoreButton button)
    {
        if (button.AchievementId != null) {
            AchievementsController.ReportAchievement(button.AchievementId);
        }
    }

    /// <summary>
    /// A successful vehicle purchase also equips the vehicle right away, so its row shows "Active".
    /// </summary>
    void OnBuyVehicleButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount)) {
            MarkItemAsBought(button);
            SelectPlayerVehicle(button);
            ReportButtonAchievement(button);
        } else {
            GetComponent<MenuScreen>().ShowDialog("Get Gems", "Sorry, you have too few gems to purchase the item.",
                MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
        }
    }

    /// <summary>
    /// Buying the location only sets its bought flag; unlike a vehicle, nothing is selected or
    /// equipped.
    /// </summary>
    void OnBuyLocationButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount)) {
            MarkItemAsBought(button);
        }
        else {
            GetComponent<MenuScreen>().ShowDialog("Get Gems", "Sorry, you have too few gems to purchase the item.",
                MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
        }
    }

    /// <summary>
    /// Only vehicles can be equipped, so tapping a bought power-up or the location changes nothing.
    /// </summary>
    static void OnStoreItemSelected(StoreButton button)
    {
        if (button.ButtonType == StoreMenuButtonType.Vehicle) {
            SelectPlayerVehicle(button);
        } else {
            return;
        }
    }

    /// <summary>
    /// Sets the bought flag both in memory and in PlayerPrefs, then clears any checked row so the
    /// expanded layout closes.
    /// </summary>
    static void MarkItemAsBought(StoreButton button)
    {
        button.IsBought = true;
        PlayerPrefs.SetInt(button.Id + IsBoughtPlayerPrefsPostfix, 1);
        StoreButton.Instance.UncheckAll();
    }

    /// <summary>
    /// Persists the vehicle as its enum int, then clears IsSelected on the others before setting
    /// this one, so only one row shows "Active".
    /// </summary>
    static void SelectPlayerVehicle(StoreButton button)
    {
        PlayerPrefs.SetInt(PlayerVehicleKey, (int)button.PlayerVehicle);
        StoreButton.Instance.UnselectAll();
        button.IsSelected = true;
    }

    void BuyBottles(string prod_id)
    {
    }

    /// <summary>
    /// Adds the given number of gems to the total through StatsController.
    /// </summary>
    static void AddBottlesToTotalBottlesCount(int addBottleCount)
    {
        StatsController.Instance.BuyBottleOnStore(addBottleCount);
    }
}
