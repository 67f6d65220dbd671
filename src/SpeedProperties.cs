using UnityEngine;

/// <summary>
/// Holds the player's movement settings, the starting camera and person poses and the obstacle
/// frequencies, reachable through Instance after Awake.
/// </summary>
public class SpeedProperties : MonoBehaviour
{
    public float forwardMinMovingSpeed;
    public float forwardMaxMovingSpeed;
    public float speedIncreasingTime;

    public float movingUpTime;
    public float movingDownTime;
    public float movingUpAltitude;
    public float movingDownAltitude;
    public float movingUpXRotation;
    public float movingDownXRotation;

    public float cameraDeltaY;
    public Transform CameraTransform;
    public Transform PersonTransform;

    public float obstaclesFreqFrequence;
    public float obstaclesFreqMin;
    public float obstaclesFreqMax;
    public float obstaclesFreqChangeCoefficient;

    public float doubleStripeFreqFrequence;
    public float doubleStripeFreqMin;
    public float doubleStripeFreqMax;
    public float doubleStripeFreqChangeCoefficient;

    public static SpeedProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
