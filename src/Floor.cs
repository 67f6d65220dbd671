using UnityEngine;

/// <summary>
/// Marks a collider the player stands on.
/// </summary>
public class Floor : MonoBehaviour
{
    public static bool IsFloor(GameObject go)
    {
        return go.GetComponent<Floor>() != null;
    }
}
