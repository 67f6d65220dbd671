/*
 * Plans and places obstacles, alcohol bottles and powerups along a track of numbered terrain
 * parts. The planning methods turn a range of part indexes into ObstacleRequest records, append
 * them to the shared requests list, and return the part indexes that other placement should keep
 * clear. GenerateObstacle later takes every request whose index matches a terrain part, pulls a
 * pooled copy of the matching prefab, parents it to that part and initialises it. Awake must run
 * before planning because it builds the filtered prefab lists and both ChangingFrequency objects,
 * and Restart must run before any request is added because it creates requests, generatedObstacles
 * and noObstaclesParts. The static methods all work through the Instance singleton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObstaclesController : MonoBehaviour
{
	public bool generationEnabled = true;
	public List<Obstacle> obstacles;
	/// <summary>
	/// GenerateObstacle ignores terrain parts whose index is below this value.
	/// </summary>
	public int startAtPart;
	
	/// <summary>
	/// Instances handed out by GenerateObstacle; pruned every frame by UpdatedDestroyedObstacles
	/// and scanned by ReinitBottles and HideCurrentObstacles.
	/// </summary>
	public List<Obstacle> generatedObstacles;
	List<int> obstaclesLastIndexes;
	/// <summary>
	/// Pending placements keyed by terrain part index; created in Restart, filled by the planning
	/// methods and AddObstacleRequest, and read by GenerateObstacle.
	/// </summary>
	List<ObstacleRequest> requests;

	/// <summary>
	/// The wine and no-wine lengths count steps in PlanAlcoholNormal, while the stripe lengths
	/// count obstacle slots in PlanObstacles, where each series actually runs one slot longer than
	/// its value.
	/// </summary>
	int wineSeriesLenght = 20;
	int noWineSeriesLenght = 10;
	int allStripesSeriesLenght = 5;
	int oneStripeSeriesLenght = 5;
	/// <summary>
	/// Both values become periods through ceil(1/freq): 0.5 gives a bottle slot every 2 parts and
	/// 0.005 a powerup every 200 parts.
	/// </summary>
	float alcoholFreq = 0.5f;
	float powerupsFreq = 0.005f;
	
	ChangingFrequency obstaclesFreq;
	ChangingFrequency doubleStripeFreq;
	
	List<Obstacle> oneStripeObstacles;
	List<Obstacle> allStripeObstacles;
	
	/// <summary>
	/// Parts where PlanObstacles must not place anything; filled by RemoveObstacleRequests(startAt,
	/// count). PlanObstacles reads this field but returns its own local list.
	/// </summary>
	List<int> noObstaclesParts;

	public int[] tutorialObstaclePositions;
	/// <summary>
	/// PlanTutorialObstacles reads entries 0 to 9, so this array must keep at least ten positions.
	/// </summary>
	static readonly int[] TutorialObstaclePositionsConst = {50, 70, 90, 110, 160, 175, 190, 232, 250, 260};

	public static ObstaclesController Instance { get; private set; }
	List<Obstacle> Obstacles { get; set; }
	List<Obstacle> Powerups { get; set; }
	Obstacle Wine { get; set; }
	public int AlcoholPeriod
	{
		get { return Mathf.CeilToInt(1 / alcoholFreq); }
	}
	
	public const int TutorialLength = 330;
	/// <summary>
	/// Below this index GetNextAlcoholSurvivalIndex scales the expected gap between bottles down
	/// linearly.
	/// </summary>
	const int AlcoholSurvivalDecreacingLenght = 1000;
	
	int obstaclesGenerated = 0;
	
	#region Indexes
	
	public static ObstacleRequest NearestObstacleOfType(Obstacle.ObstacleType type, int index, int dist)
	{
		return NearestObstacle(Instance.requests.Where((request) => request.Type == type).ToList(), index, dist);
	}
	
	/// <summary>
	/// Returns the request within dist parts of index that lies closest to it, or null when there
	/// is none. An exact match returns at once, and on equal distances the earlier entry wins
	/// because the comparison is strict: for index 100 with requests at 97 and then 103, the one at
	/// 97 is kept.
	/// </summary>
	static ObstacleRequest NearestObstacle(ICollection<ObstacleRequest> reqs, int index, int dist)
	{
		if (reqs.Count == 0)
		{
			return null;
		}
		
		ObstacleRequest nearest = null;
		
		foreach (var req in reqs)
		{
			if (Mathf.Abs(req.IndexNumber - index) > dist)
			{
				continue;
			}
			
			if (req.IndexNumber - index == 0)
			{
				return req;
			}
			
			if (nearest == null)
			{
				nearest = req;
			}
			else if (Mathf.Abs(req.IndexNumber - index) < Mathf.Abs(nearest.IndexNumber - index))
			{
				nearest = req;
			}
		}
		
		return nearest;
	}
	
	/// <summary>
	/// First prefab of the given type in obstacles, or null when none has it.
	/// </summary>
	static Obstacle GetObstacle(Obstacle.ObstacleType type)
	{
		return Instance.obstacles.FirstOrDefault(obstacle => obstacle.Type == type);
	}
	#region Environment
	List<Obstacle> GetObstaclesForEnvironment(List<Obstacle> obstacles, BuildingsController.Environment.EnvironmentType environment)
	{
		return obstacles.Where(obstacle => obstacle.environmentTypes.Exists(type => type == environment)).ToList();
	}
	#endregion
	#endregion
	
	#region Planning obstacles
	/// <summary>
	/// Queues a fixed tutorial layout: left, middle, right and middle arcs, each with one free
	/// stripe, followed by six bridges. Around every obstacle that has a length it marks
	/// floor(length / TerrainPart.Length) parts on each side. An obstacle spanning 2.5 parts, for
	/// example, marks index-2 through index+2. The marked parts are returned to the caller, and the
	/// requests are appended to the shared list.
	/// </summary>
	public List<int> PlanTutorialObstacles()
	{
		tutorialObstaclePositions = TutorialObstaclePositionsConst;
		var requests = new List<ObstacleRequest>
		{
			new ObstacleRequest()
			{
				Type = Obstacle.ObstacleType.ArcLeft, IndexNumber = tutorialObstaclePositions[0],
				FreeStripes = new List<int>() {-1}
			},
			new ObstacleRequest()
			{
				Type = Obstacle.ObstacleType.ArcMiddle, IndexNumber = tutorialObstaclePositions[1],
				FreeStripes = new List<int>() {0}
			},
			new ObstacleRequest()
			{
				Type = Obstacle.ObstacleType.ArcRight, IndexNumber = tutorialObstaclePositions[2],
				FreeStripes = new List<int>() {1}
			},
			new ObstacleRequest()
			{
				Type = Obstacle.ObstacleType.ArcMiddle, IndexNumber = tutorialObstaclePositions[3],
				FreeStripes = new List<int>() {0}
			},
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[4] },
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[5] },
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[6] },
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[7] },
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[8] },
			new ObstacleRequest() { Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[9] }
		};
		var noObstaclesParts = new List<int>();
		foreach (var req in requests)
		{
			var obstacle = GetObstacle(req.Type);
			if (obstacle == null)
			{
				print("obst is null");
			}
			var lenght = Mathf.FloorToInt(obstacle.lenght / TerrainPart.Length);
			if (obstacle.lenght < 0.001f) continue;
			for (var diff = -lenght; diff != lenght + 1; diff++)
			{
				noObstaclesParts.Add(req.IndexNumber + diff);
			}
		}

		this.requests.AddRange(requests);
		return noObstaclesParts;
	}

	/// <summary>
	/// Walks offsets 0 to count-1 from startAt and places an obstacle only at slot offsets. The gap
	/// between slots is obstaclesFreq.Period, which drifts because both frequencies change at every
	/// slot. Series of all-stripe and one-stripe obstacles alternate, each lasting six slots.
	/// Switching from one-stripe back to all-stripe consumes that slot and pushes the next slot 20
	/// parts ahead, leaving an empty stretch. Alcohol and powerups are planned afterwards against
	/// the obstacle requests, and the returned list holds only parts reserved on the Road
	/// environment.
	/// </summary>
	public List<int> PlanObstacles(int count, int startAt, BuildingsController.Environment.EnvironmentType environment)
	{
		List<ObstacleRequest> reqs = new List<ObstacleRequest>();
		List<int> noObstaclesParts = new List<int>();
		
		int countAfterSeriesRestart = 0;
		
		bool generateOneStripeSeries = false;
		int nextSlotIndex = obstaclesFreq.Period;
		
		for (int i = 0 ; i != count ; i++)
		{
			if (i != nextSlotIndex)
			{
				continue;
			}
			
			obstaclesFreq.Change();
			doubleStripeFreq.Change();
			// The counter reaches the series length plus one before the switch. In all-stripe mode
			// the switching slot is still filled as the first one-stripe obstacle.
			if ((!generateOneStripeSeries && countAfterSeriesRestart >= allStripesSeriesLenght + 1)
				||
			    (generateOneStripeSeries && countAfterSeriesRestart >= oneStripeSeriesLenght + 1))
			{
				generateOneStripeSeries = !generateOneStripeSeries;
				countAfterSeriesRestart = 0;
				
				if (!generateOneStripeSeries)
				{
					nextSlotIndex = i + 20;
					continue;
				}
			}
			
			nextSlotIndex += obstaclesFreq.Period;
			countAfterSeriesRestart++;
			
			// The slot is still counted toward the series when its absolute part is blocked, so
			// blocked parts shorten series rather than delay them.
			if (this.noObstaclesParts.Contains(i + startAt))
			{
				continue;
			}
			
			// True picks one-stripe obstacles, false picks all-stripe ones.
			List<Obstacle> innerObstacles = GetObstaclesForEnvironment(generateOneStripeSeries ? oneStripeObstacles : allStripeObstacles, environment);
			float[] freqs = innerObstacles.Select(obstacle => obstacle.Frequency).ToArray();
			// The choice comes from Tools.IntFromProbabilities applied to the candidates'
			// Frequency values, in list order.
			var obstacle = innerObstacles[Tools.IntFromProbabilities(freqs)];
			
			// The integer overload of Random.Range excludes its upper bound, so one-stripe
			// obstacles get -1, 0 or 1, and all-stripe ones sit at 0.
			int randomStripe = obstacle.Width == Obstacle.ObstacleWidth.OneStripe ? Random.Range(-1, 2) : 0;
			
			// Dragon requests are placed 20 parts further ahead and carry their stripe as InitObj.
			// Height is the character's stationary height for CharacterLevel obstacles and the
			// terrain's height otherwise.
			var req = new ObstacleRequest
			{
				IndexNumber = i + startAt + (obstacle.Type == Obstacle.ObstacleType.Dragon ? 20 : 0),
				Type = obstacle.Type,
				Stripe = randomStripe,
				Height = obstacle.Position == Obstacle.ObstaclePosition.CharacterLevel ? PersonController.Instance.StationaryPosition.y : TerrainController.Instance.transform.position.y,
				InitObj = (obstacle.Type == Obstacle.ObstacleType.Dragon ? randomStripe : (int?)null)
			};

			// Fills FreeStripes for arc, side and building types so that the alcohol planning can
			// put bottles in the lane left passable.
			req.Init();
			reqs.Add(req);

			// Only during one-stripe series, and only when doubleStripeFreq is at least 0.1, a
			// copy is added with probability equal to that frequency. The copy moves to one of the
			// two other lanes, so two of the three lanes become blocked.
			if (generateOneStripeSeries && doubleStripeFreq.Frequency >= 0.1f && doubleStripeFreq.Frequency >= Random.value)
			{
				var newReq = new ObstacleRequest(req);
				var freeStipes = new List<int>() { -1, 0, 1};
				freeStipes.Remove(Mathf.RoundToInt(req.Stripe));
				newReq.Stripe = freeStipes[Random.Range(0, freeStipes.Count)];
				reqs.Add(newReq);
			}
			
			// Part reservation happens only on roads and uses the same floor(length / part length)
			// span as the tutorial.
			if (obstacle.lenght > 0.001f && environment == BuildingsController.Environment.EnvironmentType.Road)
			{
				int lenght = Mathf.FloorToInt(obstacle.lenght / TerrainPart.Length);
				for (int diff = -lenght ; diff != lenght + 1 ; diff++)
				{
					noObstaclesParts.Add(i + startAt + diff);
				}
			}			
		}
		
		List<ObstacleRequest> alcoholReqs = 
			GameController.IsSurvival ? PlanAlcoholSurvival(count, startAt, reqs) : PlanAlcoholNormal(count, startAt, reqs);

		#region Powerups
		// Powerups appear only in game mode 0, which is also the only mode where Awake builds
		// Powerups. With period 200 they land at offsets 199, 399 and so on. If an obstacle lies
		// within 5 parts, the powerup moves to 5 parts before it: a slot at startAt+199 with an
		// obstacle at startAt+201 ends up at startAt+196.
		int powerupPeriod = Mathf.CeilToInt(1 / powerupsFreq);
		List<ObstacleRequest> pows = new List<ObstacleRequest>();
		if (PlayerPrefs.GetInt("GameMode") == 0)
		{
			for (int i = 0 ; i != count ; i++)
			{
				if ((i + 1) % powerupPeriod != 0)
				{
					continue;
				}

				float[] freqs = Powerups.Select(pUp => pUp.Frequency).ToArray();
				var powerup = Powerups[Tools.IntFromProbabilities(freqs)];

				ObstacleRequest obstReqNearest = NearestObstacle(reqs, i + startAt, 5);
				int indexReq = obstReqNearest == null ? (i + startAt) : (obstReqNearest.IndexNumber - 5);

				ObstacleRequest alcoReqNearest = NearestObstacle(alcoholReqs, indexReq, 2);


				int randomStripe;
				// Rerolls until the lane differs from a bottle within 2 parts. Bottle stripes can
				// be fractional, so both values are rounded first, and at most one of the three
				// lanes is excluded.
				do
				{
					randomStripe = Random.Range(-1, 2);
				} while (alcoReqNearest != null && (Mathf.RoundToInt(randomStripe) == Mathf.RoundToInt(alcoReqNearest.Stripe)));

				pows.Add(new ObstacleRequest()
				{
					Type = powerup.Type,
					IndexNumber = indexReq,
					Stripe = randomStripe,
					Height = Tools.RandomBool && !PersonController.Instance.IsFlyMode ? 1 : -1
				});
			}
		}
		#endregion

		// Obstacles, bottles and powerups are appended together to the shared list; only the road
		// reservations are returned.
		List<ObstacleRequest> fullRequestList = new List<ObstacleRequest>();
		fullRequestList.AddRange(reqs);
		fullRequestList.AddRange(alcoholReqs);
		fullRequestList.AddRange(pows);
		requests.AddRange(fullRequestList);
		return noObstaclesParts;
	}
	/// <summary>
	/// Converts the part index to a z value (index * 8), reads the player speed at the time that z
	/// is reached, and derives a base gap of speed * 20 / alcoholDecSpeed / 8. Up to index 1000 the
	/// expectation grows linearly from zero, so at index 500 it is half the base gap. The next
	/// index adds the floored Tools.RandomExp result to the current one.
	/// </summary>
	int GetNextAlcoholSurvivalIndex(int currentIndex)
	{
		var speed = PersonController.Instance.SpeedAtTime(PersonController.Instance.TimeAtZ(currentIndex * 4f * 2f));
		var lenthWithoutAlco = speed * 20 / PersonController.Instance.alcoholDecSpeed / 8f;
		var expectation = currentIndex > AlcoholSurvivalDecreacingLenght ? lenthWithoutAlco : lenthWithoutAlco * (currentIndex / (float)AlcoholSurvivalDecreacingLenght); 
		return currentIndex + Mathf.FloorToInt(Tools.RandomExp(2f, expectation, lenthWithoutAlco));
	}
	
	/// <summary>
	/// Places survival bottles at indexes chained by GetNextAlcoholSurvivalIndex, starting from
	/// startAt. A bottle takes a free lane of a nearby obstacle when there is one and a random lane
	/// otherwise. No previous-bottle context is passed, so bottles near UpDown obstacles pick their
	/// side at random.
	/// </summary>
	List<ObstacleRequest> PlanAlcoholSurvival(int count, int startAt, List<ObstacleRequest> obstaclesReq)
	{
		List<ObstacleRequest> reqs = new List<ObstacleRequest>();

		var next = GetNextAlcoholSurvivalIndex(startAt);
		for (int i = 0 ; i != count ; i++)
		{
			if (i + startAt != next)
			{
				continue;
			}

			next = GetNextAlcoholSurvivalIndex(next);
			var info = GetAlcoholInfo(i + startAt, obstaclesReq, null, null);
			
			reqs.Add(new ObstacleRequest()
			{
				IndexNumber = i + startAt,
				Type = Obstacle.ObstacleType.Alcohol,
				Stripe = info.StripeSet ? info.Stripe : Random.Range(-1, 2),
				Height = info.Height
			});
		}
		
		return reqs;
	}

	#region Alcohol normal
	/// <summary>
	/// Alternates wine and no-wine stretches. The counter only advances on off-period steps, and
	/// bottles are placed on steps where i % alcoPeriod == 0. With period 2, bottles fill offsets
	/// 0, 2, …, 38, the switch happens at 40, the gap covers 40 to 59, and wine restarts at 60.
	/// lastStripe is the lane of the current bottle line, and it changes either to match a nearby
	/// obstacle's free lane or, at randomly spaced points, by one lane.
	/// </summary>
	List<ObstacleRequest> PlanAlcoholNormal(int count, int startAt, List<ObstacleRequest> obstaclesReq)
	{
		int countAfterSeriesRestart = 0;

		bool generateWineSeries = true;
		int lastStripe = Random.Range(-1, 2);

		int nextAlcoIndex = 0;
        
		List<ObstacleRequest> reqs = new List<ObstacleRequest>();
		
		int alcoPeriod = Mathf.CeilToInt(1 / alcoholFreq);
		
		for (int i = 0 ; i != count ; i++)
		{
			if ((!generateWineSeries && countAfterSeriesRestart >= noWineSeriesLenght)
				||
			    (generateWineSeries && countAfterSeriesRestart >= wineSeriesLenght))
			{
				generateWineSeries = !generateWineSeries;
				countAfterSeriesRestart = 0;
				nextAlcoIndex = 0;
			}
			else if (i % alcoPeriod != 0)
			{
				countAfterSeriesRestart++;
			}
			
			if (!generateWineSeries || i % alcoPeriod != 0)
			{
				continue;
			}
			
			var info = GetAlcoholInfo(i + startAt, obstaclesReq, reqs, alcoPeriod);

			bool nextAlco = countAfterSeriesRestart == nextAlcoIndex;
			int prevLastStrip = 0;
			if (info.StripeSet || nextAlco)
			{
				if (info.StripeSet)
				{
					if (lastStripe != info.Stripe)
					{
						// Rewrites the previous bottles into a ramp toward the new lane. From -1
						// to 1, series is 4, and the last three bottles become 0.5, 0, -0.5 after
						// the earlier -1 bottles. The ramp stops early when there are too few
						// bottles or when spacing breaks from alcoPeriod.
						int series = Mathf.Abs(info.Stripe) * 2 + Mathf.Abs(lastStripe * 2);
						for (int j = 0; j != series - 1; j++)
						{
							if (reqs.Count < j + (j == 0 ? 1 : 2))
							{
								break;
							}
							if (j == 0 && Mathf.Abs(reqs[reqs.Count - j - 1].IndexNumber - (i + startAt)) != alcoPeriod)
							{
								break;
							}
							if (j != 0 && Mathf.Abs(reqs[reqs.Count - j - 1].IndexNumber - reqs[reqs.Count - j - 2].IndexNumber) != alcoPeriod)
							{
								break;
							}
							reqs[reqs.Count - j - 1].Stripe = info.Stripe + (lastStripe > info.Stripe ? 1 : -1) * ((j + 1) / 2f);
						}

						lastStripe = info.Stripe;
					}
				}
				else if (nextAlco)
				{
					// Moves one lane inward from an edge lane, or to a random side from the middle
					// lane.
					prevLastStrip = lastStripe;
					if (lastStripe == -1)
					{
						lastStripe += 1;
					}
					else if (lastStripe == 1)
					{
						lastStripe -= 1;
					}
					else
					{
						lastStripe += Tools.RandomBool ? 1 : -1;
					}
				}

				// nextAlcoIndex starts at 0, so the first bottle of each wine series always
				// triggers a lane shift.
				nextAlcoIndex = countAfterSeriesRestart +
				                Mathf.CeilToInt(Tools.RandomExp(2f, 2f, 7.5f));
			}

			// Softens a shift by putting the previous adjacent bottle halfway: from -1 to 0, it
			// moves to -0.5.
			if (nextAlco && reqs.Count > 0 && Mathf.Abs(reqs[reqs.Count - 1].IndexNumber - (i + startAt)) == alcoPeriod)
			{
				reqs[reqs.Count - 1].Stripe = (lastStripe + prevLastStrip) / 2f;
			}
			
			ObstacleRequest request = new ObstacleRequest
			                          {
										  IndexNumber = i + startAt,
										  Type = Obstacle.ObstacleType.Alcohol,
										  Stripe = lastStripe,
										  Height = info.Height
			                          };
			
			reqs.Add(request);
		}

		return reqs;
	}
	#endregion

	/// <summary>
	/// Result of GetAlcoholInfo. StripeSet is true only when Stripe came from a nearby obstacle's
	/// FreeStripes.
	/// </summary>
	class AlcoholBottleInfo
	{
		public float Height { get; set; }
		public int Stripe { get; set; }
		public bool StripeSet { get; set; }
	}
	
	/// <summary>
	/// Uses the nearest obstacle request within 5 parts. The lane is a random pick from its
	/// FreeStripes. For obstacles avoided by going up or down, the height is (5 - dist) / 5 times a
	/// sign: dist 0 gives ±1, dist 2 gives ±0.6, and dist 5 gives 0. Up is positive and Down is
	/// negative. UpDown follows the sign of a previous bottle within one period in normal mode,
	/// otherwise it is random. Any other avoid way leaves the height at 0.
	/// </summary>
	AlcoholBottleInfo GetAlcoholInfo(int currentIndex, List<ObstacleRequest> obstaclesReq, List<ObstacleRequest> alcoReq, int? alcoholPeriod)
	{
		var nearestReq = NearestObstacle(obstaclesReq, currentIndex, 5);
		var obstacle = nearestReq != null ? GetObstacle(nearestReq.Type) : null;
		var dist = nearestReq != null ? Mathf.Abs(nearestReq.IndexNumber - currentIndex) : 0;

		float height = 0;
		int stripe = 0;
		bool stripeset;
		
		if (nearestReq != null && nearestReq.FreeStripes != null && nearestReq.FreeStripes.Count > 0)
		{
			stripe = nearestReq.FreeStripes[Random.Range(0, nearestReq.FreeStripes.Count)];
			stripeset = true;
		}
		else
		{
			stripeset = false;
		}

		if (obstacle != null)
		{
			if (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown)
			{
				int add = 0;
				if (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up)
				{
					add = 1;
				}
				else if (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down)
				{
					add = -1;
				}
				else if (alcoholPeriod.HasValue)
				{
					var prevBottle = NearestObstacle(alcoReq, currentIndex, alcoholPeriod.Value + 1);
					add = prevBottle != null && Mathf.Abs(prevBottle.Height) > 0.0001f
						       ? (prevBottle.Height > 0f ? 1 : -1)
						       : Tools.RandomBool ? 1 : -1;
				}
				else
				{
					add = Tools.RandomBool ? 1 : -1;
				}
				
				height = (5 - dist) / 5f * add;
			}
		}

		return new AlcoholBottleInfo
		{
			Height = height,
			Stripe = stripe,
			StripeSet = stripeset
		};
	}
	#endregion

	/// <summary>
	/// Calls InitObstacle(null) again on every alcohol item that is currently generated.
	/// </summary>
	public static void ReinitBottles()
	{
		var alco = Instance.generatedObstacles.Where(obstacle => obstacle.Type == Obstacle.ObstacleType.Alcohol).ToList();
		foreach(var obstacle in alco)
		{
			obstacle.InitObstacle(null);
		}
	}
	
	#region Unity
	/// <summary>
	/// Registers the singleton and merges the prefab lists from HidrancesProperties and
	/// ItemsProperties. Powerups are set only in game mode 0; in survival they are limited to
	/// GoldenStaff and Claw. First throws when no alcohol prefab exists.
	/// </summary>
	void Awake()
	{
		Instance = this;

		obstacles = new List<Obstacle>();
		obstacles.AddRange(HidrancesProperties.Instance.obstacles);
		obstacles.AddRange(ItemsProperties.Instance.obstacles);

		Obstacles = obstacles.Where(obstacle => Obstacle.IsObstacle(obstacle.gameObject)).ToList();
		if (PlayerPrefs.GetInt("GameMode") == 0)
		{
			Powerups = obstacles.Where(obstacle => (!GameController.IsSurvival ? 
				Obstacle.IsPowerUp(obstacle.gameObject) : 
				obstacle.Type == Obstacle.ObstacleType.GoldenStaff || obstacle.Type == Obstacle.ObstacleType.Claw)).ToList();
		}
		oneStripeObstacles = Obstacles.Where(obstacle => obstacle.Width == Obstacle.ObstacleWidth.OneStripe).ToList();
		allStripeObstacles = Obstacles.Where(obstacle => obstacle.Width == Obstacle.ObstacleWidth.AllStripes).ToList();
		
		obstaclesFreq = new ChangingFrequency()
		{
			Frequency = SpeedProperties.Instance.obstaclesFreqFrequence,
			Min = SpeedProperties.Instance.obstaclesFreqMin,
			Max = SpeedProperties.Instance.obstaclesFreqMax,
			ChangeCoefficient = SpeedProperties.Instance.obstaclesFreqChangeCoefficient
		};
		
		doubleStripeFreq = new ChangingFrequency()
		{
			Frequency = SpeedProperties.Instance.doubleStripeFreqFrequence,
			Min = SpeedProperties.Instance.doubleStripeFreqMin,
			Max = SpeedProperties.Instance.doubleStripeFreqMax,
			ChangeCoefficient = SpeedProperties.Instance.doubleStripeFreqChangeCoefficient
		};
		
		Wine = obstacles.Where(obstacle => Obstacle.IsAlcohol(obstacle.gameObject)).First();
	}

	/// <summary>
	/// Registers each prefab with the pool, with count 100 for alcohol and 15 for everything else.
	/// </summary>
	void Start()
	{
		foreach (var obstacle in obstacles)
		{
			ObjectsPool.Instance.AddPoolElement(new ObjectsPool.PoolElement()
			                                    {
				                                    obj = obstacle.transform,
													count = obstacle.Type == Obstacle.ObstacleType.Alcohol ? 100 : 15
			                                    });
		}
	}
	#endregion
	
	/// <summary>
	/// Clears all planning state and puts both frequencies back to their last assigned values.
	/// Powerups are rebuilt because the survival flag can differ between runs.
	/// </summary>
	public void Restart()
	{
		if (PlayerPrefs.GetInt("GameMode") == 0)
		{
			Powerups = obstacles.Where(obstacle => (!GameController.IsSurvival ? 
				Obstacle.IsPowerUp(obstacle.gameObject) : 
				obstacle.Type == Obstacle.ObstacleType.GoldenStaff || obstacle.Type == Obstacle.ObstacleType.Claw)).ToList();
		}
		requests = new List<ObstacleRequest>();
		obstaclesGenerated = 0;
		
		generatedObstacles = new List<Obstacle>();
		
		obstaclesLastIndexes = new List<int>();
		noObstaclesParts = new List<int>();
		for(int i = 0 ; i != obstacles.Count ; i++)
		{
			obstaclesLastIndexes.Add(-1);
		}
		
		if (obstaclesFreq == null)
		{
			obstaclesFreq = new ChangingFrequency()
			{
				Frequency = SpeedProperties.Instance.obstaclesFreqFrequence,
				Min = SpeedProperties.Instance.obstaclesFreqMin,
				Max = SpeedProperties.Instance.obstaclesFreqMax,
				ChangeCoefficient = SpeedProperties.Instance.obstaclesFreqChangeCoefficient
			};
		}
		
		obstaclesFreq.Reset();
		
		if (doubleStripeFreq == null)
		{
			doubleStripeFreq = new ChangingFrequency()
			{
				Frequency = SpeedProperties.Instance.doubleStripeFreqFrequence,
				Min = SpeedProperties.Instance.doubleStripeFreqMin,
				Max = SpeedProperties.Instance.doubleStripeFreqMax,
				ChangeCoefficient = SpeedProperties.Instance.doubleStripeFreqChangeCoefficient
			};
		}
		
		doubleStripeFreq.Reset();
	}
	
	void Update()
	{
		UpdatedDestroyedObstacles();
	}

	#region Obstacles
	/// <summary>
	/// Offsets the index by the distance covered in time, rounded to whole parts: speed * time = 30
	/// with a part length of 10 gives 3 parts ahead.
	/// </summary>
	public static void AddObstacleRequest(Obstacle.ObstacleType type, object initObject, int currentIndex, float speed, float time)
	{
		int currIndex = currentIndex + (Mathf.RoundToInt((speed * time) / TerrainPart.Length));
		AddObstacleRequest(type, initObject, currIndex);
	}
	
	public static void AddObstacleRequest(Obstacle.ObstacleType type, object initObject, int index)
	{
		Instance.requests.Add(new ObstacleRequest() { Type = type, IndexNumber = index, InitObj = initObject });
	}
	
	/// <summary>
	/// Drops only obstacle-type requests in [startAt, startAt + count), frees those parts in
	/// BuildingsController, and marks them all so later PlanObstacles calls skip them. Repeated
	/// calls can add duplicate entries, which Contains tolerates.
	/// </summary>
	public static void RemoveObstacleRequests(int startAt, int count)
	{
		var reqsToRemove = Instance.requests
			.Where(request => Obstacle.IsObstacleType(request.Type)
			                  && request.IndexNumber >= startAt
			                  && request.IndexNumber < startAt + count).ToList();
		
		foreach (var req in reqsToRemove)
		{
			Instance.requests.Remove(req);
		}
		
		BuildingsController.RemoveOccupiedParts(startAt, count);
		
		for (int j = 0; j != count; j++)
		{
			Instance.noObstaclesParts.Add(j + startAt);
		}
	}

	/// <summary>
	/// Deactivates only items classified as obstacles, so bottles and powerups stay visible.
	/// </summary>
	public static void HideCurrentObstacles()
	{
		foreach (var obstacle in Instance.generatedObstacles)
		{
			if (Obstacle.IsObstacle(obstacle.gameObject))
			{
				obstacle.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// An instance whose parent no longer carries a TerrainPart is treated as returned and stops
	/// being tracked.
	/// </summary>
	void UpdatedDestroyedObstacles()
	{
		var recycled = generatedObstacles.Where(obst => obst.transform.parent.GetComponent<TerrainPart>() == null).ToList();
		foreach(var obst in recycled)
		{
			generatedObstacles.Remove(obst);
		}
	}
	
	static int GetLastObstacleIndex(Obstacle.ObstacleType type)
	{
		Obstacle obstacle = null;
		int lastIndex = -1;
		foreach (var obst in Instance.generatedObstacles)
		{
			if (obstacle != null)
			{
				lastIndex = obstacle.IndexNumber;
			}
			if (obst.Type == type && obst.IndexNumber > lastIndex)
			{
				obstacle = obst;
			}
		}
		
		return obstacle != null ? obstacle.IndexNumber : lastIndex;
	}

	/// <summary>
	/// Every request at exactly this index, in list order.
	/// </summary>
	static List<ObstacleRequest> GetObstacleRequest(int currIndex)
	{
		List<ObstacleRequest> result = new List<ObstacleRequest>();
		for(int i = 0; i != Instance.requests.Count; i++)
		{
			if (Instance.requests[i].IndexNumber != currIndex)
			{
				continue;
			}
			result.Add(Instance.requests[i]);
		}
		return result;
	}

	/// <summary>
	/// Unlike the range overload, this removes requests of every type at the index.
	/// </summary>
	public static void RemoveObstacleRequests(int currIndex)
	{
		List<ObstacleRequest> tempRequests = GetObstacleRequest(currIndex);
		foreach (ObstacleRequest req in tempRequests)
		{
			Instance.requests.Remove(req);
		}
	}

	static bool ObstacleRequested(Obstacle.ObstacleType type)
	{
		return Instance.requests.Any(request => request.Type == type);
	}
	
	/// <summary>
	/// Drops all requests placed before the given index.
	/// </summary>
	static void RemoveOlderRequests(int index)
	{
		var toRemove = Instance.requests.Where(request => request.IndexNumber < index).ToList();
		foreach (var req in toRemove)
		{
			Instance.requests.Remove(req);
		}
	}
	
	/// <summary>
	/// Called with a terrain part's transform. For each request at that part's index, it takes a
	/// pooled copy of the prefab, parents it, copies height, stripe and free lanes, then
	/// initialises it with InitObj. Requests stay in the list after use.
	/// </summary>
	public static void GenerateObstacle(Transform parent)
	{
		if (!Instance.generationEnabled)
		{
			return;
		}

		int currIndex = parent.GetComponent<TerrainPart>().IndexNumber;
		
		if (currIndex < Instance.startAtPart)
		{
			return;
		}
		
		var requests = GetObstacleRequest(currIndex);

		foreach (var req in requests)
		{
			Obstacle obstacle = GetObstacle(req.Type);
			
			Obstacle obst = ObjectsPool.Push(obstacle.transform).GetComponent<Obstacle>();
			obst.transform.parent = parent;
			
			obst.Height = req.Height;
			obst.Stripe = req.Stripe;
			obst.FreeStripes = req.FreeStripes;

			obst.InitObstacle(req.InitObj);
			
			Instance.generatedObstacles.Add(obst);
			Instance.obstaclesGenerated++;
			
			if (Obstacle.IsPowerUpType(obst.Type))
			{
			}
		}
	}
	#endregion
	
	void OnGUI()
	{
		if (Debug.isDebugBuild)
		{
		}
	}

	#region inner classes
	/// <summary>
	/// One planned placement. Stripe can be fractional, as on bottle ramps between lanes, and
	/// FreeStripes lists the lanes the obstacle leaves passable.
	/// </summary>
	public class ObstacleRequest
	{
		public ObstacleRequest()
		{
		}

		/// <summary>
		/// FreeStripes is not copied, so a doubled obstacle request carries none.
		/// </summary>
		public ObstacleRequest(ObstacleRequest request)
		{
			Type = request.Type;
			IndexNumber = request.IndexNumber;
			InitObj = request.InitObj;
			Stripe = request.Stripe;
			Height = request.Height;
		}

		public Obstacle.ObstacleType Type { get; set; }
		public int IndexNumber { get; set; }
		public object InitObj { get; set; }
		public float Stripe { get; set; }
		public float Height { get; set; }
		public List<int> FreeStripes { get; set; }

		/// <summary>
		/// Types not listed keep their current FreeStripes, which is null on a new request. Arc
		/// gets a random lane.
		/// </summary>
		public void Init()
		{
			switch (Type)
			{
				case Obstacle.ObstacleType.Arc:
					FreeStripes = new List<int>() { Random.Range(-1, 2) };
					break;
				case Obstacle.ObstacleType.ArcMiddle:
					FreeStripes = new List<int>() { 0 };
					break;
				case Obstacle.ObstacleType.BuildingMiddle:
					FreeStripes = new List<int>() { 0 };
					break;
				case Obstacle.ObstacleType.SideLeft:
					FreeStripes = new List<int>() { -1 };
					break;
				case Obstacle.ObstacleType.SideRight:
					FreeStripes = new List<int>() { 1 };
					break;
				case Obstacle.ObstacleType.BuildingLeft:
					FreeStripes = new List<int>() { -1 };
					break;
				case Obstacle.ObstacleType.BuildingRight:
					FreeStripes = new List<int>() { 1 };
					break;
				case Obstacle.ObstacleType.ArcLeft:
					FreeStripes = new List<int>() { -1 };
					break;
				case Obstacle.ObstacleType.ArcRight:
					FreeStripes = new List<int>() { 1 };
					break;
			}
		}

		public override string ToString()
		{
			return string.Format("ObstacleRequest. Type: {0}. Index: {1}. Stripe: {2}. Height: {3}. InitObj: {4}.", Type, IndexNumber, Stripe, Height, InitObj);
		}
	}

	/// <summary>
	/// A frequency multiplied by ChangeCoefficient on each Change and clamped to [Min, Max].
	/// Starting at 0.2 with coefficient 1.1 it becomes 0.22, and Period is then ceil(1 / 0.22) = 5.
	/// </summary>
	public class ChangingFrequency
	{
		float initialFrequency;
		float frequency;
		
		public ChangingFrequency()
		{
		}
		
		public float Min { private get; set; }
		public float Max { private get; set; }
		public float ChangeCoefficient { private get; set; }
		
		public void Change()
		{
			frequency *= ChangeCoefficient;
			
			if (frequency > Max)
			{
				frequency = Max;
			}
			// Min is applied after Max, so Min wins if the bounds are inverted.
			if (frequency < Min)
			{
				frequency = Min;
			}
		}

		public float Frequency
		{
			get { return frequency; }
			// Assigning also records the value Reset returns to.
			set
			{
				frequency = value;
				initialFrequency = frequency;
			}
		}
		
		public int Period
		{
			get { return Mathf.CeilToInt(1 / Frequency); }
		}
		
		public void Reset()
		{
			frequency = initialFrequency;
		}
	}
	#endregion
}
