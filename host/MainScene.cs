/*
 * Builds the whole game scene in code. It creates the controllers and property holders as plain
 * objects and fills their fields with fixed tuning numbers. Obstacle, pickup, vehicle, building,
 * terrain and effect templates are turned into prefabs through EnginePlayer.MakePrefab, and the
 * controllers get those prefabs. Build is the entry point: it creates everything in a fixed order,
 * hands the GameController and PersonController it made to BuildCanvas, then calls
 * BuildUIController. Item, Arc and Trigger place every road trigger on one lane rule: lane n is
 * centred at x = n * StripeWidth, so lanes -1, 0 and 1 sit at -3, 0 and 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Env = BuildingsController.Environment.EnvironmentType;
using Type = Obstacle.ObstacleType;
using Width = Obstacle.ObstacleWidth;
using Way = Obstacle.ObstacleAvoidWay;

/// <summary>
/// The game scene (build index 7). Objects are created in script execution order: GameController
/// first (its Start runs the first Restart), then the pool, the property holders, the obstacle,
/// building and terrain controllers (which register their prototypes with the pool), then the rest.
/// Geometry: lanes 3 apart; the player rests at (0, 4, 0) with its box 1.25..3.75 high; road parts
/// are 4 long from z -2 on; obstacle triggers stand 0..3 high on the part's start, pickups hang at
/// the player's height.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Lane spacing. The three lanes centred at -3, 0 and 3 span x -4.5..4.5, and the all-lane
    /// trigger width 3 * StripeWidth = 9 covers exactly that span.
    /// </summary>
    const float StripeWidth = 3;
    // Also given to PersonController itself: obstacles are planned before its Start copies them.
    const float MinSpeed = 20, MaxSpeed = 40, SpeedTime = 120;
    /// <summary>
    /// Used twice: as the PersonStart point's position, and subtracted from the camera start to get
    /// the following camera's offset under the player.
    /// </summary>
    static readonly Vector3 PlayerStart = new Vector3(0, 4, 0);

    /// <summary>
    /// Each Make.Obj call creates its object as it runs, so the statement order below is the
    /// creation order. The pool must come before the obstacle, building and terrain controllers
    /// that register prototypes with it, and the property holders must come before the code that
    /// fills them.
    /// </summary>
    public static void Build()
    {
        var game = Make.Obj("GameController").AddComponent<GameController>();
        // The pool starts with an empty element list. Its entries come from the controllers'
        // registration, not from this builder.
        Make.Obj("ObjectsPool").AddComponent<ObjectsPool>().elements = new List<ObjectsPool.PoolElement>();

        // All six property components share one "Properties" object. CameraStart and PersonStart
        // are made as its children further down.
        var props = Make.Obj("Properties");
        var hidrances = props.AddComponent<HidrancesProperties>();
        var items = props.AddComponent<ItemsProperties>();
        var speed = props.AddComponent<SpeedProperties>();
        var sounds = props.AddComponent<SoundsProperties>();
        var characters = props.AddComponent<CharactersProperties>();
        var skyboxes = props.AddComponent<SkyboxesProperties>();

        Make.Obj("ObstaclesController").AddComponent<ObstaclesController>().startAtPart = 40;
        var buildings = Make.Obj("BuildingsController").AddComponent<BuildingsController>();
        var terrainObject = Make.Obj("TerrainController");
        // Its z of -2 matches where the 4-long road parts begin, so part k covers z -2 + 4k to 2 +
        // 4k.
        terrainObject.transform.position = new Vector3(0, 0, -2);
        var terrain = terrainObject.AddComponent<TerrainController>();
        var input = Make.Obj("InputController").AddComponent<InputController>();

        // Obstacles: triggers 0..3 high; one-stripe ones a lane wide, the others all three lanes
        // or the lanes an arc blocks (its free lane stays open).
        var oneLane = new Vector3(2, 3, 1);
        // Nine wide (three lanes of 3), 3 high and 1 deep. The one-lane box is 2 wide, which
        // leaves a 1-unit gap to the next lane's box.
        var allLanes = new Vector3(3 * StripeWidth, 3, 1);
        // With a 3-high box, a centre raised 1.5 puts the trigger from 0 to 3 above the part, as
        // the summary states.
        var ground = new Vector3(0, 1.5f, 0);
        // The dragon is built outside the list so DragonController can be added before it joins.
        // It lists only Mountains, so it has no Road entry.
        var dragon = Item("Dragon", Type.Dragon, Width.OneStripe, Way.Aside, 1, ground, oneLane, Env.Mountains);
        dragon.gameObject.AddComponent<DragonController>();
        // The fire blocks all three lanes and is marked to be avoided by going down. It is kept in
        // a variable for the same reason as the dragon.
        var fire = Item("DragonsFire", Type.DragonsFire, Width.AllStripes, Way.Down, 1, ground, allLanes, Env.Mountains);
        fire.gameObject.AddComponent<DragonsFireController>();
        // The bridge's lenght of 12 equals three 4-long road parts. Its single trigger is still
        // the standard 1-deep all-lane box.
        var bridge = Item("Bridge", Type.Bridge, Width.AllStripes, Way.Down, 1, ground, allLanes, Env.Road);
        bridge.lenght = 12;
        // Arc's third argument is the frequency and the rest are the blocked lanes. The plain Arc
        // gets boxes for all three lanes, and the free one is hidden when it is placed. The
        // frequency-0 tutorial arcs get only the two lanes they block. For example, ArcLeft lists
        // 0 and 1, so it has box2 and box3, and lane -1 stays open.
        hidrances.obstacles = new List<Obstacle>
        {
            Item("Barrier", Type.Obstacle, Width.OneStripe, Way.Aside, 1, ground, oneLane, Env.Road, Env.Mountains),
            Item("Lanterns", Type.ArcLanterns, Width.AllStripes, Way.Up, 1, ground, allLanes, Env.Road, Env.Mountains),
            bridge,
            Arc("Arc", Type.Arc, 1, -1, 0, 1),
            // For the tutorial only (no environment): the lane named stays free.
            Arc("ArcLeft", Type.ArcLeft, 0, 0, 1),
            Arc("ArcMiddle", Type.ArcMiddle, 0, -1, 1),
            Arc("ArcRight", Type.ArcRight, 0, -1, 0),
            dragon,
            fire,
        };
        // Prefabs are made only after every extra component is added, so each template is stored
        // complete, including DragonController and DragonsFireController.
        foreach (var obstacle in hidrances.obstacles)
            EnginePlayer.MakePrefab(obstacle.gameObject);

        // Pickups hang at the player's height: their box meets the player's only in its lane.
        var hanging = new Vector3(0, -1.5f, 0);
        // The pickup box is 1.5 wide against lanes 3 apart, so neighbouring pickups' boxes sit 1.5
        // apart: half-widths 0.75 + 0.75 out of 3.
        var pickup = new Vector3(1.5f, 1.5f, 1);
        items.obstacles = new List<Obstacle>();
        // Every pickup is a one-stripe item with AvoidWay None and no environment arguments, so
        // its environment list is empty.
        foreach (var type in new[] { Type.Alcohol, Type.Claw, Type.WineBooster, Type.GoldenStaff, Type.Portal, Type.PortalEnd })
        {
            // Only Alcohol is renamed, to "Bottle". Every other pickup object is named after its
            // type, for example "GoldenStaff" or "PortalEnd".
            var item = Item(type == Type.Alcohol ? "Bottle" : type.ToString(), type, Width.OneStripe, Way.None, 1, hanging, pickup);
            // Set after Item returns. Item never sets Position, so road obstacles keep whatever
            // default Obstacle gives them.
            item.Position = Obstacle.ObstaclePosition.CharacterLevel;
            items.obstacles.Add(item);
            EnginePlayer.MakePrefab(item.gameObject);
        }

        // The same three constants go to the player at the end of Build, so both objects see
        // identical speeds: 20 to 40 over 120.
        speed.forwardMinMovingSpeed = MinSpeed;
        speed.forwardMaxMovingSpeed = MaxSpeed;
        speed.speedIncreasingTime = SpeedTime;
        // Moving up rises 2 and pitches -10 degrees, and moving down drops 1.5 and pitches 10
        // degrees, each over 1.2.
        speed.movingUpTime = 1.2f;
        speed.movingDownTime = 1.2f;
        speed.movingUpAltitude = 2;
        speed.movingDownAltitude = -1.5f;
        speed.movingUpXRotation = -10;
        speed.movingDownXRotation = 10;
        speed.cameraDeltaY = -7;
        // CameraStart is at (0, 9, -12), which is 5 above and 12 behind PlayerStart (0, 4, 0).
        speed.CameraTransform = Point("CameraStart", props, new Vector3(0, 9, -12));
        // A positive X rotation of 15 degrees tilts the camera down towards the road.
        speed.CameraTransform.rotation = Quaternion.Euler(15, 0, 0);
        speed.PersonTransform = Point("PersonStart", props, PlayerStart);
        // Both frequencies start at 0.1, which lies inside both ranges: 0.07..0.25 for obstacles
        // and 0.05..0.5 for double stripes. Each has its own change coefficient, 1.01 and 1.02.
        speed.obstaclesFreqFrequence = 0.1f;
        speed.obstaclesFreqMin = 0.07f;
        speed.obstaclesFreqMax = 0.25f;
        speed.obstaclesFreqChangeCoefficient = 1.01f;
        speed.doubleStripeFreqFrequence = 0.1f;
        speed.doubleStripeFreqMin = 0.05f;
        speed.doubleStripeFreqMax = 0.5f;
        speed.doubleStripeFreqChangeCoefficient = 1.02f;

        // Every clip is looked up by name through Make.Clip. Unlike the gameplay UI clips made
        // later, these are stored on SoundsProperties.
        sounds.sceneMusicNormal = Make.Clip("MusicNormal");
        sounds.sceneMusicSurvival = Make.Clip("MusicSurvival");
        sounds.buttonsSound = Make.Clip("Button");
        sounds.highscoreSound = Make.Clip("Highscore");
        sounds.magnetSound = Make.Clip("Magnet");
        sounds.tigerPowerSound = Make.Clip("TigerPower");
        sounds.bottleHugeSound = Make.Clip("BottleHuge");
        sounds.roosterSound = Make.Clip("Rooster");
        sounds.rebirthAudio = Make.Clip("Rebirth");

        // The vehicles in PlayerVehicle order; GameController takes the rooster from the same list.
        characters.TheFatDragonAnimation = Vehicle("TheFatDragon");
        characters.HoverBoardAnimation = Vehicle("HoverBoard");
        characters.StolenCapeAnimation = Vehicle("StolenCape");
        characters.UFOFromPlutoAnimation = Vehicle("UFOFromPluto");
        characters.Item5Animation = Vehicle("Item5");
        characters.Item6Animation = Vehicle("Item6");
        characters.Item7Animation = Vehicle("Item7");
        // Stores the fall shift range as 2 to 5.
        characters.MinFallShifted = 2;
        characters.MaxFallShifted = 5;

        // One Material object is assigned to both SkyboxesProperties and GameController, so a
        // change through either reference shows in both.
        skyboxes.survivalSkybox = SkyMaterial("SkyboxSurvival");
        // The normal skybox gets its own separately made material.
        game.normalSkybox = SkyMaterial("SkyboxNormal");
        game.survivalSkybox = skyboxes.survivalSkybox;
        game.timeScale = 1.8f;

        // Road is given 2 blocks and Mountains 1. Obstacles are matched to these types through
        // their environmentTypes lists above.
        buildings.environments = new List<BuildingsController.Environment>
        {
            new BuildingsController.Environment { type = Env.Road, blocks = 2 },
            new BuildingsController.Environment { type = Env.Mountains, blocks = 1 },
        };
        // Stores a block length of 200 and a plan distance of 60.
        buildings.blockLength = 200;
        buildings.planDistance = 60;
        // Both buildings get distance 12 from MakeBuilding. They differ in type and in length, 8
        // for House and 12 for Rock.
        buildings.buildings = new List<Building>
        {
            MakeBuilding("House", Building.BuildingType.Roadside, 8),
            MakeBuilding("Rock", Building.BuildingType.Mountain, 12),
        };

        // The floor is 1 deep under the road: PersonController's downward ray starts 3 below the
        // person, which is under the road's surface while it ducks.
        var part = new GameObject("TerrainPart");
        // TerrainPart, Floor and the box all sit on one object, and that object becomes the
        // terrain prefab.
        part.AddComponent<TerrainPart>();
        part.AddComponent<Floor>();
        var floor = part.AddComponent<BoxCollider>();
        // Centre y -0.5 with height 1 puts the floor from 0 down to -1. Centre z 2 with depth 4
        // covers 0..4, one full part from its origin. Width 30 (-15..15) is far wider than the
        // three lanes.
        floor.center = new Vector3(0, -0.5f, 2);
        floor.size = new Vector3(30, 1, 4);
        // Each part is 4 long, so 30 parts ahead reach 120 units in front and 3 behind keep 12
        // units.
        terrain.terrainPart = EnginePlayer.MakePrefab(part).transform;
        terrain.partsAhead = 30;
        terrain.partsBehind = 3;

        // The player: built at the origin, moved to its start once its children are in place.
        var playerObject = Make.Obj("Player");
        // The "Player" tag lets other code find this object by tag.
        playerObject.tag = "Player";
        // ResettableObject goes on the player root, the Person child and the following camera, but
        // not on the person camera.
        playerObject.AddComponent<ResettableObject>();
        var player = playerObject.AddComponent<PersonController>();
        // The hierarchy is Player / Person / Character, with Holder and SpecialEffects under
        // Character. PersonController is given the Person transform further down.
        var person = Make.Obj("Person", playerObject);
        person.AddComponent<ResettableObject>();
        var character = Make.Obj("Character", person);
        Make.Obj("Holder", character);
        var effects = Make.Obj("SpecialEffects", character);
        // The three effects are hidden children of SpecialEffects. RebirthEffect is instead a
        // separate prefab whose transform is stored.
        player.specialEffects = new PersonController.SpecialEffectsInfo
        {
            MagnetEffect = Make.Hidden("MagnetEffect", effects).AddComponent<SpecialEffect>(),
            ShieldEffect = Make.Hidden("ShieldEffect", effects).AddComponent<SpecialEffect>(),
            WineBoosterEffect = Make.Hidden("WineBoosterEffect", effects).AddComponent<SpecialEffect>(),
            RebirthEffect = EnginePlayer.MakePrefab(new GameObject("RebirthEffect")).transform,
        };
        var following = Make.Obj("FollowingCamera", playerObject);
        // The player is still at the origin here, so the local position (0, 9, -12) - (0, 4, 0) =
        // (0, 5, -12) is also the camera's world offset from the player.
        following.transform.localPosition = speed.CameraTransform.position - PlayerStart;
        following.transform.rotation = speed.CameraTransform.rotation;
        // The Camera component stored here sits on the same object as the ResettableObject and
        // CameraController added next.
        player.followingCamera = following.AddComponent<Camera>();
        following.AddComponent<ResettableObject>();
        following.AddComponent<CameraController>();
        player.personCamera = Make.Obj("PersonCamera", playerObject).AddComponent<Camera>();
        // Moving the root last carries every child along. The camera ends at world (0, 9, -12),
        // the same spot as CameraStart.
        playerObject.transform.position = PlayerStart;

        player.gameController = game;
        player.person = person.transform;
        player.inputController = input;
        player.terrainController = terrain;
        player.forwardMinMovingSpeed = MinSpeed;
        player.forwardMaxMovingSpeed = MaxSpeed;
        player.speedIncreasingTime = SpeedTime;
        // The player moves between lanes at speed 4.
        player.asideMovingSpeed = 4;
        // A stripe width of 3 with stripes -1..1 gives the same three lanes that the triggers were
        // built around.
        player.stripeWidth = StripeWidth;
        player.minStripe = -1;
        player.maxStripe = 1;
        player.followingCameraCoeficient = 0.5f;
        player.collideRadius = 1;
        player.alcoholDecSpeed = 5;
        player.followingCameraSmoothRate = 5;
        player.bridgeCameraAltitude = 2;
        player.bridgeCameraRotation = 10;
        // The alcohol readout is a GUIText on its own root object.
        player.alcoholText = Make.Obj("AlcoholText").AddComponent<GUIText>();
        // The flash starts hidden. Only its transform is handed to the player.
        var flash = Make.Hidden("Flash");
        flash.AddComponent<GUITexture>().texture = Make.Tex("flash");
        player.flashTexture = flash.transform;

        // The countdown texture is created disabled, and GameController holds the reference.
        var countdown = Make.Obj("CountdownTexture").AddComponent<GUITexture>();
        countdown.texture = Make.Tex("countdown");
        countdown.enabled = false;
        game.countdownTexture = countdown;

        // Five numbered bottle clips, Bottle1..Bottle5, go into one array in that order.
        Make.Obj("BottlesSounds").AddComponent<BottlesSoundsController>().sounds = new[]
        {
            Make.Clip("Bottle1"), Make.Clip("Bottle2"), Make.Clip("Bottle3"), Make.Clip("Bottle4"), Make.Clip("Bottle5"),
        };

        var highscore = Make.Obj("NewHighscore");
        // This root object carries a GUITexture showing "new-highscore" and the NewHighscore
        // script.
        highscore.transform.position = new Vector3(-1, 0.8f, 0);
        highscore.AddComponent<GUITexture>().texture = Make.Tex("new-highscore");
        highscore.AddComponent<NewHighscore>();

        // The canvas is built after the player because GamePlayUI keeps a reference to it. The
        // IMGUI layer is built last.
        BuildCanvas(game, player);
        BuildUIController();
    }

    /// <summary>The uGUI canvas: GamePlayUI's panels (its buttons call methods on "Canvas"), the
    /// HUD texts GameController writes, the tutorial hints and the Facebook share button.</summary>
    static void BuildCanvas(GameController game, PersonController player)
    {
        // The "Canvas" tag is set on the object that also holds GamePlayUI and an AudioSource.
        var canvas = Make.Obj("Canvas");
        canvas.tag = "Canvas";
        canvas.AddComponent<AudioSource>();
        var ui = canvas.AddComponent<GamePlayUI>();
        ui.pc = player;
        // The gameplay and panel music clips are stored on GamePlayUI, separate from the
        // SoundsProperties clips.
        ui.GamePlayBGMClip = Make.Clip("GamePlayMusic");
        ui.OptionsPanelClip = Make.Clip("PanelMusic");

        // The HUD panel is both GamePlayUI's gamePlayPanel and the parent of the four texts
        // GameController writes.
        var hud = ui.gamePlayPanel = Make.Obj("GamePlayPanel", canvas);
        game.scoreText = Make.Text("Score", hud);
        game.multiplierText = Make.Text("Multiplier", hud);
        game.bottlesText = Make.Text("Bottles", hud);
        game.CountDownText = Make.Text("ResumeCountDown", hud);
        // The four power-up icons are hidden children of the hidden PowerUp background, so nothing
        // in this group shows until the background is activated. The TimerBar Image is an active
        // child of that same background.
        ui.bg = Make.Hidden("PowerUp", hud);
        ui.p1 = Make.Hidden("MagnetIcon", ui.bg);
        ui.p2 = Make.Hidden("ShieldIcon", ui.bg);
        ui.p3 = Make.Hidden("BigBiteIcon", ui.bg);
        ui.p4 = Make.Hidden("WormholeIcon", ui.bg);
        ui.bar = Make.Obj("TimerBar", ui.bg).AddComponent<Image>();

        // The pause panel's text objects reuse the names Score and Multiplier, which also appear
        // on the HUD and the game-over panel.
        ui.pausePanel = Make.Obj("PausePanel", canvas);
        ui.scoreTxt = Make.Text("Score", ui.pausePanel);
        ui.distTxt = Make.Text("Distance", ui.pausePanel);
        ui.goldTxt = Make.Text("Gold", ui.pausePanel);
        ui.multiTxt = Make.Text("Multiplier", ui.pausePanel);

        // Both confirmations start hidden under the same decision panel, and each has a fixed
        // message text.
        ui.wiseDicPanel = Make.Obj("WiseDecisionPanel", canvas);
        ui.NGPaused = Make.Hidden("NewGameConfirm", ui.wiseDicPanel);
        Make.Text("Message", ui.NGPaused, "Start a new game? Your progress would be lost.");
        ui.MMPaused = Make.Hidden("MainMenuConfirm", ui.wiseDicPanel);
        Make.Text("Message", ui.MMPaused, "Return to the main menu? Your progress would be lost.");

        ui.saveMePanel = Make.Obj("SaveMePanel", canvas);
        ui.countDownText = Make.Text("SaveMeCountDown", ui.saveMePanel);
        // The DailyGoal bar holds the Progress Image and the two date texts.
        ui.progressBar = Make.Obj("DailyGoal", ui.saveMePanel);
        ui.pro = Make.Obj("Progress", ui.progressBar).AddComponent<Image>();
        ui.lastDate = Make.Text("LastDate", ui.progressBar);
        ui.todDate = Make.Text("TodayDate", ui.progressBar);
        // CongPanel and NotEnoughGold start hidden inside the save-me panel, each with its own
        // text.
        ui.congPanel = Make.Hidden("CongPanel", ui.saveMePanel);
        ui.CongText = Make.Text("CongText", ui.congPanel);
        ui.notEnoughGold = Make.Hidden("NotEnoughGold", ui.saveMePanel);
        ui.notEnoughText = Make.Text("NotEnoughText", ui.notEnoughGold);

        ui.gameOverPanel = Make.Obj("GameOverPanel", canvas);
        ui.sayThisText = Make.Text("SayThis", ui.gameOverPanel);
        ui.scoreFinalTxt = Make.Text("Score", ui.gameOverPanel);
        ui.distFinalTxt = Make.Text("Distance", ui.gameOverPanel);
        ui.goldFinalTxt = Make.Text("Gold", ui.gameOverPanel);
        ui.multiFinalTxt = Make.Text("Multiplier", ui.gameOverPanel);
        // The share button carries FaceBookShareScriptLanbeVan and is labelled "Share".
        Make.Button("FacebookButton", ui.gameOverPanel, "Share").AddComponent<FaceBookShareScriptLanbeVan>();

        var tutorial = Make.Obj("Tutorial", canvas).AddComponent<TutorialS>();
        // The tutorial gets 19 hidden hints. Slot i holds "Hint" + (i + 1), so TutImg[0] is Hint1
        // and TutImg[18] is Hint19.
        tutorial.TutImg = new GameObject[19];
        for (int i = 0; i < tutorial.TutImg.Length; i++)
            tutorial.TutImg[i] = Make.Hidden("Hint" + (i + 1), tutorial.gameObject);
    }

    /// <summary>
    /// The older IMGUI layer. Rects are in Tools' design units: 320 down the screen, x from its
    /// centre (180 across a 1080x1920 phone). Pause: stats at 40-120, Resume / New Game / Main Menu
    /// at 140, 180, 220; the confirmation's Yes / No come at 300. Death screen: text 25-50, score
    /// 55-90, stats 95-145, Play Again / Main Menu at 155 and 195, share icons at 240.
    /// </summary>
    static void BuildUIController()
    {
        var go = Make.Obj("UIController");
        var ui = go.AddComponent<UIController>();
        ui.inGameSkin = Make.InGameSkin();
        ui.menuSkin = Make.MenuSkin();
        ui.goldenStaffIcon = Make.Tex("icon-golden-staff");
        ui.wormholeIcon = Make.Tex("icon-wormhole");
        ui.wineBoosterIcon = Make.Tex("icon-megabottle");
        ui.tigerClawIcon = Make.Tex("icon-lion");
        ui.bottleIcon = Make.Tex("icon-survival");
        // The power-up icon and the bottle icon use the same rectangle, 30 square at (-70, 5).
        ui.powerUpIconRect = new Rect(-70, 5, 30, 30);
        ui.bottleIconRect = new Rect(-70, 5, 30, 30);

        var bar = Make.Obj("AlcoholBar", go);
        var background = Make.Obj("Background", bar);
        // The background's world position is the same (0.5, 0.95) as the bar's stored position.
        // The foreground object is left at its default position.
        background.transform.position = new Vector3(0.5f, 0.95f, 0);
        ui.alcoholBar = new UIController.ProgressBar
        {
            position = new Vector3(0.5f, 0.95f, 0),
            width = 0.4f,
            background = background.AddComponent<GUITexture>(),
            foreground = Make.Obj("Foreground", bar).AddComponent<GUITexture>(),
        };
        ui.alcoholBar.background.texture = Make.Tex("bar-background");
        ui.alcoholBar.foreground.texture = Make.Tex("bar-foreground");

        ui.inGameMenu = Make.Obj("InGameMenu", go).transform;
        // Both menus are MenuScreen children of UIController, built the same way apart from their
        // names and headers.
        ui.pausedMenu = Menu("PauseMenu", go, "Paused");
        ui.deathScreenMenu = Menu("DeathScreenMenu", go, "Game Over");

        // With a padding of 20, pause stat rows fall at y 40, 60, 80 and on. Left texts are
        // centred at x -40 and right texts at 40, each 70 wide.
        ui.pauseMenuLeftTextRect = new Rect(-40, 40, 70, 18);
        ui.pauseMenuRightTextRect = new Rect(40, 40, 70, 18);
        ui.pauseMenuTextPadding = 20;
        // Buttons start at y 140 and are 40 apart, giving 140, 180 and 220. Each is 120 by 30.
        ui.pauseButtonsPos = new Vector2(0, 140);
        ui.buttonsSize = new Vector2(120, 30);
        ui.buttonsPaddingY = 40;

        // Death-screen stat rows start at 95 with a padding of 17, below the 25-high text at 25
        // and the 35-high score at 55.
        ui.deathScreenTextRect = new Rect(0, 25, 170, 25);
        ui.deathScreenScoreRect = new Rect(0, 55, 170, 35);
        ui.deathScreenLeftTextRect = new Rect(-40, 95, 70, 16);
        ui.deathScreenRightTextRect = new Rect(40, 95, 70, 16);
        ui.deathScreenTextPadding = 17;
        ui.deathScreenTextFont = Make.Font("death-font");
        ui.deathScreenScoreFont = Make.Font("score-font");
        // Rightfont loads the same "score-font" as the death-screen score.
        ui.Rightfont = Make.Font("score-font");
        // The two share icons are 40 square at y 240, centred 30 left and 30 right of the middle.
        ui.deathScreenTwitterRect = new Rect(-30, 240, 40, 40);
        ui.deathScreenFacebookRect = new Rect(30, 240, 40, 40);
        ui.deathScreenTwitterButton = Make.Tex("twitter-button");
        ui.deathScreenFacebookButton = Make.Tex("facebook-button");
    }

    /// <summary>
    /// Each call makes a new MenuScreen with its own skin and background. The header sits at (0.5,
    /// 0.93) with the given text, there are no clouds, and scroll smoothness is 4. The screen's
    /// transform is returned.
    /// </summary>
    static Transform Menu(string name, GameObject parent, string header)
    {
        var screen = Make.Obj(name, parent).AddComponent<MenuScreen>();
        screen.menuSkin = Make.MenuSkin();
        screen.background = Make.Tex("menu-background");
        screen.header = new MenuScreen.MenuText { font = Make.Font("menu-font"), position = new Vector2(0.5f, 0.93f), text = header };
        screen.clouds = new List<MenuScreen.MenuCloud>();
        screen.scrollSmoothness = 4;
        return screen.transform;
    }

    /// <summary>A road item with one trigger box (made a prefab by the caller).</summary>
    static Obstacle Item(string name, Type type, Width width, Way way, float frequency, Vector3 at, Vector3 size, params Env[] environments)
    {
        // Each call creates a new root object with one child named "Trigger". With no environment
        // arguments, the environment list is empty.
        var obstacle = new GameObject(name).AddComponent<Obstacle>();
        obstacle.Type = type;
        obstacle.Width = width;
        obstacle.AvoidWay = way;
        obstacle.Frequency = frequency;
        obstacle.environmentTypes = new List<Env>(environments);
        Trigger("Trigger", obstacle.gameObject, at, size);
        return obstacle;
    }

    /// <summary>An all-stripe arc: ModelHolder/box{lane+2} (a lane's trigger) and plane0{lane+2}
    /// for each blocked lane. An Aside Arc hides the free lane's box when placed.</summary>
    static Obstacle Arc(string name, Type type, float frequency, params int[] lanes)
    {
        var obstacle = new GameObject(name).AddComponent<Obstacle>();
        obstacle.Type = type;
        obstacle.Width = Width.AllStripes;
        obstacle.AvoidWay = Way.Aside;
        obstacle.Frequency = frequency;
        // A positive frequency puts the arc on Road only. The frequency-0 tutorial arcs get an
        // empty list.
        obstacle.environmentTypes = frequency > 0 ? new List<Env> { Env.Road } : new List<Env>();
        var holder = Make.Obj("ModelHolder", obstacle.gameObject);
        foreach (int lane in lanes)
        {
            // The name offset maps lane -1 to box1, lane 0 to box2 and lane 1 to box3. Each box is
            // centred at x = lane * 3, is one lane wide and is 3 high from the ground.
            Trigger("box" + (lane + 2), holder, new Vector3(lane * StripeWidth, 1.5f, 0), new Vector3(StripeWidth, 3, 1));
            // Each blocked lane also gets an empty plane object under the same numbering, for
            // example plane01 for lane -1.
            Make.Obj("plane0" + (lane + 2), holder);
        }
        return obstacle;
    }

    static void Trigger(string name, GameObject parent, Vector3 at, Vector3 size)
    {
        // The trigger is a child, so its localPosition sets the box's centre relative to the item,
        // and the collider keeps its own centre at zero.
        var go = Make.Obj(name, parent);
        go.transform.localPosition = at;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
    }

    /// <summary>
    /// A vehicle model: root (CheckChar) / ModelHolder / InnerHolder (Animation) with child 0 the
    /// character slots and child 1 the body's Renderer (PersonController.CharacterRenderer).
    /// </summary>
    static GameObject Vehicle(string name)
    {
        // The vehicle's hierarchy is built under one root, and the whole root is turned into a
        // prefab at the end.
        var root = new GameObject(name);
        var inner = Make.Obj("InnerHolder", Make.Obj("ModelHolder", root));
        inner.AddComponent<Animation>();
        var slots = Make.Obj("Characters", inner);
        // Body is made after Characters, which keeps Characters as child 0 and Body as child 1 of
        // InnerHolder.
        Make.Obj("Body", inner).AddComponent<Renderer>();
        var check = root.AddComponent<CheckChar>();
        check.Name = name;
        // The character ids of the Store, in PlayerChar order.
        var ids = new[] { "LanbeVan", "Runner", "Ninja", "Pirate", "Robot" };
        check.charac = new GameObject[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            check.charac[i] = Make.Obj(ids[i], slots);
            check.charac[i].AddComponent<Renderer>();
        }
        // What is returned is the result of MakePrefab, not the root object itself.
        return EnginePlayer.MakePrefab(root);
    }

    static Building MakeBuilding(string name, Building.BuildingType type, float length)
    {
        var building = new GameObject(name).AddComponent<Building>();
        building.buildingType = type;
        // Every building gets distance 12 whatever its type.
        building.distance = 12;
        building.length = length;
        EnginePlayer.MakePrefab(building.gameObject);
        return building;
    }

    static Transform Point(string name, GameObject parent, Vector3 position)
    {
        var t = Make.Obj(name, parent).transform;
        t.position = position;
        return t;
    }

    /// <summary>A blank material: the stand-in has no public Material constructor and Resources no
    /// .mat placeholder, so one is taken from a renderer on an object kept out of the scene.</summary>
    static Material SkyMaterial(string name)
    {
        // The Material comes from a renderer added to a prefab object, so the object is never part
        // of the scene.
        var material = EnginePlayer.MakePrefab(new GameObject(name)).AddComponent<Renderer>().material;
        // Naming the material gives the two sky materials distinct names.
        material.name = name;
        return material;
    }
}
