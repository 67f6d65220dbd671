using UnityEngine;

/// <summary>
/// A dragon obstacle. A crossing dragon waits at acrossStartX with its ConstantMotion disabled
/// and starts crossing once the player is startMovingDistance or less behind it along the road.
/// </summary>
public class DragonController : MonoBehaviour
{
    public int stripe;
    public float acrossStartX;
    public float startMovingDistance;

    private ConstantMotion motion;

    private void Awake()
    {
        motion = GetComponent<ConstantMotion>();
    }

    private void Update()
    {
        if (motion == null || motion.enabled)
            return;

        float distanceAhead = Vector3.Dot(transform.position - PersonController.PlayerPosition, transform.forward);
        if (distanceAhead <= startMovingDistance)
            motion.enabled = true;
    }
}
