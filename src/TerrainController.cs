using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the road: TerrainPart copies from ObjectsPool chained end to end from this object's
/// transform, kept partsAhead parts beyond the player's part and given back to the pool once they
/// are more than partsBehind parts behind it. The transform's height is the ground.
/// </summary>
public class TerrainController : MonoBehaviour
{
	/// <summary>
	/// Prototype of a part: TerrainPart, Floor and a non-trigger BoxCollider on the root.
	/// </summary>
	public Transform terrainPart;
	public int partsAhead = 30;
	public int partsBehind = 3;

	public static TerrainController Instance { get; private set; }

	/// <summary>
	/// Index of the part the player is on, as PersonController last found it.
	/// </summary>
	public int PlayerPartIndex { get; private set; }

	// Laid parts, oldest first.
	readonly List<TerrainPart> parts = new List<TerrainPart>();

	int nextIndex;
	Vector3 nextPosition;
	Quaternion nextRotation;

	// PersonController's part from before the last Restart: it stays in currTerrainPart until the
	// player's next Update and must not be read as the new run's position.
	TerrainPart previousRunPart;

	void Awake()
	{
		Instance = this;

		// Registered here rather than in Start: the first Restart (GameController.Start) comes
		// before this object's Start. ObjectsPool must have woken up first.
		ObjectsPool.Instance.AddPoolElement(new ObjectsPool.PoolElement()
		                                    {
			                                    obj = terrainPart,
			                                    count = partsAhead + partsBehind + 3
		                                    });
	}

	/// <summary>
	/// Called last in GameController.Restart, after ObjectsPool.Restart has pulled the old parts
	/// (with everything on them) and BuildingsController.Restart has planned the first blocks.
	/// </summary>
	public void Restart()
	{
		parts.Clear();
		PlayerPartIndex = 0;
		previousRunPart = PersonController.Instance.currTerrainPart;

		nextIndex = 0;
		nextPosition = transform.position;
		nextRotation = transform.rotation;

		while (nextIndex <= partsAhead && LayNextPart())
		{
		}
	}

	void Update()
	{
		UpdatePlayerPartIndex();

		while (nextIndex <= PlayerPartIndex + partsAhead && LayNextPart())
		{
		}

		while (parts.Count > 0 && parts[0].IndexNumber < PlayerPartIndex - partsBehind)
		{
			ObjectsPool.Pull(parts[0].transform);
			parts.RemoveAt(0);
		}
	}

	void UpdatePlayerPartIndex()
	{
		// The field, not the CurrentTerrainPart getter: reading the getter changes the player's
		// own part tracking.
		TerrainPart current = PersonController.Instance.currTerrainPart;
		if (current == previousRunPart)
		{
			return;
		}
		previousRunPart = null;

		if (current != null && parts.Contains(current))
		{
			PlayerPartIndex = current.IndexNumber;
		}
	}

	/// <summary>
	/// Takes a part from the pool and puts it where the previous one ends, turned by the previous
	/// one's curvature; then buildings and the obstacles planned for its index are placed on it.
	/// </summary>
	bool LayNextPart()
	{
		Transform t = ObjectsPool.Push(terrainPart, nextPosition, nextRotation);
		if (t == null)
		{
			return false;
		}

		TerrainPart part = t.GetComponent<TerrainPart>();
		part.IndexNumber = nextIndex;
		parts.Add(part);

		nextIndex++;
		nextPosition = t.position + t.rotation * new Vector3(0, 0, TerrainPart.Length);
		nextRotation = t.rotation * Quaternion.Euler(0, -part.curvature, 0);

		if (BuildingsController.Instance != null)
		{
			BuildingsController.Instance.PlaceBuildings(part);
		}
		ObstaclesController.GenerateObstacle(t);
		return true;
	}
}
