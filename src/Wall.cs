using UnityEngine;

/// <summary>
/// Marks a collider the player cannot move through sideways.
/// </summary>
public class Wall : MonoBehaviour
{
    public static bool IsWall(GameObject go)
    {
        return go.GetComponent<Wall>() != null;
    }
}
