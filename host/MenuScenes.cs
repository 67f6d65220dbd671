/*
 * Builds the menu scenes' object trees. Each public method creates a canvas and the UI elements
 * one script reads, adds that script, and assigns those elements to its fields. FirstLoad also
 * makes the persistent sound controller. Store is the largest: it fills Store and its StoreUpgrade
 * panel from shared static tables, so the id, name, model and price arrays stay index-aligned.
 * Index 0 is the free starter and index i prices from Prices[i - 1].
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for the uGUI menu scenes. A button's OnClick is a method on the object holding the
/// scene's script (e.g. `call MainMenu PlayButton`), so buttons themselves are not built unless a
/// script shows or hides them.
/// </summary>
public static class MenuScenes
{
    public static void FirstLoad()
    {
        // Survives every load (DontDestroyOnLoad in its Awake); OptionsScene finds it by this tag.
        var sound = Make.Obj("SoundController");
        // The tag is set before SoundsController is added, so the object already carries it when
        // that script runs.
        sound.tag = "SoundController";
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundsController>().MenuBgMusicClip = Make.Clip("MenuMusic");

        var canvas = Make.Obj("Canvas");
        var loadText = Make.Text("LoadText", canvas);
        // The load text exists before FirstLoad is added and is handed to it straight away.
        Make.Obj("FirstLoad").AddComponent<FirstLoad>().LoadText = loadText;
    }

    public static void Second()
    {
        Make.Obj("Second").AddComponent<Second>();
    }

    public static void MainMenu()
    {
        var canvas = Make.Obj("Canvas");
        var pan = Make.Obj("LinkPanel", canvas);
        var s11 = Make.Text("LinkText", pan);

        // The link panel and its text are made first, then given to MainMenu as pan and s11.
        var menu = Make.Obj("MainMenu").AddComponent<MainMenu>();
        menu.pan = pan;
        menu.s11 = s11;
    }

    public static void GameMode()
    {
        var canvas = Make.Obj("Canvas");
        var loading = Make.Obj("LoadingPanel", canvas);
        Make.Text("LoadingText", loading, "Loading...");
        // The loading panel and its "Loading..." text are made first and given to GameMode.
        Make.Obj("GameMode").AddComponent<GameMode>().LoadingPanel = loading;
    }

    public static void Options()
    {
        var canvas = Make.Obj("Canvas");
        // Both tutorial buttons are created, and OptionsScene holds both.
        var on = Make.Button("TutorialModeOnButton", canvas, "Tutorial On");
        var off = Make.Button("TutorialModeOffButton", canvas, "Tutorial Off");
        var music = Make.Slider("MusicBar", canvas);
        var sound = Make.Slider("SoundBar", canvas);

        var options = Make.Obj("Options").AddComponent<OptionsScene>();
        options.TutorialModeOnButton = on;
        options.TutorialModeOffButton = off;
        options.musicBar = music;
        options.soundBar = sound;
        // The sliders' OnValueChanged, as wired in the editor.
        music.onValueChanged.AddListener(v => options.MusicOrSoundValChanged(true));
        // The listener ignores the slider value v. It passes true for the music bar and false for
        // the sound bar, so the script reads the values from the sliders itself.
        sound.onValueChanged.AddListener(v => options.MusicOrSoundValChanged(false));
    }

    public static void Standings()
    {
        var canvas = Make.Obj("Canvas");
        var standings = Make.Obj("Standings").AddComponent<Standings>();
        // Six value texts sit directly on the canvas, one per statistic.
        standings.HighScoreVal = Make.Text("HighScoreVal", canvas);
        standings.LongestFlyVal = Make.Text("LongestFlyVal", canvas);
        standings.MaxGemsVal = Make.Text("MaxGemsVal", canvas);
        standings.TotalGamesVal = Make.Text("TotalGamesVal", canvas);
        standings.TotalDistanceVal = Make.Text("TotalDistanceVal", canvas);
        standings.TotalGemsVal = Make.Text("TotalGemsVal", canvas);
    }

    // Store lists: ids, names and prices of the vehicles come from StoreMenuController (Item6 and
    // Item7 have none there); the starter character's id is MainMenu's "LanbeVan". One CostInt
    // list prices index i (from 1) of both lists.
    static readonly string[] VehicleIds = { "TheFatDragon", "HoverBoard", "StolenCape", "UFOFromPluto", "Item5", "Item6", "Item7" };
    /// <summary>
    /// These are display names index-aligned with VehicleIds. For example, HoverBoard is shown as
    /// "BMX".
    /// </summary>
    static readonly string[] VehicleNames = { "The Fat Dragon", "BMX", "Stolen Cape", "UFO", "Item5", "Item6", "Item7" };
    static readonly string[] CharIds = { "LanbeVan", "Runner", "Ninja", "Pirate", "Robot" };
    /// <summary>
    /// There are six prices for indices 1..6. Vehicles use all of them, with Item7 at 60000. The
    /// five characters use only the first four, with Robot at 45000.
    /// </summary>
    static readonly int[] Prices = { 25000, 30000, 40000, 45000, 55000, 60000 };
    /// <summary>
    /// The number of entries also sets how many level icons Levels makes.
    /// </summary>
    static readonly int[] UpgradePrices = { 1000, 3000, 8000, 10000, 15000 }; // StoreMenuController's ladder

    public static void Store()
    {
        // The Store is created before StoreUpgrade, which reads it.
        var store = Make.Obj("Store").AddComponent<Store>();

        var canvas = Make.Obj("Canvas");
        // StorePanel and CharSelectionPanel start active, while UpgradePanel starts hidden.
        store.StorePanel = Make.Obj("StorePanel", canvas);

        store.CharSelectionPanel = Make.Obj("CharSelectionPanel", canvas);
        var selection = store.CharSelectionPanel;
        // This gold text and the upgrade panel's gold text are collected into store.goldText
        // further down.
        var gold = Make.Text("GoldText", selection);
        store.CharPanel = Make.Obj("CharPanel", selection);
        store.CharNameTxt = Make.Text("CharNameTxt", store.CharPanel);
        store.CharCostTxt = Make.Text("CharCostTxt", store.CharPanel);
        // Each panel gets Buy, Select and Selected buttons, so the script can show whichever fits
        // the item.
        store.ChBuy = Make.Button("ChBuy", store.CharPanel, "Buy");
        store.ChSelect = Make.Button("ChSelect", store.CharPanel, "Select");
        store.ChSelected = Make.Button("ChSelected", store.CharPanel, "Selected");
        store.CarPanel = Make.Obj("CarPanel", selection);
        store.CarNameTxt = Make.Text("CarNameTxt", store.CarPanel);
        store.CarCostTxt = Make.Text("CarCostTxt", store.CarPanel);
        store.carInfoTxt = Make.Text("CarInfoTxt", store.CarPanel);
        store.CaBuy = Make.Button("CaBuy", store.CarPanel, "Buy");
        store.CaSelect = Make.Button("CaSelect", store.CarPanel, "Select");
        store.CaSelected = Make.Button("CaSelected", store.CarPanel, "Selected");
        store.NotEnoughGoldBarz = Make.Obj("NotEnoughGoldBarz", selection);
        Make.Text("Message", store.NotEnoughGoldBarz, "Not enough Gold Barz");

        // Shown by UpgradeButton; StoreUpgrade.OnEnable fills it then.
        store.UpgradePanel = Make.Hidden("UpgradePanel", canvas);
        // StoreUpgrade sits on the hidden panel itself and holds a reference to the Store made
        // above.
        var upgrade = store.UpgradePanel.AddComponent<StoreUpgrade>();
        var upgradeGold = Make.Text("GoldText", store.UpgradePanel);
        upgrade.st = store;
        upgrade.cost = UpgradePrices;
        upgrade.magnetIndex = Levels("MagnetLevels", store.UpgradePanel);
        upgrade.bigBiteIndex = Levels("BigBiteLevels", store.UpgradePanel);
        upgrade.shieldIndex = Levels("ShieldLevels", store.UpgradePanel);
        upgrade.magCost = Make.Text("MagnetCost", store.UpgradePanel);
        upgrade.bigByteCost = Make.Text("BigBiteCost", store.UpgradePanel);
        upgrade.shieldCost = Make.Text("ShieldCost", store.UpgradePanel);
        upgrade.t1 = Make.Button("MagnetBuy", store.UpgradePanel, "Buy");
        upgrade.t2 = Make.Button("BigBiteBuy", store.UpgradePanel, "Buy");
        upgrade.t3 = Make.Button("ShieldBuy", store.UpgradePanel, "Buy");
        upgrade.NotEnoughGoldBarz = Make.Obj("NotEnoughGoldBarz", store.UpgradePanel);
        Make.Text("Message", upgrade.NotEnoughGoldBarz, "Not enough Gold Barz");

        // Both gold labels, the selection panel's and the upgrade panel's, go into one array.
        store.goldText = new[] { gold, upgradeGold };
        store.CostInt = Prices;

        // The models shown while browsing.
        store.CharsFolder = Make.Obj("CharsFolder");
        // The ids double as the display names for characters.
        store.CharId = CharIds;
        store.CharsName = CharIds;
        // The browsing models are named after the ids and kept under the CharsFolder and
        // CarsFolder roots.
        store.Chars = Models(store.CharsFolder, CharIds);
        store.CharsCost = Costs(CharIds.Length);
        store.CarsFolder = Make.Obj("CarsFolder");
        store.vehicleId = VehicleIds;
        store.CarsName = VehicleNames;
        store.Cars = Models(store.CarsFolder, VehicleIds);
        store.CarsCost = Costs(VehicleIds.Length);
    }

    /// <summary>Five level icons (the older store's MaxPowerUpLevel) under a holder.</summary>
    static GameObject[] Levels(string name, GameObject parent)
    {
        var holder = Make.Obj(name, parent);
        // The icon count follows UpgradePrices, which gives 5 icons named Level1..Level5.
        var icons = new GameObject[UpgradePrices.Length];
        for (int i = 0; i < icons.Length; i++)
            icons[i] = Make.Obj("Level" + (i + 1), holder);
        return icons;
    }

    static GameObject[] Models(GameObject folder, string[] names)
    {
        var models = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            models[i] = Make.Obj(names[i], folder);
        return models;
    }

    /// <summary>Price labels matching CostInt: index 0 is the free starter.</summary>
    static string[] Costs(int count)
    {
        var costs = new string[count];
        // Index 0 is always "Free". A count of 0 would throw here, but the callers pass 5 and 7.
        costs[0] = "Free";
        for (int i = 1; i < count; i++)
            costs[i] = string.Format("{0:N0}", Prices[i - 1]);
        return costs;
    }
}
