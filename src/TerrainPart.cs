using UnityEngine;

/// <summary>
/// One road segment, taken from ObjectsPool by TerrainController. It sits on the same object as
/// the Floor marker and the BoxCollider that PersonController's downward raycast hits; the segment
/// runs Length units along its local +z from its origin.
/// </summary>
public class TerrainPart : MonoBehaviour
{
	/// <summary>
	/// Same value PersonController.CurrentTerrainPartPercent divides by.
	/// </summary>
	public const float Length = 4f;

	/// <summary>
	/// Degrees the road turns (to the left for positive values) across this part; the next part
	/// starts turned by it, and PersonController turns the player gradually over the part.
	/// </summary>
	public float curvature;

	/// <summary>
	/// The part's number counted from the start of the run (0 under the player's start); set by
	/// TerrainController each time the part is laid.
	/// </summary>
	public int IndexNumber { get; set; }
}
