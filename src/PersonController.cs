/*
 * Drives the player in a lane-based forward runner built on Unity. Each frame it attaches the
 * controller to the terrain part found below the person and advances it at a speed that ramps
 * linearly from a minimum to a maximum. Swipes become lane changes and timed jumps or bends.
 * Hitting an obstacle calls Stop, which either rebirths the player for RebirthTime seconds or ends
 * the game; other triggers collect bottles and power-ups, and running out of alcohol also calls
 * Stop. Awake sets the static Instance, Start loads tuning from property singletons, and Restart
 * must run before Update because it creates the collider list and smoothing unit that Update and
 * the triggers use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PersonController : MonoBehaviour
{
    /// <summary>
    /// The integer saved under the "PlayerVehicle" key is cast to this enum in Restart and also
    /// used as an index into PlayerVehicleLives. Values 0 to 6 have an entry there; None (7) does
    /// not.
    /// </summary>
    public enum PlayerVehicle
    {   
        TheFatDragon,   //#1 - 1hit/3hit -> A:0 A:-3
        HoverBoard,     //#2 - 2hit/7hit -> A:1 A:-6
        StolenCape,     //#3 - 3hit/12hit -> A:-1 A:9
        UFOFromPluto,   //#4 - 4hit/15hit -> A:2 A:-12
        Item5,          
        Item6,
        Item7,
        None
    }

    /// <summary>
    /// Starting lives per vehicle, indexed by the enum's integer value. For example, a saved value
    /// of 2 (StolenCape) starts a run with 3 lives.
    /// </summary>
    public static readonly int[] PlayerVehicleLives = new int[]
    { 
        1, //TheFatDragon
        2, //HoverBoard
        3, //StolenCape
        4, //UFOFromPluto
        5,
        6,
        7
    };

    public static PlayerVehicle Vehicle { get; private set; }
    /// <summary>
    /// Set from PlayerVehicleLives in Restart and lowered by one on each Stop; the run ends when it
    /// reaches 0.
    /// </summary>
    public static int Lives { get; private set; }

	public enum ViewType {
		FirstPerson,
		ThirdPerson
	}
	/// <summary>
	/// Forwards to the singleton's view field, so it can be used only after Awake has assigned
	/// Instance.
	/// </summary>
	public static ViewType PersonView {
		get {
			return Instance.view;
		}
		set {
			Instance.view = value;
		}
	}

    /// <summary>
    /// Holds last frame's IsWormHole value; UpdateWormHole compares the two to detect when a
    /// wormhole starts and when it ends.
    /// </summary>
    public bool IsRooster { get; private set; } 
	
	private ViewType view;
    private GameObject currentCharacter; 

	public GameController gameController;
	public Transform person;
	public Camera followingCamera;
	public Camera personCamera;
	public InputController inputController;
	
	/// <summary>
	/// True while a jump (movingUp) or a bend (movingDown) is in progress; both flags are cleared
	/// together when the motion finishes or is reversed.
	/// </summary>
	private bool IsVerticalMotion { 
		get {
			return movingUp || movingDown;
		}
	}
	
	bool movingUp = false;
	bool movingDown = false;
	
	//Ground
	public TerrainController terrainController;
	
	//Speed
	public float forwardMinMovingSpeed;
	public float forwardMaxMovingSpeed;
	public float speedIncreasingTime;
	public float asideMovingSpeed;
	
	public float stripeWidth;

    public int minStripe;
    public int maxStripe;
    public int CurrentStripe { get; private set; }
	
	public float followingCameraCoeficient;
	
	public float movingUpTime;
	public float movingDownTime;
	public float movingUpAltitude;
	public float movingDownAltitude;
	public float movingUpXRotation;
	public float movingDownXRotation;
	public float collideRadius;
    /// <summary>
    /// Resting world height of Person. UpdateInput copies the current height into it whenever no
    /// vertical motion is running, so jumps and bends return to the height they started from.
    /// UpdateWormHole shifts it by CameraDeltaY in fly mode.
    /// </summary>
    private float stationaryYPos;
    /// <summary>
    /// Person's current x and z combined with the resting height; used to snap Person back after a
    /// wormhole transition.
    /// </summary>
    public Vector3 StationaryPosition { 
        get { return new Vector3(Person.position.x, stationaryYPos, Person.position.z); }
    }
	
	public AudioClip magnetSound;
	public AudioClip tigerPowerSound;
	public AudioClip bottleHugeSound;
	public AudioClip roosterSound;

    public Transform flashTexture;

    [Serializable]
    public class SpecialEffectsInfo
    {
        public SpecialEffect MagnetEffect;
        public SpecialEffect ShieldEffect;
        public SpecialEffect WineBoosterEffect;

        public Transform RebirthEffect;
    }
    public SpecialEffectsInfo specialEffects;

    public float alcoholDecSpeed;
	public GUIText alcoholText;

	private TerrainPart lastTerrainPart = null; //Carefully uses!
	private Vector3 ForwardMovingDirection { get { return transform.forward; } }
	private Vector3 RightMovingDirection { get { return transform.right; } }
    private bool IsRightWall { get { return IsWall(transform.right); } }
    private bool IsLeftWall { get { return IsWall(-transform.right); } }
    private bool IsForwardWall { get { return IsWall(CurrentMovingDirection); } }
	public float Alcohol { get; private set; } 
    private void RefreshAlcohol() { Alcohol = 100; }
	/// <summary>
	/// Casts a ray 80 units straight down from a point 3 units below Person (along Person's own
	/// down axis) and keeps the last floor collider in the returned hit array. Each read has side
	/// effects: it resets terrainPartChanged and updates lastTerrainPart when a different part is
	/// found. If no floor is hit, it returns lastTerrainPart, which stays null until a floor has
	/// been found once.
	/// </summary>
	public TerrainPart CurrentTerrainPart { 
		get { 
            Vector3 dir = Vector3.down;
            Ray r = new Ray(Person.position - Person.up * 3, dir);
            Debug.DrawLine(Person.position - Person.up * 3, Person.position + dir * 80, Color.white);
            TerrainPart currTerrainPart = null;

            var hits = Physics.RaycastAll(r, 80);
            foreach (var h in hits)
            {
                if (Floor.IsFloor(h.collider.gameObject))
                {
                    currTerrainPart = h.collider.GetComponent<TerrainPart>();
                }
            }

            // terrainPartChanged reflects only the most recent read; it is true only when that
            // read found a part different from the stored one.
            terrainPartChanged = false;
            if (currTerrainPart != null)
            {
                if (currTerrainPart != lastTerrainPart)
                {
                    terrainPartChanged = true;
                    lastTerrainPart = currTerrainPart;
                }
            }
            else
            {
                currTerrainPart = lastTerrainPart;
            }

            return currTerrainPart;
		} 
	}
	
    /// <summary>
    /// Local z inside the current part divided by TerrainPart.Length. For example, a local z of 2
    /// with a length of 4 gives 0.5. UpdateMoving uses it to turn by that fraction of the part's
    /// curvature.
    /// </summary>
    public float CurrentTerrainPartPercent {
		get { 
			return (transform.localPosition.z / TerrainPart.Length);
		}
	}
    private bool terrainPartChanged = false;
    /// <summary>
    /// Static and set by Stop once no lives remain; from then on Update only plays the fall.
    /// </summary>
    public static bool stopped = false;
    private BoxCollider boxCollider;
    private Rigidbody rigid;
    public static PersonController Instance;
    private Vector3 followingCameraStartPos;
    private Vector3 followingCameraStartRot;
    private BlinkingRenderer blink;

    [HideInInspector]
    public TerrainPart currTerrainPart;

	/// <summary>
	/// Reports a change either when the last CurrentTerrainPart read found a new part or when the
	/// field copied in Update differs from lastTerrainPart.
	/// </summary>
	private bool IsCurrentTerrainPartChanged {
		get {
			if (terrainPartChanged) {
				return true;
			}
			if (currTerrainPart != lastTerrainPart) {
				return true;
			}
			return false;
		}
	}

	//Moving and Looking
	private Vector3 CurrentMovingDirection {get; set;}
	private Vector3 CurrentLookingDirection {get; set;}

	/// <summary>
	/// A single ray of length collideRadius; the result is true only if the first collider hit is a
	/// wall. A non-wall collider in front therefore hides any wall behind it.
	/// </summary>
	private bool IsWall(Vector3 direction) {
		Ray viewRay = new Ray(Person.position, direction);
		Debug.DrawLine(Person.position, Person.position + direction * collideRadius, Color.red);
		RaycastHit hitInfo; 
		if (Physics.Raycast(viewRay, out hitInfo, collideRadius) && Wall.IsWall(hitInfo.collider.gameObject)) {
        	return true;
		}               
		return false;
	}

	private bool IsFirstPerson {
		get {
			return view == ViewType.FirstPerson;
		}
	}

	public Transform Person {
		get {
			return person;
		}
	}

	public Transform Character {
		get {
			return person.FindChild("Character");
		}
	}

	private void SetCharacterVisibility(bool visibility) {
		CharacterRenderer.enabled = visibility;
	}

	/// <summary>
	/// Each call walks the hierarchy again: Holder's first child, then ModelHolder's first child.
	/// The result therefore follows whichever model currently sits first under Holder, and
	/// CharacterRenderer takes the second child of that inner holder.
	/// </summary>
	private Transform CharacterModel {
		get {
			return this.Character.FindChild("Holder").GetChild(0);
		}
	}

	public Transform CharacterModelInnerHolder {
		get {
			return CharacterModel.FindChild("ModelHolder").GetChild(0);
		}
	}

	public Renderer CharacterRenderer {
		get {
			return CharacterModelInnerHolder.GetChild(1).GetComponent<Renderer>();
		}
	}

	private Animation CharacterAnimation {
		get {
			return CharacterModelInnerHolder.GetComponent<Animation>();
		}
	}

	/// <summary>
	/// Chooses the first-person camera or the following camera according to the current view;
	/// UpdateCamera enables the matching one each frame.
	/// </summary>
	public static Camera CurrentCamera {
		get {
			if (Instance.IsFirstPerson) {
				return Instance.personCamera;
			}
			return Instance.followingCamera;
		}
	}

	public static Vector3 PlayerPosition {
		get {
			return Instance.Person.transform.position;
		}
	}
	
	//Vertical Movement
	public float verticalMovingExtremalShift = 0.5f;
	
	private float gameStartTime;
	
	
	private float movingSpeed;
    /// <summary>
    /// While true, a wormhole raises both the resting height and the following camera by
    /// CameraDeltaY.
    /// </summary>
    public bool IsFlyMode = true;

    private float FlyModeYFolowingCameraPosition = -5.8f;
    private float RoadRunModeYFolowingCameraPosition = -12.8f;
    private const float RoosterDeltaY = -7f;
    /// <summary>
    /// Starts at RoosterDeltaY but is replaced by SpeedProperties' cameraDeltaY in Start.
    /// </summary>
    private float CameraDeltaY = RoosterDeltaY;

    private const bool IsBridgeCameraEnabled = false;
    public float bridgeCameraDistance = 5f;

	private const float turningDelay = 1;

    /// <summary>
    /// Each bottle adds this amount; UpdateAlcohol caps the total at 100 on the next frame. For
    /// example, 90 plus a bottle reads 110 for one frame, then 100.
    /// </summary>
    public const float BottleAlcohol = 20;
	
	private const float RoosterDeltaX = 2;//From [personWidht/2, 2*personWidth]
	
	//Flash
	private Motion flashMotion;
	private bool flash = false;
	
	private const float RebirthTime = 4;
	/// <summary>
	/// The controller's world y at Start, reused as its local y on each terrain part outside portal
	/// mode.
	/// </summary>
	private float OrignalY;
	
	/// <summary>
	/// Triggers the controller is currently inside, compared by reference. A repeated enter is
	/// ignored until the matching exit. Pickups remove their collider right away, so a reused
	/// object can trigger again.
	/// </summary>
	private List<Collider> collidersEntered;
    /// <summary>
    /// Terrain index of the previous bottle; used to decide whether the next bottle continues the
    /// sound chain.
    /// </summary>
    private int lastBottleIndex;
	public bool AlcoConsumptionZero{ get; set; }
    public bool GodMode { get; set; }
    /// <summary>
    /// Static flag set when a portal is entered and cleared when the wormhole ends. While set, the
    /// controller rides at local y 40 and ShowFlash does nothing.
    /// </summary>
    public static bool portalMode;
	/// <summary>
	/// Assigning Instance in Awake makes it available to any Start method, since Unity runs all
	/// Awake calls of a loaded scene before the Start calls.
	/// </summary>
	private void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Overwrites the sound, speed and camera tuning fields with values from the property
	/// singletons, so inspector values for those fields are replaced. It adds a kinematic Rigidbody
	/// without gravity so the runtime BoxCollider gets trigger events without physics moving it.
	/// The camera's local pose is captured only after it has been positioned; UpdateMoving uses
	/// that pose as its base.
	/// </summary>
	void Start()
	{
		OrignalY = transform.position.y;

        magnetSound = SoundsProperties.Instance.magnetSound;
        tigerPowerSound = SoundsProperties.Instance.tigerPowerSound;
        bottleHugeSound = SoundsProperties.Instance.bottleHugeSound;
        roosterSound = SoundsProperties.Instance.roosterSound;
        rebirthAudio = SoundsProperties.Instance.rebirthAudio;

		forwardMinMovingSpeed = SpeedProperties.Instance.forwardMinMovingSpeed;
		forwardMaxMovingSpeed = SpeedProperties.Instance.forwardMaxMovingSpeed;
		speedIncreasingTime = SpeedProperties.Instance.speedIncreasingTime;

		movingUpTime = SpeedProperties.Instance.movingUpTime;
		movingDownTime = SpeedProperties.Instance.movingDownTime;
		movingUpAltitude = SpeedProperties.Instance.movingUpAltitude;
		movingDownAltitude = SpeedProperties.Instance.movingDownAltitude;
		movingUpXRotation = SpeedProperties.Instance.movingUpXRotation;
		movingDownXRotation = SpeedProperties.Instance.movingDownXRotation;

		CameraDeltaY = SpeedProperties.Instance.cameraDeltaY;

		minFallShifted = CharactersProperties.Instance.MinFallShifted;
		maxFallShifted = CharactersProperties.Instance.MaxFallShifted;

        followingCamera.transform.position = new Vector3(followingCamera.transform.position.x, SpeedProperties.Instance.CameraTransform.position.y, SpeedProperties.Instance.CameraTransform.position.z);
        followingCamera.transform.rotation = SpeedProperties.Instance.CameraTransform.rotation;
        Person.position = SpeedProperties.Instance.PersonTransform.position;

		boxCollider = gameObject.AddComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (2, 2.5f, 7);
		boxCollider.center = new Vector3 (0, 3, -1.5f);

		rigid = gameObject.AddComponent<Rigidbody> ();
		rigid.isKinematic = true;
		rigid.useGravity = false;

		// Centres the flash rectangle on the screen at three times the screen's size and makes it
		// fully transparent until ShowFlash runs.
		flashTexture.GetComponent<GUITexture> ().pixelInset = new Rect (- Screen.width, - Screen.height, Screen.width * 3, Screen.height * 3);
		flashTexture.GetComponent<GUITexture> ().color = (new Color (1, 1, 1, 0));

        // Blinking is switched on by Rebirth and off by Rebirth's Waiter.
        blink = this.Character.FindChild("Holder").gameObject.AddComponent<BlinkingRenderer>();
        blink.period = 0.5f;

        followingCameraStartPos = followingCamera.transform.localPosition;
        followingCameraStartRot = followingCamera.transform.localRotation.eulerAngles;
	}

	private void SetLives()
	{
        // PlayerPrefs.GetInt returns 0 when the key is missing, which gives TheFatDragon's single
        // life.
        Lives = PlayerVehicleLives[PlayerPrefs.GetInt("PlayerVehicle")];
    }

	/// <summary>
	/// Resets all per-run state. Resetting gameStartTime restarts the speed ramp. The controller is
	/// detached from its terrain part before the ResettableObject restores run. The resting height
	/// is read after Person has been restored.
	/// </summary>
	public void Restart() {
		movingUp = false;
		movingDown = false;
        stopped = false;
        
		terrainPartChanged = false;
        CurrentStripe = 0;
		collidersEntered = new List<Collider>();

        Vehicle = (PlayerVehicle)PlayerPrefs.GetInt("PlayerVehicle", 0);
        SetLives();

        gameStartTime = Time.time;
        
		RefreshAlcohol();
        alcoholIsOver = false;
        smashed = false;
		updateAnimation = true;

        IsRooster = false;
		// Each run gets a fresh smoothing unit at followingCameraSmoothRate; UpdateMoving feeds it
		// every frame.
		bridgeCoefficient = new SmoothUnit (SmoothUnit.SmoothUnitType.Float, followingCameraSmoothRate);
		
		turning = 0;
		failed = false;
		flash = false;
		rebirth = false;
        nextVerticalMotion = 0;
		
		transform.parent = null;
		
        GetComponent<ResettableObject>().Restart();
        followingCamera.GetComponent<ResettableObject>().Restart();
        Person.GetComponent<ResettableObject>().Restart();

        stationaryYPos = Person.position.y;

        SetFirstCameraPosition();
	}

    /// <summary>
    /// For any vehicle other than TheFatDragon, places the first-person camera 1.5 below and 0.5
    /// behind Person's local position. TheFatDragon keeps its existing camera placement.
    /// </summary>
    private void SetFirstCameraPosition()
    {
        if( PersonController.Vehicle != PersonController.PlayerVehicle.TheFatDragon)
            PersonController.Instance.personCamera.transform.localPosition = new Vector3(0f, PersonController.Instance.Person.localPosition.y - 1.5f, PersonController.Instance.Person.localPosition.z - 0.5f);
    }

    /// <summary>
    /// A linear ramp over speedIncreasingTime seconds. For example, with a minimum of 10, a maximum
    /// of 20 and a ramp of 30 s, the speed is 15 after 15 s and 20 from 30 s on.
    /// </summary>
    public float ForwardMovingSpeed {
		get {
			float t = (Time.time - gameStartTime) / speedIncreasingTime;
			if (t >= 1) {
				return forwardMaxMovingSpeed;
			}
			return forwardMinMovingSpeed + t * (forwardMaxMovingSpeed - forwardMinMovingSpeed);
		}
	}

	/// <summary>
	/// Grows with the square root of the speed ratio: 1 at the start and about 1.41 once the speed
	/// has doubled. Jump, bend and lane-change durations are divided by it, so they shorten more
	/// slowly than the speed rises.
	/// </summary>
	private float SpeedCoefficient {
		get {
			return Mathf.Sqrt(ForwardMovingSpeed / forwardMinMovingSpeed);
		}
	}
	
    /// <summary>
    /// Constant acceleration during the ramp: (20 - 10) / 30 ≈ 0.333 in the example above.
    /// </summary>
    private float Acceleration { get { return (forwardMaxMovingSpeed - forwardMinMovingSpeed) / speedIncreasingTime; } }
	/// <summary>
	/// Distance covered since the start: uniformly accelerated until speedIncreasingTime, then
	/// constant speed. In the example, time 30 gives 300 + 150 = 450, and time 40 gives 450 + 20 ×
	/// 10 = 650.
	/// </summary>
	private float ZPosition(float time) {
		if (time < speedIncreasingTime) {
			return forwardMinMovingSpeed * time + Mathf.Pow(time, 2) * Acceleration / 2;
		} else {
			return forwardMinMovingSpeed * speedIncreasingTime + Mathf.Pow(speedIncreasingTime, 2) * Acceleration / 2 + forwardMaxMovingSpeed * (time - speedIncreasingTime);
		}
	}

	/// <summary>
	/// Converts the distance travelled into a fractional count of terrain parts.
	/// </summary>
	private float TerrainPartPosition(float time) {
		float zPos = ZPosition(time);
		// A terrain part is 4 units long, so TerrainPartPosition floored is an index.
		return zPos / TerrainPart.Length;
	}

	/// <summary>
	/// Moves a known part position pos0, measured at time0, forward by the parts covered between
	/// time0 and time.
	/// </summary>
	public float TerrainPartPositionRelative(float pos0, float time0, float time) {
		return pos0 + TerrainPartPosition(time) - TerrainPartPosition(time0);
	}

	/// <summary>
	/// Same ramp as ForwardMovingSpeed, but for any time measured from the start rather than for
	/// Time.time.
	/// </summary>
	public float SpeedAtTime(float time) {
		if (time < speedIncreasingTime) {
			return forwardMinMovingSpeed + (forwardMaxMovingSpeed - forwardMinMovingSpeed) * (time / speedIncreasingTime);
		} else {
			return forwardMaxMovingSpeed;
		}
	}

	/// <summary>
	/// Inverts ZPosition. Below the ramp's end distance it solves z = v0·t + a·t²/2 with the
	/// quadratic formula; beyond it, t = (z + a·T²/2) / vmax. In the example, z = 100 gives about
	/// 8.73 s, z = 450 gives 30 s and z = 650 gives 40 s.
	/// </summary>
	public float TimeAtZ(float z) {
		float posSpeedIncTime = ZPosition(speedIncreasingTime);
		if (z < posSpeedIncTime) {
			return (Mathf.Sqrt (Mathf.Pow(forwardMinMovingSpeed, 2) + 2 * Acceleration * z) - forwardMinMovingSpeed) / Acceleration;
		} else {
			return (z - Acceleration * Mathf.Pow(speedIncreasingTime, 2) / 2 + speedIncreasingTime * (forwardMaxMovingSpeed - forwardMinMovingSpeed)) / forwardMaxMovingSpeed;
		}
	}

	/// <summary>
	/// Subtracting RoosterDeltaY (−7) raises both Person and the following camera by 7 units, then
	/// re-initialises the bottles.
	/// </summary>
	private void UpdatePersonPositionOnChickenPositionDown() {
		Person.position = new Vector3 (Person.position.x, Person.position.y - RoosterDeltaY, Person.position.z);
		followingCamera.transform.position = new Vector3 (followingCamera.transform.position.x, followingCamera.transform.position.y - RoosterDeltaY, followingCamera.transform.position.z);	
		ObstaclesController.ReinitBottles();
	}

	/// <summary>
	/// With AlcoConsumptionZero set, alcohol is refilled every frame. Otherwise it is capped at 100
	/// and drains by alcoholDecSpeed per second, except while a WormHole is attached. For example,
	/// a drain of 5 empties a full bar in 20 s. At 0 or below it flags alcoholIsOver and calls
	/// Stop.
	/// </summary>
	private void UpdateAlcohol() {
		if (AlcoConsumptionZero) {
			RefreshAlcohol();
		} else {
			if (Alcohol > 100) {
				Alcohol = 100;
			}
			if (!PowerUp.IsPowerUpAttached(gameObject, PowerUp.PowerUpType.WormHole)) {
				Alcohol -= alcoholDecSpeed * Time.deltaTime;
			}
			if (Alcohol <= 0) {
				alcoholIsOver = true;
				Stop();
				Debug.Log("Alcohol is over");
			}
		}
		// The colour blends from red at 0 to green at 100; at 50 it is halfway between.
		alcoholText.material.color = Color.Lerp(Color.red, Color.green, Alcohol / 100);
		alcoholText.text = string.Format("Alcohol: {0:0}%", Alcohol);
	}

	public bool IsPowerUp(PowerUp.PowerUpType type) {
		return PowerUp.IsPowerUpAttached(gameObject, type);
	}

	/// <summary>
	/// True if any PowerUp component is attached, whatever its type.
	/// </summary>
	public bool IsPowerUp() {
		return gameObject.GetComponent<PowerUp>() != null;
	}

	/// <summary>
	/// The animation update runs even after the game has stopped, so the fall clip can start. Order
	/// matters: the wormhole transition runs before the raycast, and the terrain part is found
	/// before input and movement use it. A floor must have been found at least once, otherwise
	/// currTerrainPart is null here.
	/// </summary>
	void Update ()
	{
        UpdateAnimation();
        if(stopped)
        {
            CharacterFallDown();
            return;
        }
		movingSpeed = ForwardMovingSpeed;
        UpdateWormHole();
        bool IsTigerPowerUp = IsPowerUp(PowerUp.PowerUpType.TigerClaw);

		currTerrainPart = CurrentTerrainPart;

		CurrentMovingDirection = currTerrainPart.transform.forward;
        CurrentLookingDirection = CurrentMovingDirection; 
		
		// Parenting to the part makes local z the progress along it. Assigning parent keeps the
		// world position, so on a new part local z becomes the offset from that part. The x and y
		// values are then reset to the part's centre line.
		transform.parent = currTerrainPart.transform;
        if(portalMode)
        {
            transform.localPosition = new Vector3(0, 40, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(0, OrignalY, transform.localPosition.z);
        }

		UpdateCamera ();
		UpdateInput ();

		UpdateMoving ();

		UpdateAlcohol ();
        UpdateSpecialEffects();

        if (flash)
        {
            // The flash alpha follows flashMotion's x, which falls linearly from 1 to 0.
            flashTexture.GetComponent<GUITexture>().color = new Color(1, 1, 1, flashMotion.AbstractVector.x);
        }
    }

    private void UpdateSpecialEffects()
    {
        // Each effect is shown exactly while its power-up is attached: magnet with GoldenStaff,
        // shield with TigerClaw, booster with WineBooster.
        specialEffects.MagnetEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.GoldenStaff));
        specialEffects.ShieldEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.TigerClaw));
        specialEffects.WineBoosterEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.WineBooster));
    }
    public bool IsWormHole { get; private set; }
    /// <summary>
    /// Detects wormhole start (chickenUp) and end (chickenDown) by comparing the power-up with
    /// IsRooster. A running jump or bend is finished first, so its flags clear and Person is back
    /// at the old resting height before that height is shifted. On both transitions the model is
    /// swapped, Person is snapped to the new resting height, and the bottles are re-initialised.
    /// </summary>
    private void UpdateWormHole()
    {
        IsWormHole = IsPowerUp(PowerUp.PowerUpType.WormHole);
        bool chickenUp = !IsRooster && IsWormHole;
        bool chickenDown = IsRooster && !IsWormHole;
        if (chickenUp || chickenDown)
        {
            StopVerticalMoving();

            if (chickenUp)
            {
                GameController.Instance.ChangeCharacterOnScene(GameController.Instance.RoosterAnimation, false);
                // In fly mode, the resting height moves by CameraDeltaY for the wormhole; the end
                // branch moves it back by the same amount.
                stationaryYPos += IsFlyMode ? CameraDeltaY : 0;
            }
            else
            {
                GameController.Instance.ChangeCharacterOnScene(GameController.Instance.saveCharacterString, true);
                stationaryYPos -= IsFlyMode ? CameraDeltaY : 0;

                // portalMode is cleared before ShowFlash runs, so the exit flash is not
                // suppressed.
                portalMode = false;
                if (particleController != null)
                {
                    particleController.SetActive(false);
                }
                ShowFlash();
            }
            
            Person.position = StationaryPosition;
            // A lane change under way would write its old height back: it ends here, and
            // UpdateMoving puts the player in its lane.
            Motion.RemoveMotions(Person.gameObject);
            turning = 0;
            
            ObstaclesController.ReinitBottles();

        }
        IsRooster = IsWormHole;
    }

	/// <summary>
	/// Does nothing in portal mode or while a flash is already fading. Otherwise it shows an opaque
	/// white overlay and starts a 1-second linear motion from 1 to 0, which Update reads as alpha.
	/// When that motion ends, the overlay is hidden and flash is cleared.
	/// </summary>
	public void ShowFlash() {
		if(!portalMode)
		{
			if (flash) {
				return;
			}
			flash = true;
			flashTexture.gameObject.active = true;
			flashTexture.GetComponent<GUITexture>().color = (new Color (1, 1, 1, 1));
			flashMotion = Motion.AddMotion(gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.Linear, 1.0f, 0, new Vector3(1, 0, 0), new Vector3(0, 0 , 0), false);
			flashMotion.OnEnd += () => {
				flash = false;
				flashTexture.gameObject.active = false;
			} ;
		} 
	}

    public GameObject particleController;
	
	private bool IsTriggerEntered(Collider col) {
		return collidersEntered.Any(col_ => col_ == col);
	}

	/// <summary>
	/// Obstacles are found through the collider's hierarchy. Every other kind is recognised from
	/// the collider's parent, which must exist. Of all trigger kinds, only a portal's collider
	/// stays in collidersEntered until exit.
	/// </summary>
	void OnTriggerEnter(Collider col) {
		if (IsTriggerEntered(col)) {
			return;
		}
		collidersEntered.Add(col);

		Obstacle obstacle = Obstacle.ObstacleRecursively(col.gameObject);
		if(obstacle != null)
		{
            // Passing through requires GameMode 0 with TigerClaw, WormHole or GodMode; in any
            // other game mode obstacles are never passed this way.
            bool pass = false;
            if (PlayerPrefs.GetInt("GameMode") == 0)
            {
                pass = IsPowerUp(PowerUp.PowerUpType.TigerClaw) ||
                    IsPowerUp(PowerUp.PowerUpType.WormHole) || GodMode;
            }

			// Counts only during the first half of a jump or bend, and only if the obstacle can be
			// avoided in that direction. An Up obstacle met in the second half of a jump still
			// hits.
			bool avoidedByVerticalMove = IsVerticalMovingFirstHalf
				&& ((movingUp && (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown))
			    || (movingDown && (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown)));

			// While a rebirth is running, obstacle hits cost nothing.
			if(!pass && !avoidedByVerticalMove && !rebirth) {
				smashed = true;
				Stop();

                // The type index is mapped to a name. The two tables differ because the second has
                // no Claw, WineBooster or GoldenStaff entries, so later indices shift. A type
                // beyond a table's length adds no entry.
                Dictionary<string, string> myParams = new Dictionary<string, string>();
                if (PlayerPrefs.GetInt("GameMode") == 0)
                {
                    string[] obstaclesNamesFatDragon = new string[] { "Obstacle",       //0
                                                              "Arc",                //1
                                                              "Dragon",             //2
                                                              "DragonRight",        //3
                                                              "DragonLeft",         //4
                                                              "Portal",             //5
                                                              "Alcohol",            //6
                                                              "Claw",               //7
                                                              "Bonus",              //8
                                                              "Bridge",             //9
                                                              "WineBooster",        //10
                                                              "GoldenStaff",        //11
                                                              "ArcLanterns",        //12
                                                              "DragonsFire",        //13
                                                              "PortalEnd",          //14
                                                              "ArcLeft",            //15
                                                              "ArcMiddle",          //16
                                                              "BuildingMiddle",     //17
                                                              "ArcRight",           //18
                                                              "SideLeft",           //19
                                                              "SideRight",          //20
                                                              "BuildingLeft",       //21
                                                              "BuildingRight",      //22
                                                              "TrafficLight"        //23
                                                            };
                    if((int)(obstacle.Type) < obstaclesNamesFatDragon.Length)
                        myParams.Add("Obstacle", obstaclesNamesFatDragon[(int)(obstacle.Type)]);
                }
                else
                {
                    string[] obstaclesNamesRoadRunner = new string[] {  "Obstacle",         //0
                                                                        "Arc",              //1
                                                                        "Dragon",           //2
                                                                        "DragonRight",      //3
                                                                        "DragonLeft",       //4
                                                                        "Portal",           //5
                                                                        "Alcohol",          //6
                                                                        "Bonus",            //7
                                                                        "Bridge",           //8
                                                                        "ArcLanterns",      //9
                                                                        "DragonsFire",      //10
                                                                        "PortalEnd",        //11
                                                                        "ArcLeft",          //12
                                                                        "ArcMiddle",        //13
                                                                        "BuildingMiddle",   //14
                                                                        "ArcRight",         //15
                                                                        "SideLeft",         //16
                                                                        "SideRight",        //17
                                                                        "BuildingLeft",     //18
                                                                        "BuildingRight",    //19
                                                                        "TrafficLight"      //20
                                                                    };
                    if ((int)(obstacle.Type) < obstaclesNamesRoadRunner.Length)
                        myParams.Add("Obstacle", obstaclesNamesRoadRunner[(int)(obstacle.Type)]);

                }
            }
        }
		else if(Obstacle.IsAlcohol(col.transform.parent.gameObject)) {
            // PlayNext runs when exactly AlcoholPeriod parts lie between this bottle and the
            // previous one. For example, with a period of 3 and a previous bottle at index 10, a
            // bottle at 13 continues the chain and one at 14 starts anew.
            if(CurrentTerrainPart.IndexNumber - lastBottleIndex == ObstaclesController.Instance.AlcoholPeriod)
            {
                BottlesSoundsController.PlayNext();
            }
            else
            {
                BottlesSoundsController.PlayNew();
            }
            lastBottleIndex = CurrentTerrainPart.IndexNumber;

            StatsController.Instance.ReportBottle(IsPowerUp(PowerUp.PowerUpType.WineBooster));
			Alcohol += BottleAlcohol;
			ObjectsPool.Pull(col.transform.parent);
			// Removing the collider means the same collider is handled again the next time it is
			// entered.
			collidersEntered.Remove(col);
		} else if (Obstacle.IsWineBooster(col.transform.parent.gameObject)) {
			AudioController.PlaySound(bottleHugeSound);
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WineBooster);
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WineBooster);
		} else if (Obstacle.IsGoldenStaff(col.transform.parent.gameObject)) {
			AudioController.PlaySound(magnetSound);
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.GoldenStaff);
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.GoldenStaff);
        } else if (Obstacle.IsPortal(col.transform.parent.gameObject)) {
			AudioController.PlaySound(roosterSound);
			// ShowFlash is passed to AttachPowerUp and also called here, before portalMode is set,
			// so the entry flash shows.
			float duration = PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WormHole, ShowFlash);
			ShowFlash();
            int startIndexNumber = currTerrainPart.IndexNumber;
			// The index of the part reached when the wormhole ends, found by evaluating the
			// position curve at that time relative to GameController.StartTime.
			int endIndexNumber = Mathf.FloorToInt(TerrainPartPosition(Time.time + duration - GameController.StartTime));
			// For example, with the current index 100 and end index 160, the call receives 100 and
			// 110.
			ObstaclesController.RemoveObstacleRequests(startIndexNumber, endIndexNumber - startIndexNumber + 50);
			ObstaclesController.AddObstacleRequest(Obstacle.ObstacleType.PortalEnd, null, endIndexNumber);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WormHole);
		    
			portalMode = true;
		    if (particleController != null)
		    {
		        particleController.SetActive(true);
		    }
        }
		else if (Obstacle.IsClaw(col.transform.parent.gameObject)) {
			AudioController.PlaySound(tigerPowerSound);
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.TigerClaw);
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.TigerClaw);
		}
	}
	
	void OnTriggerExit(Collider col) {
		if (IsTriggerEntered(col)) {
			collidersEntered.Remove(col);
		}
	}
	
	/// <summary>
	/// Exactly one of the two cameras is enabled, matching the current view.
	/// </summary>
	private void UpdateCamera() {
		if (IsFirstPerson) {
			followingCamera.enabled = false;
			personCamera.enabled = true;
		} else {
			followingCamera.enabled = true;
			personCamera.enabled = false;
		}
	}
    private float startingXRotation;
    private float startingYPos;
    /// <summary>
    /// The first-half deltas are offsets from startingYPos and the starting pitch. The second-half
    /// deltas are the full altitude and pitch relative to the resting height.
    /// </summary>
    private float deltaXRotationFirstHalf;
    private float deltaXRotationSecondHalf;
    private float deltaYPosFirstHalf;
    private float deltaYPosSecondHalf;
    public float bridgeCameraAltitude;
    public float bridgeCameraRotation;
    public int followingCameraSmoothRate;
    private SmoothUnit bridgeCoefficient;
    /// <summary>
    /// Queued swipe: 1 for up, −1 for down, 0 for none.
    /// </summary>
    private int nextVerticalMotion = 0;
    /// <summary>
    /// Handles vertical swipes only outside a wormhole; lane swipes are handled at all times.
    /// </summary>
    private void UpdateInput() {
		//Updating stationary point
        if (!IsVerticalMotion)
        {
            // Refreshed only while idle, so a running motion returns to the height it started
            // from.
            stationaryYPos = Person.position.y;
        }

		if (!IsRooster) {
			bool swipeUpInput = inputController.IsInput (InputController.InputType.SwipeUp);
			bool swipeDownInput = inputController.IsInput (InputController.InputType.SwipeDown);
            
			// Repeating the current direction in the motion's second half queues another motion of
			// the same kind; in the first half the repeat is dropped.
			if ((swipeUpInput && movingUp) || (swipeDownInput && movingDown)) {
				if (IsVerticalMotion && !IsVerticalMovingFirstHalf) {
					nextVerticalMotion = swipeUpInput ? 1 : -1;
				}
			}
			// The queued swipe fires on the first frame after UpdateVerticalMoving has cleared the
			// motion flags.
			if (!IsVerticalMotion && nextVerticalMotion != 0) {
				if (nextVerticalMotion == 1) {
					swipeUpInput = true;
				} else {
					swipeDownInput = true;
				}
				nextVerticalMotion = 0;
			}
			// A swipe that is not the current direction starts a fresh motion: the clock restarts,
			// and the present height and camera pitch become the starting values.
			if ((swipeDownInput && !movingDown) || (swipeUpInput && !movingUp)) {
				deltaYPosFirstHalf = 0;
				deltaXRotationFirstHalf = 0;
				verticalMotionStartTime = Time.time;
				startingYPos = Person.position.y;
				startingXRotation = personCamera.transform.localRotation.eulerAngles.x;
			}
			// When reversing, the first half starts from the present height and peaks at the
			// resting height plus the new altitude. For example, with rest at 10 and Person at 12
			// mid-jump, a bend of −2 gives deltaYPosFirstHalf = −2 + −2 = −4, which peaks at 8.
			if ((movingUp && swipeDownInput) || (movingDown && swipeUpInput)) {
				movingUp = false;
				movingDown = false;
				deltaYPosFirstHalf = stationaryYPos - Person.position.y;
				deltaXRotationFirstHalf = startingXRotation - personCamera.transform.localRotation.eulerAngles.x;
            }
			if (swipeDownInput || swipeUpInput) {
				if (swipeUpInput && !movingUp) {
					movingUp = true;
					deltaYPosFirstHalf += movingUpAltitude;
					deltaXRotationFirstHalf += movingUpXRotation;
					deltaYPosSecondHalf = movingUpAltitude;
					deltaXRotationSecondHalf = movingUpXRotation;
					// With a SpeedCoefficient of 1.41, a 1 s jump takes about 0.71 s.
					verticalMotionTime = movingUpTime / SpeedCoefficient;
				} else if (swipeDownInput && !movingDown) {
					movingDown = true;
					deltaYPosFirstHalf += movingDownAltitude;
					deltaXRotationFirstHalf += movingDownXRotation;
					deltaYPosSecondHalf = movingDownAltitude;
					deltaXRotationSecondHalf = movingDownXRotation;
					verticalMotionTime = movingDownTime / SpeedCoefficient;
				}
			}
		}
		
		bool swipeRightInput = inputController.IsInput (InputController.InputType.SwipeRight);
		bool swipeLeftInput = inputController.IsInput (InputController.InputType.SwipeLeft);
		
		// Lane bounds are checked before turning; if both swipes arrive, right wins.
		if (swipeRightInput && CurrentStripe < maxStripe) {
			Turn(true);
		} else if (swipeLeftInput && CurrentStripe > minStripe) {
            Turn(false);
		}
		
		// The jump and bend durations follow the speed in every lane.
		if (movingUp) {
			UpAnimationDuration();
		} else if (movingDown) {
			UpAnimationDuration();
		}
	}

    private int turning = 0; //0 - none, 1 - right, -1 left
    private float turningTime;
    /// <summary>
    /// The lane index changes at once, while Person glides there over 1 / (asideMovingSpeed ×
    /// SpeedCoefficient) seconds; for example, a speed of 4 at coefficient 1 gives 0.25 s. When the
    /// motion ends, turning is cleared and UpdateMoving holds Person at the lane's x.
    /// </summary>
    private void Turn(bool right)
    {
        CurrentStripe += right ? 1 : -1;
        turning = right ? 1 : -1;
        turningTime = 1 / (asideMovingSpeed * SpeedCoefficient);
        Tools.SetAnimationDuration(CharacterAnimation, "right", turningTime);
        Tools.SetAnimationDuration(CharacterAnimation, "left", turningTime);
        // The lane change ends at the resting height (raised during a wormhole flight), not at 0.
        Motion m = Motion.AddMotion(Person.gameObject, Motion.MotionType.Position, Motion.BehaviourType.To, Motion.FunctionType.Smooth, turningTime, 0, new Vector3(CurrentStripe * stripeWidth, Person.localPosition.y + stationaryYPos - Person.position.y, 0), Vector3.zero, true);
        m.OnEnd += () =>
        {
            turning = 0;
        };
    }

    /// <summary>
    /// Sets the jump and bend clips to 1 + the lane-change time, reusing the turningTime field; for
    /// example, 1.25 s when that time is 0.25 s.
    /// </summary>
    private void UpAnimationDuration()
    {
        turningTime = 1 + 1 / (asideMovingSpeed * SpeedCoefficient);
        Tools.SetAnimationDuration(CharacterAnimation, "bend", turningTime);
        Tools.SetAnimationDuration(CharacterAnimation, "jump", turningTime);
    }
    
	/// <summary>
	/// Advances along the part's local z by speed × deltaTime. The following camera sits at its
	/// start pose raised by bridgeCameraAltitude times the smoothed value, plus CameraDeltaY while
	/// in wormhole fly mode.
	/// </summary>
	private void UpdateMoving() {

        transform.localPosition += Vector3.forward * movingSpeed * Time.deltaTime;

		bridgeCoefficient.Add (0f);
		float bridge = bridgeCoefficient.GetSmoothFloat();
        followingCamera.transform.localPosition = followingCameraStartPos + Vector3.up * (bridgeCameraAltitude * bridge + (IsRooster && IsFlyMode ? CameraDeltaY : 0));
        followingCamera.transform.localRotation = Quaternion.Euler (followingCameraStartRot + Vector3.right * bridgeCameraRotation * bridge);
        
		// Faces along the part, then yaws back by the part's curvature scaled by the progress
		// through it. For example, a curvature of 30 at the halfway point turns −15 degrees.
		transform.LookAt (transform.position + CurrentLookingDirection);
		Vector3 rotation = new Vector3 (0, - CurrentTerrainPartPercent * currTerrainPart.curvature, 0);
		transform.Rotate (rotation);

        // The collider follows Person's local position, so lane changes and jumps move the hit
        // box.
        boxCollider.center = Person.transform.localPosition - new Vector3(0, 1.5f, 1.5f);

		UpdateVerticalMoving ();

		// The left operand reads lastTerrainPart before the getter runs a fresh raycast. Since
		// Update has already read the part this frame, this is true only if this frame's movement
		// crossed onto a new part, and it counts one unit of distance.
		if (lastTerrainPart.IndexNumber != CurrentTerrainPart.IndexNumber) {
			StatsController.Instance.ReportDistance (1);
			if (PersonController.Vehicle == PersonController.PlayerVehicle.TheFatDragon) {
				StatsController.Instance.ReportDistanceOnDragon(1);
			}
		}

        // Person is held at the lane's x only while no lane change is gliding.
        if (turning == 0)
        {
            Person.localPosition = new Vector3(CurrentStripe * stripeWidth, Person.localPosition.y, Person.localPosition.z);
        }


        // The camera's x follows Person scaled by the coefficient; for example, 0.5 with Person at
        // x 3 puts the camera at 1.5.
        followingCamera.transform.localPosition = new Vector3(Person.localPosition.x * followingCameraCoeficient, followingCamera.transform.localPosition.y, followingCamera.transform.localPosition.z);
	}

    private Vector3 fallVelocity = new Vector3(0.5f, 0, 5);
    private float fallTime = 0.5f;
    private bool failed = false;
    private Vector3 fallPosition = new Vector3();
    private Vector3 smoothFall = new Vector3();
    private float minFallShifted = 2.0f, maxFallShifted = 5.0f ;

    /// <summary>
    /// The first call picks a random side and a target shifted sideways by between minFallShifted
    /// and maxFallShifted, at y 3.75 and the same z. The starting x velocity points toward that
    /// side. Each later call eases Person toward the target over about fallTime with SmoothDamp
    /// while the following camera looks at it. Restart clears failed.
    /// </summary>
    private void CharacterFallDown()
    {
        if (!failed)
        {
            failed = true;
            fallVelocity = new Vector3(0.5f, 0, 5);
            if (Tools.RandomBool)
            {
                fallPosition.x = person.transform.position.x + UnityEngine.Random.Range(minFallShifted, maxFallShifted);
            }
            else
            {
                fallPosition.x = person.transform.position.x - UnityEngine.Random.Range(minFallShifted, maxFallShifted);
                fallVelocity.x *= -1;
            }
            fallPosition.y = 3.75f;
            fallPosition.z = person.transform.position.z;
        }
        if (failed)
        {
            smoothFall.x = Mathf.SmoothDamp(person.transform.position.x, fallPosition.x, ref fallVelocity.x, fallTime);
            smoothFall.y = Mathf.SmoothDamp(person.transform.position.y, fallPosition.y, ref fallVelocity.y, fallTime);
            smoothFall.z = Mathf.SmoothDamp(person.transform.position.z, fallPosition.z, ref fallVelocity.z, fallTime);
            person.transform.position = new Vector3(smoothFall.x, smoothFall.y, smoothFall.z);
            followingCamera.transform.LookAt(person.transform);
        }
    }

	/// <summary>
	/// Remaps raw progress piecewise-linearly so that raw progress verticalMovingExtremalShift
	/// becomes 0.5, the peak. With a shift of 0.4, raw 0.2 maps to 0.25 and raw 0.7 maps to 0.75;
	/// raw 1 stays 1.
	/// </summary>
	private float VerticalMovingTimeCoefficient {
		get {
			
			float k = (Time.time - verticalMotionStartTime) / verticalMotionTime;
				
			if ( k < verticalMovingExtremalShift ) {
				k*= 0.5f/ verticalMovingExtremalShift;
			} else {
				k = 0.5f + (k - verticalMovingExtremalShift) * 0.5f/(1-verticalMovingExtremalShift);
			}
			
			return k;
		}
	}
	
	private bool IsVerticalMovingFirstHalf { 
		get{
			return VerticalMovingTimeCoefficient < 0.5f;
		}
	}
	
    float verticalMotionStartTime;
	float verticalMotionTime;
	/// <summary>
	/// The factor 1 − |2k − 1|ⁿ is 0 at k = 0 and k = 1 and 1 at k = 0.5. The first half is based
	/// on startingYPos and the second on the resting height, and they meet at the peak. Bends use n
	/// = 3, which holds near the extreme longer: at k = 0.25 a jump is at 0.75 of its offset and a
	/// bend at 0.875. From k = 1 on, the flags clear and Person and the camera snap back.
	/// </summary>
	private void UpdateVerticalMoving() {
        if (!IsVerticalMotion)
        {
            return;
        }

		float newPersonPosY = IsVerticalMovingFirstHalf ? startingYPos : stationaryYPos;
		float newXRotation = startingXRotation;
		if (VerticalMovingTimeCoefficient < 1) {
			if (movingUp) {
				newPersonPosY += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (- Mathf.Pow (Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 2) + 1);
				newXRotation += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (- Mathf.Pow (Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 2) + 1);
			} else if (movingDown) {
				newPersonPosY += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (- Mathf.Pow (Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 3) + 1);
				newXRotation += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (- Mathf.Pow (Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 3) + 1);
			}
			Person.position = new Vector3 (Person.position.x, newPersonPosY, Person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler (newXRotation, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		} else {
			movingUp = false;
			movingDown = false;
			Person.position = new Vector3 (Person.position.x, stationaryYPos, Person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler(startingXRotation, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		}
	}
	
	/// <summary>
	/// Backdating the start by twice the duration pushes the coefficient past 1, so the next call
	/// finishes the motion at once. Without a running motion, that call returns immediately.
	/// </summary>
	private void StopVerticalMoving() {
        verticalMotionStartTime = Time.time - 2 * verticalMotionTime;
        UpdateVerticalMoving();
    }
	
    private bool updateAnimation;
    private bool alcoholIsOver;
    public bool smashed = false;
    /// <summary>
    /// A smash takes priority over empty alcohol. Either plays its fall clip once and stops further
    /// updates until Restart sets updateAnimation again. Otherwise the jump or bend clip plays
    /// during vertical motion, then the turn clip, then flying.
    /// </summary>
    private void UpdateAnimation()
    {
        if (!updateAnimation)
            return;
        if(smashed)
        {
            CharacterAnimation.CrossFade("fallBoth");
            updateAnimation = false;
            return;
        }
        if(alcoholIsOver)
        {
            CharacterAnimation.CrossFade("fall");
            updateAnimation = false;
            return;

        }
        if(IsVerticalMotion)
        {
            if (movingUp)
            {
                CharacterAnimation.CrossFade("jump");
            }
            if(movingDown)
            {
                CharacterAnimation.CrossFade("bend");
            }
        }
        else 
        {
            if (turning != 0)
            {
                CharacterAnimation.CrossFade(turning == 1 ? "right" : "left");
            }
            else
            {
                CharacterAnimation.CrossFade("flying");
            }
        }
    }

	private bool rebirth = false;
	public AudioClip rebirthAudio;
	/// <summary>
	/// Ignored while a rebirth is already running. It refills alcohol, clears the failure flags,
	/// shows the effect and starts blinking; a Waiter ends invulnerability and blinking after
	/// RebirthTime seconds.
	/// </summary>
	private void Rebirth() {
		if (rebirth) {
			return;
		}
        rebirth = true;
        RefreshAlcohol();
        smashed = false;
        alcoholIsOver = false;
        ShowRebirthEffect();
        blink.Blinking = true;
        Waiter waiter = gameObject.AddComponent<Waiter>();
        waiter.WaitingTime = RebirthTime;
        waiter.OnEnd += () => {
            rebirth = false;
            blink.Blinking = false;
        };
	}

    private void ShowRebirthEffect()
    {
        Transform spEffectHolder = this.Character.FindChild("SpecialEffects");

        // The terrain controller's origin height, expressed in this controller's local space.
        float y = transform.InverseTransformPoint(TerrainController.Instance.transform.position).y;

        Transform effect = (Transform)UnityEngine.Object.Instantiate(specialEffects.RebirthEffect);
        
        effect.parent = this.Character;
        effect.rotation = Quaternion.identity;
        effect.localPosition = new Vector3(spEffectHolder.localPosition.x, y, spEffectHolder.localPosition.z);

    }

	/// <summary>
	/// Each call costs a life. For example, 3 lives give two rebirths, and the third call ends the
	/// run. Ending removes all motions from both objects so nothing moves Person during the fall.
	/// </summary>
	private void Stop() {
        Lives--;
		if (Lives > 0) {
			AudioController.PlaySound(rebirthAudio);
			Rebirth();
		} else {
            stopped = true;
            Motion.RemoveMotions(gameObject);
            Motion.RemoveMotions(Person.gameObject);
            GameController.Instance.ReportGameOver();
		}
	}

    private void OnGUI()
    {
    }
}
