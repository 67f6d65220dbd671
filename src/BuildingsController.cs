using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Keeps the obstacle plan ahead of the road, block by block, each block in one environment, and
/// puts buildings beside the parts that the plan leaves free.
/// </summary>
public class BuildingsController : MonoBehaviour
{
	/// <summary>
	/// One stretch of the environment sequence: `blocks` planning blocks of one type.
	/// </summary>
	[System.Serializable]
	public class Environment
	{
		public enum EnvironmentType
		{
			Road,
			Mountains
		}

		public EnvironmentType type;
		public int blocks = 1;
	}

	/// <summary>
	/// Environments of the planned blocks in order, repeated when used up; empty means Road only.
	/// Every type used needs obstacles of both widths listing it in environmentTypes.
	/// </summary>
	public List<Environment> environments;
	/// <summary>
	/// Parts planned at once; power-ups come every 200th part of a block, so keep it 200 or more.
	/// </summary>
	public int blockLength = 200;
	/// <summary>
	/// The next block is planned when the player comes within this many parts of the planned end.
	/// </summary>
	public int planDistance = 60;

	public List<Building> buildings;
	public int buildingCopies = 40;

	public static BuildingsController Instance { get; private set; }

	class Block
	{
		public int Start;
		public int Count;
		public Environment.EnvironmentType Type;
	}

	readonly List<Block> blocks = new List<Block>();
	// Parts kept free by the plan (long obstacles): no building goes there.
	readonly HashSet<int> occupiedParts = new HashSet<int>();
	bool planning;
	int plannedEnd;
	int blocksPlanned;
	// First index where a new building may stand, right side [0] and left side [1].
	readonly int[] nextFreePart = new int[2];

	/// <summary>
	/// True while the part the player is on belongs to a Mountains block.
	/// </summary>
	public static bool IsMountains
	{
		get
		{
			if (Instance == null || TerrainController.Instance == null)
			{
				return false;
			}
			return Instance.EnvironmentAt(TerrainController.Instance.PlayerPartIndex) == Environment.EnvironmentType.Mountains;
		}
	}

	/// <summary>
	/// The obstacles of these parts were removed (portal run), so buildings may use them again.
	/// </summary>
	public static void RemoveOccupiedParts(int startAt, int count)
	{
		for (int i = 0; i < count; i++)
		{
			Instance.occupiedParts.Remove(startAt + i);
		}
	}

	void Awake()
	{
		Instance = this;

		// In Awake, like TerrainController: parts are laid (and built on) by the first Restart,
		// before this object's Start. ObjectsPool must have woken up first.
		foreach (var building in buildings)
		{
			ObjectsPool.Instance.AddPoolElement(new ObjectsPool.PoolElement()
			                                    {
				                                    obj = building.transform,
				                                    count = buildingCopies
			                                    });
		}
	}

	/// <summary>
	/// After ObstaclesController.Restart, before TerrainController.Restart.
	/// </summary>
	public void Restart()
	{
		blocks.Clear();
		occupiedParts.Clear();
		blocksPlanned = 0;
		nextFreePart[0] = 0;
		nextFreePart[1] = 0;

		// Regular planning starts past the parts TerrainController lays at once, whose obstacles
		// could not be taken from the pool yet.
		plannedEnd = ObstaclesController.Instance.startAtPart;
		if (plannedEnd <= TerrainController.Instance.partsAhead)
		{
			plannedEnd = TerrainController.Instance.partsAhead + 1;
		}
		if (GameController.IsTutorial && !GameController.IsSurvival)
		{
			occupiedParts.UnionWith(ObstaclesController.Instance.PlanTutorialObstacles());
			plannedEnd = ObstaclesController.TutorialLength;
		}

		planning = true;
		PlanUpTo(plannedEnd + planDistance);
	}

	void Update()
	{
		if (planning && TerrainController.Instance != null)
		{
			PlanUpTo(TerrainController.Instance.PlayerPartIndex + planDistance);
		}
	}

	void PlanUpTo(int index)
	{
		while (plannedEnd <= index)
		{
			int count = blockLength > 0 ? blockLength : 1;
			var type = NextEnvironmentType();
			List<int> noBuildingParts = ObstaclesController.Instance.PlanObstacles(count, plannedEnd, type);
			occupiedParts.UnionWith(noBuildingParts);
			blocks.Add(new Block() { Start = plannedEnd, Count = count, Type = type });
			plannedEnd += count;
			blocksPlanned++;
		}
	}

	Environment.EnvironmentType NextEnvironmentType()
	{
		int total = environments == null ? 0 : environments.Sum(env => env.blocks > 0 ? env.blocks : 0);
		if (total == 0)
		{
			return Environment.EnvironmentType.Road;
		}

		int k = blocksPlanned % total;
		foreach (var env in environments)
		{
			if (env.blocks <= 0)
			{
				continue;
			}
			if (k < env.blocks)
			{
				return env.type;
			}
			k -= env.blocks;
		}
		return Environment.EnvironmentType.Road;
	}

	Environment.EnvironmentType EnvironmentAt(int index)
	{
		foreach (var block in blocks)
		{
			if (index >= block.Start && index < block.Start + block.Count)
			{
				return block.Type;
			}
		}
		return Environment.EnvironmentType.Road;
	}

	/// <summary>
	/// Called by TerrainController for each part it lays, before the part's obstacles are
	/// generated: makes sure the plan covers the part, then stands a building of the part's
	/// environment on each side where the last one has ended and the plan keeps the parts free.
	/// The buildings are children of the part, so they go back to the pool with it.
	/// </summary>
	public void PlaceBuildings(TerrainPart part)
	{
		int index = part.IndexNumber;
		if (planning)
		{
			PlanUpTo(index);
		}

		var buildingType = EnvironmentAt(index) == Environment.EnvironmentType.Mountains
			                   ? Building.BuildingType.Mountain
			                   : Building.BuildingType.Roadside;

		for (int side = 0; side != 2; side++)
		{
			bool left = side == 1;
			if (index < nextFreePart[side])
			{
				continue;
			}

			var fitting = buildings.Where(b => b.buildingType == buildingType && !(left && b.noLeft)).ToList();
			if (fitting.Count == 0)
			{
				continue;
			}

			Building building = fitting[Random.Range(0, fitting.Count)];
			int span = Mathf.CeilToInt(building.length / TerrainPart.Length);
			if (span < 1)
			{
				span = 1;
			}
			if (planning)
			{
				PlanUpTo(index + span - 1);
			}
			if (Enumerable.Range(index, span).Any(i => occupiedParts.Contains(i)))
			{
				continue;
			}

			Transform t = ObjectsPool.Push(building.transform);
			if (t == null)
			{
				continue;
			}
			t.parent = part.transform;
			t.localPosition = new Vector3(left ? -building.distance : building.distance, 0, 0);
			t.localRotation = left && building.rotateLeft ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;

			nextFreePart[side] = index + span;
		}
	}
}
