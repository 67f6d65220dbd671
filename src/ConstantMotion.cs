using UnityEngine;

/// <summary>
/// Moves the object's local position by a constant velocity while enabled.
/// </summary>
public class ConstantMotion : MonoBehaviour
{
    /// <summary>
    /// Velocity in local units per second.
    /// </summary>
    public Vector3 position;

    private void Update()
    {
        transform.localPosition += position * Time.deltaTime;
    }
}
