using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// An agency stage as its scenes would hold it, reached from the boot scene through the game's own
/// loading: under the stage scene's root "LocationStageRoot" the tagged CustomerPath /
/// PlayerPath / PedestrianPath paths, stations, employees and the CharacterManager with its
/// customer, player and pedestrian prefabs; the career game mode and the InGameRoot with the top
/// bar. Screen pixel (x, y) sees world (x - 512, y - 384).
/// Prefabs are active objects under an inactive holder, so they neither wake nor update, and their
/// copies come out active, as copies of prefab assets do.
/// </summary>
public class AgencyStage
{
	public FrontendStage.FrontendScene m_frontend;
	public GameObject m_prefabs;
	public Station m_waiting;
	public Station m_brochure;
	public Station m_destination;
	public Station m_cash;
	public Customer m_customerPrefab;
	public CharacterManager m_characterManager;
	public GameModeCareer m_gameMode;
	public InGameRoot m_inGameRoot;
	// The root of the stage scene being built: paths, stations, employees and the CharacterManager
	// go under it.
	public static GameObject s_stageRoot;

	public static readonly Vector3 DOOR = new Vector3(-450, -300, 0);

	/// <summary>
	/// Boots a fresh game (save folder, the boot scene) to the title screen with its scene and
	/// makes the prefab holder.
	/// </summary>
	public AgencyStage()
	{
		s_stageRoot = null;
		m_frontend = FrontendStage.BootToFrontend();

		m_prefabs = new GameObject("Prefabs");
		m_prefabs.active = false;
		m_customerPrefab = BuildCustomerPrefab("Customer");
	}

	/// <summary>
	/// Starts loading an in-game screen (InGame, InGameTutorial or Endless; by default
	/// LoadAndChangeScreen from the current screen) and, as the LoadingScreen loads the stage
	/// scene, makes its root with the paths. The stations and characters are built under it next.
	/// </summary>
	public void LoadStage(ScreenManager.ScreenType screenType = ScreenManager.ScreenType.InGame, Action load = null)
	{
		FrontendStage.InFrame(load ?? (() => ScreenManager.Instance.LoadAndChangeScreen(screenType, false)));
		Assert.Equal(screenType, ScreenManager.Instance.AfterLoadScreenType);

		BuildStageRoot("LocationStageRoot");
	}

	/// <summary>
	/// A stage scene's root, named as its screen shuts it down, with the paths.
	/// </summary>
	public static GameObject BuildStageRoot(string name)
	{
		s_stageRoot = new GameObject(name);
		BuildPath("CustomerPath", DOOR, new Vector3(450, -300, 0));
		BuildPath("PlayerPath", new Vector3(-450, -100, 0), new Vector3(450, -100, 0));
		BuildPath("PedestrianPath", new Vector3(-500, -380, 0), new Vector3(500, -380, 0));
		return s_stageRoot;
	}

	/// <summary>
	/// A straight path of three nodes (start spawn node, middle, end spawn node) and two segments.
	/// </summary>
	static void BuildPath(string tag, Vector3 from, Vector3 to)
	{
		GameObject pathObject = new GameObject(tag);
		pathObject.transform.parent = s_stageRoot.transform;
		pathObject.active = false;
		pathObject.tag = tag;
		PathNode[] nodes = new PathNode[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject nodeObject = new GameObject("Node" + i);
			nodeObject.transform.parent = pathObject.transform;
			nodeObject.transform.position = Vector3.Lerp(from, to, i * 0.5f);
			nodes[i] = nodeObject.AddComponent<PathNode>();
		}
		nodes[0].m_spawnStart = true;
		nodes[2].m_spawnEnd = true;
		for (int i = 0; i < 2; i++)
		{
			GameObject segmentObject = new GameObject("Segment" + i);
			segmentObject.transform.parent = pathObject.transform;
			PathSegment segment = segmentObject.AddComponent<PathSegment>();
			segment.m_node0 = nodes[i];
			segment.m_node1 = nodes[i + 1];
		}
		pathObject.AddComponent<Path>();
		pathObject.active = true;
	}

	/// <summary>
	/// The waiting area (customers sit), brochure and destination desks, and the cash desk (a queue
	/// of two), each clickable through a box collider.
	/// </summary>
	public void BuildStations(int numWaitingSeats)
	{
		Vector3[] seats = new Vector3[numWaitingSeats];
		for (int i = 0; i < numWaitingSeats; i++)
		{
			seats[i] = new Vector3(i * 50, 0, 0);
		}
		m_waiting = BuildStation<Station>(Station.StationType.Waiting, new Vector3(-350, 100, 0), seats, new Vector3[0], false);
		m_brochure = BuildStation<Station>(Station.StationType.Brochure, new Vector3(-100, 100, 0), new Vector3[] { new Vector3(0, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true);
		m_destination = BuildStation<Station>(Station.StationType.Destination, new Vector3(100, 100, 0), new Vector3[] { new Vector3(0, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true);
		m_cash = BuildStation<CashStation>(Station.StationType.Cash, new Vector3(300, 100, 0), new Vector3[] { new Vector3(0, -60, 0), new Vector3(0, -110, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true);
	}

	public static T BuildStation<T>(Station.StationType type, Vector3 position, Vector3[] customerLocations, Vector3[] playerLocations, bool stand) where T : Station
	{
		GameObject stationObject = new GameObject(type + "Station");
		stationObject.transform.parent = s_stageRoot.transform;
		stationObject.active = false;
		stationObject.transform.position = position;
		BoxCollider collider = stationObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(80, 80, 10);
		collider.center = new Vector3(0, 0, 20);
		T station = stationObject.AddComponent<T>();
		typeof(Station).GetField("m_stationType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(station, type);
		station.m_customerLocations = Array.ConvertAll(customerLocations, p => new Station.Location { m_position = p });
		station.m_playerLocations = Array.ConvertAll(playerLocations, p => new Station.Location { m_position = p });
		station.m_shouldStandAtStation = stand;
		station.m_serviceTime = 1.0f;
		stationObject.active = true;
		return station;
	}

	/// <summary>
	/// A customer prefab wanting a brochure and nothing else (its plan: Brochure, Flight, Pay), with
	/// its patience hearts, balloon and micro-game portrait prefabs.
	/// </summary>
	public Customer BuildCustomerPrefab(string name)
	{
		GameObject customerObject = Prefab(name);
		BoxCollider collider = customerObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(40, 100, 10);
		collider.center = new Vector3(0, 50, -10);
		Customer customer = customerObject.AddComponent<Customer>();
		customer.m_serviceProbabilities = new Customer.ServiceProbabilities();
		SetServiceProbabilities(customer, 0);
		customer.m_serviceProbabilities.m_brochure = 100;

		GameObject patienceObject = Prefab(name + "Patience");
		PackedSprite hearts = patienceObject.AddComponent<PackedSprite>();
		hearts.animations = new UVAnimation[] { new UVAnimation("hearts", 18, 0f, false) };
		patienceObject.AddComponent<PatienceController>();
		customer.m_patienceControllerPrefab = patienceObject;

		GameObject balloonObject = Prefab(name + "Balloon");
		BalloonController balloon = balloonObject.AddComponent<BalloonController>();
		balloon.m_balloonSprite = ChildSprite(balloonObject, "Balloon");
		balloon.m_arrowSprite = ChildSprite(balloonObject, "Arrow");
		balloon.m_warningSprite = ChildSprite(balloonObject, "Warning");
		customer.m_balloonControllerPrefab = balloonObject;

		customer.m_microGamePortraitPrefab = Prefab(name + "Portrait");
		customer.m_microGamePortraitPrefab.AddComponent<MicroGamePortrait>();
		return customer;
	}

	public static void SetServiceProbabilities(Customer customer, float probability)
	{
		Customer.ServiceProbabilities p = customer.m_serviceProbabilities;
		p.m_activities = p.m_brochure = p.m_flightMeal = p.m_date = p.m_flight = p.m_hotel = p.m_passport = p.m_tickets = probability;
	}

	/// <summary>
	/// An object under the prefab holder.
	/// </summary>
	public GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.transform.parent = m_prefabs.transform;
		return prefab;
	}

	static PackedSprite ChildSprite(GameObject parent, string name)
	{
		GameObject spriteObject = new GameObject(name);
		spriteObject.transform.parent = parent.transform;
		return spriteObject.AddComponent<PackedSprite>();
	}

	/// <summary>
	/// An employee standing (waiting) at the position, looking after the station types.
	/// </summary>
	public Employee BuildEmployee(Vector3 position, params Station.StationType[] stationTypes)
	{
		GameObject employeeObject = new GameObject("Employee");
		employeeObject.transform.parent = s_stageRoot.transform;
		employeeObject.active = false;
		employeeObject.transform.position = position;
		Employee employee = employeeObject.AddComponent<Employee>();
		employee.m_assignedStationTypes = stationTypes;
		employeeObject.active = true;
		return employee;
	}

	/// <summary>
	/// The CharacterManager with the customer prefabs and their spawn weights, a player prefab
	/// waiting at (0, -50) and pedestrian prefabs. It spawns a customer every two seconds and a
	/// pedestrian every four.
	/// </summary>
	public CharacterManager BuildCharacterManager(int maxCustomers, Customer[] customers, float[] weights, int numPedestrianPrefabs)
	{
		GameObject playerObject = Prefab("Player");
		playerObject.transform.position = new Vector3(0, -50, 0);
		Player player = playerObject.AddComponent<Player>();
		player.m_assignedStationTypes = new Station.StationType[0];

		CharacterManager.CharacterSpawnInfo[] pedestrianSpawnInfo = new CharacterManager.CharacterSpawnInfo[numPedestrianPrefabs];
		for (int i = 0; i < numPedestrianPrefabs; i++)
		{
			pedestrianSpawnInfo[i] = new CharacterManager.CharacterSpawnInfo();
			pedestrianSpawnInfo[i].m_character = Prefab("Pedestrian" + i).AddComponent<Pedestrian>();
			pedestrianSpawnInfo[i].m_probability = 50;
		}

		GameObject managerObject = new GameObject("CharacterManager");
		managerObject.transform.parent = s_stageRoot.transform;
		managerObject.active = false;
		m_characterManager = managerObject.AddComponent<CharacterManager>();
		m_characterManager.m_maxCustomers = maxCustomers;
		m_characterManager.m_customerSpawnInfo = new CharacterManager.CharacterSpawnInfo[customers.Length];
		for (int i = 0; i < customers.Length; i++)
		{
			m_characterManager.m_customerSpawnInfo[i] = new CharacterManager.CharacterSpawnInfo();
			m_characterManager.m_customerSpawnInfo[i].m_character = customers[i];
			m_characterManager.m_customerSpawnInfo[i].m_probability = weights[i];
		}
		m_characterManager.m_playerSpawnInfo = new CharacterManager.CharacterSpawnInfo();
		m_characterManager.m_playerSpawnInfo.m_character = player;
		m_characterManager.m_pedestrianSpawnInfo = pedestrianSpawnInfo;
		m_characterManager.m_minCustomerSpawnTime = m_characterManager.m_maxCustomerSpawnTime = 2;
		m_characterManager.m_minPedestrianSpawnTime = m_characterManager.m_maxPedestrianSpawnTime = 4;
		managerObject.active = true;
		return m_characterManager;
	}

	/// <summary>
	/// The rest of the loading screen's scenes: the stage's game mode T, the InGameRoot and, for
	/// the tutorial and endless, their roots. Runs until the screen is up and has started its game
	/// mode. The day lasts the default length unless the test has set another since booting.
	/// </summary>
	public T StartDay<T>() where T : GameMode
	{
		ScreenManager.ScreenType screenType = ScreenManager.Instance.AfterLoadScreenType;
		T gameMode = new GameObject(typeof(T).Name).AddComponent<T>();
		m_gameMode = gameMode as GameModeCareer;
		m_inGameRoot = CareerStage.BuildInGameRoot();
		if (screenType == ScreenManager.ScreenType.InGameTutorial)
		{
			CareerStage.BuildInGameTutorialRoot(2);
		}
		else if (screenType == ScreenManager.ScreenType.Endless)
		{
			// The endless mode's curves as set in its scene: patience runs 1x to 2x over the day,
			// wallets from their lowest to their highest.
			GameModeEndless endless = gameMode as GameModeEndless;
			endless.m_patienceMultiplierCurve = AnimationCurve.Linear(0, 1, 1, 2);
			endless.m_walletCurve = AnimationCurve.Linear(0, 0, 1, 1);
			CareerStage.BuildEndlessRoot();
		}

		BootStage.RunUntilScreen(screenType);
		// The screen starts its game mode on its first frame.
		Host.Frame();
		return gameMode;
	}

	/// <summary>
	/// Runs frames until the condition holds, at most the given seconds; true if it came to hold.
	/// </summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30f)
		{
			if (condition())
			{
				return true;
			}
			Host.Frame();
		}
		return condition();
	}

	/// <summary>
	/// Runs frames until an active customer matches, at most the given seconds; that customer, or
	/// null.
	/// </summary>
	public static Customer RunUntilCustomer(Predicate<Customer> match, float seconds)
	{
		Customer found = null;
		RunUntil(() => (found = CharacterManager.ActiveCustomers.Find(match)) != null, seconds);
		return found;
	}

	public static Vector3 ScreenPoint(Vector3 worldPosition)
	{
		return new Vector3(worldPosition.x + 512, worldPosition.y + 384, 0);
	}

	/// <summary>
	/// Presses the left button over one world point, moves to another and releases there.
	/// </summary>
	public static void Drag(Vector3 from, Vector3 to)
	{
		Host.SetMousePosition(ScreenPoint(from));
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMousePosition(ScreenPoint(to));
		Host.Frame();
		Host.SetMouseButton(0, false);
		Host.Frame();
	}

	public static void Click(Vector3 at)
	{
		Drag(at, at);
	}

	/// <summary>
	/// A point on the customer's body (its collider stands on its feet).
	/// </summary>
	public static Vector3 Body(Character character)
	{
		return character.Position + new Vector3(0, 50, 0);
	}

	public InGameTopInterfaceBar TopBar
	{
		get { return m_inGameRoot.m_inGameTopInterfaceBar; }
	}
}
