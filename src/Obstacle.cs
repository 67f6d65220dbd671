/*
 * Describes one piece placed on a generated terrain section (a blocking obstacle, a power-up or
 * another pickup) and positions it when the terrain adds it. Static helpers classify a GameObject
 * by reading the Type of its Obstacle component, and ObstacleRecursively walks up the parent chain
 * to find the owning obstacle. InitObstacle needs Stripe, Height and Position set first, and
 * FreeStripes as well for arcs passed aside. It turns these into a local position inside the
 * parent terrain part, then applies type-specific setup such as hiding one arc segment or
 * preparing a dragon to cross the road.
 */
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    #region GETTERS & SETTERS

    /// <summary>
    /// Reads the IndexNumber of the TerrainPart on the direct parent; a parent without a
    /// TerrainPart gives -1.
    /// </summary>
    public int IndexNumber
    {
        get
        {
            var item = transform.parent.GetComponent<TerrainPart>();
            if (item != null)
            {
                return item.IndexNumber;
            }
            return -1;
        }
    }

    /// <summary>
    /// Multiplied by PersonController.stripeWidth in InitObstacle, so it may be fractional; the
    /// Dragon case rounds it to the nearest lane.
    /// </summary>
    public float Stripe { get; set; }   // Only for Static obstacles
    /// <summary>
    /// Its sign picks the altitude in InitObstacle: positive scales by movingUpAltitude, zero or
    /// negative by movingDownAltitude, both taken as absolute values.
    /// </summary>
    public float Height { get; set; }

    /// <summary>
    /// The Arc aside case reads only element 0, and the Dragon case rebuilds the list itself.
    /// </summary>
    public List<int> FreeStripes { get; set; }        // Only for Dynamic obstacle

    #endregion

    public static bool IsObstacleRecursively(GameObject gObj)
    {
        return ObstacleRecursively(gObj) != null;
    }

    /// <summary>
    /// Tests the object itself first, then each ancestor in turn, and returns the first Obstacle
    /// whose type counts as an obstacle. Reaching an object with no parent returns null before that
    /// object is tested, so a root object is never matched.
    /// </summary>
    public static Obstacle ObstacleRecursively(GameObject gObj)
    {
        if (gObj.transform.parent == null)
        {
            return null;
        }
        if (IsObstacle(gObj))
        {
            return gObj.GetComponent<Obstacle>();
        }
        return ObstacleRecursively(gObj.transform.parent.gameObject);
    }

    /// <summary>
    /// True for the 17 blocking kinds listed. The power-ups (Claw, WineBooster, GoldenStaff,
    /// Portal) and CarsFromRight, CarsFromLeft, Alcohol, Bonus and PortalEnd are not obstacles
    /// here.
    /// </summary>
    public static bool IsObstacleType(Obstacle.ObstacleType type)
    {
        return 
            type == ObstacleType.Obstacle ||
            type == ObstacleType.Arc ||
            type == ObstacleType.ArcLeft ||
            type == ObstacleType.ArcRight ||
            type == ObstacleType.ArcMiddle ||
			type == ObstacleType.BuildingMiddle ||
            type == ObstacleType.Dragon ||
            type == ObstacleType.DragonRight ||
            type == ObstacleType.DragonLeft ||
            type == ObstacleType.Bridge ||
            type == ObstacleType.ArcLanterns ||
            type == ObstacleType.DragonsFire ||
            type == ObstacleType.SideLeft ||
            type == ObstacleType.SideRight ||
            type == ObstacleType.BuildingLeft ||
            type == ObstacleType.BuildingRight ||
			type == ObstacleType.TrafficLight;
    }

    public static bool IsObstacle(GameObject gObj)
    {
        var obs = gObj.GetComponent<Obstacle>();
        if (obs == null)
        {
            return false;
        }
        return IsObstacleType(obs.Type);
    }

    /// <summary>
    /// Power-ups count only while the saved GameMode preference is 0; in any other mode every type
    /// returns false.
    /// </summary>
    public static bool IsPowerUpType(ObstacleType type)
    {
        bool isNormalMode = PlayerPrefs.GetInt("GameMode") == 0;
        return isNormalMode && (type == ObstacleType.Claw ||
                                type == ObstacleType.WineBooster ||
                                type == ObstacleType.GoldenStaff ||
                                type == ObstacleType.Portal);
    }

    public static bool IsPowerUp(GameObject gObj)
    {
        var type = gObj.GetComponent<Obstacle>().Type;
        return IsPowerUpType(type);
    }

    /// <summary>
    /// Exact match on one type, and an object without an Obstacle component gives false; the public
    /// Is* helpers below are thin wrappers over it.
    /// </summary>
    static bool IsObstacleType(GameObject gObj, Obstacle.ObstacleType type)
    {
        Obstacle obs = gObj.GetComponent<Obstacle>();
        if (obs == null)
        {
            return false;
        }
        return obs.Type == type;
    }

    public static bool IsAlcohol(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Alcohol);
    }

    public static bool IsPortal(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Portal);
    }

    public static bool IsWineBooster(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.WineBooster);
    }

    public static bool IsGoldenStaff(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.GoldenStaff);
    }

    public static bool IsClaw(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Claw);
    }


    public ObstacleType Type;
    public ObstaclePosition Position;
    public ObstacleWidth Width;
    public ObstacleAvoidWay AvoidWay;
    public float lenght;
    public float Frequency;

    public List<BuildingsController.Environment.EnvironmentType> environmentTypes;

    /// <summary>
    /// Unity serializes enum fields by integer value, so inserting or reordering members shifts
    /// what existing prefabs load as; new members belong at the end.
    /// </summary>
    public enum ObstacleType 
    {
        Obstacle,
        Arc,
        Dragon,
        DragonRight,
        DragonLeft,
        CarsFromRight,
        CarsFromLeft,
        Portal,
        Alcohol,
        Claw,
        Bonus,
        Bridge,
        WineBooster,
        GoldenStaff,
        ArcLanterns,
        DragonsFire,
        PortalEnd,
        ArcLeft,
        ArcMiddle,
        BuildingMiddle,
        ArcRight,
        SideLeft,
        SideRight,
        BuildingLeft,
        BuildingRight,
		TrafficLight,
    }

    /// <summary>
    /// OnGround places the object at the parent's zero height; CharacterLevel adds the player's
    /// stationary height measured in parent space.
    /// </summary>
    public enum ObstaclePosition
    {
        OnGround,
        CharacterLevel
    }

    public enum ObstacleWidth
    {
        OneStripe,
        AllStripes
    }

    /// <summary>
    /// InitObstacle reads only Aside, for arcs passed by going through one open lane.
    /// </summary>
    public enum ObstacleAvoidWay
    {
        Aside,
        Up,
        Down,
        UpDown,
        None
    }

    private PersonController pc;

	// Use this for initialization
	void Start ()
	{
	    pc = GameObject.FindGameObjectWithTag("Player").GetComponent<PersonController>();
	} 
	
	// Update is called once per frame
	void Update () 
    {

	}

    /// <summary>
    /// Equals 20 scaled by forwardMinMovingSpeed / 40, so with a minimum forward speed of 40 it is
    /// exactly 20.
    /// </summary>
    private float DragonAsideDefaultMovingSpeed
    {
        get { return 20f * (PersonController.Instance.forwardMinMovingSpeed / 40f); }
    }

    // Method is called when obstacles is initialized and added to the terrain
    public void InitObstacle(object initObject)
    {
        var t = transform;

        // Define horisontal and vertical position and angle 
        float horisontalPos = Stripe * PersonController.Instance.stripeWidth;
        // Height is multiplied by the absolute altitude: Height -1 with movingDownAltitude -3
        // gives -3, and Height 2 with movingUpAltitude 4 gives 8. Alcohol is forced to height 0
        // while the wormhole is active.
        float verticalPos = (PersonController.Instance.IsWormHole && Type == ObstacleType.Alcohol ? 0 : Height) * Mathf.Abs(Height > 0 ? PersonController.Instance.movingUpAltitude : PersonController.Instance.movingDownAltitude);
        
        // For CharacterLevel, converts the player's StationaryPosition into the parent terrain
        // part's space, so the obstacle sits at the player's height relative to that part.
        float referenceVerticalPos = Position == ObstaclePosition.OnGround ? 0 :
            transform.parent.InverseTransformPoint(PersonController.Instance.StationaryPosition).y;

        t.localPosition = new Vector3(horisontalPos, verticalPos + referenceVerticalPos, 0);
        transform.localRotation = Quaternion.identity;

        switch (Type)
        {
            case ObstacleType.Arc:
                if (AvoidWay == ObstacleAvoidWay.Aside)
                {
                    // Hides the box and plane for the open lane. Children are numbered lane + 2,
                    // so lane -1 hides box1 and plane01, and lane 1 hides box3 and plane03.
                    int index = FreeStripes[0];
                    GameObject child = transform.FindChild("ModelHolder").FindChild(string.Format("box{0}", index+2)).gameObject;
                    child.active = false;
                    child = transform.FindChild("ModelHolder").FindChild(string.Format("plane0{0}", index+2)).gameObject;
                    child.active = false;
                }   
                break;

            case ObstacleType.Dragon:
                {
                    var dragonController = GetComponent<DragonController>();
                    dragonController.stripe = Mathf.RoundToInt(Stripe);
                    // A dragon blocks only its own lane: Stripe 0.6 rounds to 1, leaving
                    // FreeStripes {-1, 0}.
                    FreeStripes = new List<int> { -1, 0, 1 };
                    FreeStripes.Remove(Mathf.RoundToInt(Stripe));
                }
                break;

            case ObstacleType.DragonsFire:
                {
                    DragonsFireController dragon = GetComponent<DragonsFireController>();
                    if (dragon == null)
                        break;
                    // The road height depends on whether the current environment is mountains.
                    dragon.SetRoadHeight(BuildingsController.IsMountains ? 2.35f : 0.5f);
                }
                break;

            case ObstacleType.DragonRight:
                // Starts at the controller's acrossStartX instead of the stripe position, keeping
                // the height computed above.
                t.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, t.localPosition.y, t.localPosition.z);
                GetComponent<ConstantMotion>().enabled = false;
                // The vector handed to ConstantMotion is DragonAsideDefaultMovingSpeed times
                // ForwardMovingSpeed / forwardMinMovingSpeed, which reduces to half the forward
                // speed. Forward speed 60 gives -30 on x here and +30 for DragonLeft. The
                // component itself is left disabled.
                GetComponent<ConstantMotion>().position = new Vector3(-DragonAsideDefaultMovingSpeed, 0, 0) *
                                                          (PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed);
                break;

            case ObstacleType.DragonLeft:
                t.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, t.localPosition.y, t.localPosition.z);
                GetComponent<ConstantMotion>().enabled = false;
                GetComponent<ConstantMotion>().position = new Vector3(DragonAsideDefaultMovingSpeed, 0, 0) *
                                                          (PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed);
                break;

            case ObstacleType.Portal:
                break;
            case ObstacleType.Alcohol:
                break;

            case ObstacleType.Claw:
                break;
        }
    }

    private int InitPositionByStripe(object indexObj)
    {
        int stripe;
        if (indexObj == null)
        {
            // Random.Range with int arguments excludes the maximum, so this picks -1, 0 or 1.
            stripe = Random.Range(-1, 2);
        }
        else
        {
            stripe = (int) indexObj;
        }
        // Uses a fixed 9.5 units per lane rather than stripeWidth, so lane 1 lands at x = 9.5.
        transform.localPosition = new Vector3(stripe * 9.5f, transform.localPosition.y, transform.localPosition.z);
        return stripe;
    }
}
