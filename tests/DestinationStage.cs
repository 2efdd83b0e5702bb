using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A destination stage as its scenes would hold it: the agency stage's Game, paths, customer
/// prefab (without patience hearts: destination customers have satisfaction bars instead) and
/// CharacterManager; the "Destination" scene's DestinationRoot with its windows and top bar; the
/// destination type's root; the stage's game mode and stations. Start() makes the destination
/// screen current, which starts the mode on its first frame.
/// </summary>
public class DestinationStage
{
	public AgencyStage m_agency;
	public DestinationRoot m_root;
	public DestinationTopInterfaceBar m_topBar;
	public DestinationTallyScreen m_tally;
	public DestinationFailedScreen m_failed;
	public GameObject m_satisfactionPrefab;
	public Station m_waiting;

	/// <summary>
	/// A fresh game at the destination's location that loads it from the title screen. Every
	/// tutorial counts as seen unless a test asks otherwise, so the mode starts at Intro.
	/// </summary>
	public DestinationStage(Global.DestinationType destinationType, Global.FlightDestinationType flightDestination, Global.LocationType location, float dayDuration)
		: this(Boot(destinationType, flightDestination, location), dayDuration, () => ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Destination, false))
	{
	}

	/// <summary>
	/// The destination that load starts loading (the travel map's Fly, in a running game), its
	/// scenes built while it loads.
	/// </summary>
	public DestinationStage(AgencyStage agency, float dayDuration, Action load)
	{
		m_agency = agency;
		FrontendStage.InFrame(load);
		AgencyStage.BuildStageRoot("DestinationStageRoot");
		DayManager.DayDuration = dayDuration;
		DayManager.ClockCountdownEnabled = false;
		foreach (Global.TutorialType tutorialType in Enum.GetValues(typeof(Global.TutorialType)))
		{
			ProfileManager.Instance.CurrentPlayerProfile.SetHasSeenTutorial(tutorialType, true);
		}
		m_agency.m_customerPrefab.m_patienceControllerPrefab = null;

		m_satisfactionPrefab = m_agency.Prefab("SatisfactionBar");
		SatisfactionController satisfactionController = m_satisfactionPrefab.AddComponent<SatisfactionController>();
		satisfactionController.m_fillBar = FrontendStage.Child(m_satisfactionPrefab, "Fill").transform;

		BuildDestinationRoot();
	}

	static AgencyStage Boot(Global.DestinationType destinationType, Global.FlightDestinationType flightDestination, Global.LocationType location)
	{
		AgencyStage agency = new AgencyStage();
		Game.CurrentLocation = location;
		Game.CurrentDestination = destinationType;
		Game.CurrentFlightDestination = flightDestination;
		return agency;
	}

	void BuildDestinationRoot()
	{
		GameObject rootObject = new GameObject("DestinationRoot");
		rootObject.active = false;
		m_root = rootObject.AddComponent<DestinationRoot>();

		m_root.m_genericTutorialWindow = CareerStage.AddWindow<InGameTutorialInfoWindow>(rootObject, "GenericTutorial");
		m_root.m_beachTutorialWindow = CareerStage.AddWindow<InGameTutorialInfoWindow>(rootObject, "BeachTutorial");
		m_root.m_danceTutorialWindow = CareerStage.AddWindow<InGameTutorialInfoWindow>(rootObject, "DanceTutorial");
		m_root.m_foodTutorialWindow = CareerStage.AddWindow<InGameTutorialInfoWindow>(rootObject, "FoodTutorial");
		m_root.m_gameStartNotifierWindow = CareerStage.AddWindow<NotifierWindow>(rootObject, "GameStartNotifier");
		m_root.m_gameEndNotifierWindow = CareerStage.AddWindow<NotifierWindow>(rootObject, "GameEndNotifier");
		m_root.m_destinationTallyScreen = m_tally = CareerStage.AddWindow<DestinationTallyScreen>(rootObject, "DestinationTallyScreen");
		m_root.m_destinationFailedScreen = m_failed = CareerStage.AddWindow<DestinationFailedScreen>(rootObject, "DestinationFailedScreen");
		m_root.m_destinationTopInterfaceBar = m_topBar = CareerStage.AddWindow<DestinationTopInterfaceBar>(rootObject, "DestinationTopInterfaceBar", true);
		m_topBar.m_clockHand = FrontendStage.Child(m_topBar.gameObject, "ClockHand").transform;

		InGameMainMenu mainMenu = CareerStage.AddWindow<InGameMainMenu>(rootObject, "InGameMainMenu");
		mainMenu.m_optionsDialogPC = CareerStage.AddWindow<InGameOptionsDialogPC>(rootObject, "InGameOptionsDialogPC");
		mainMenu.m_mainMenuYesNoPrompt = CareerStage.AddYesNoDialog(rootObject, "MainMenuYesNoPrompt", YesNoDialog.YesAction.MainMenu);
		mainMenu.m_worldMapYesNoPrompt = CareerStage.AddYesNoDialog(rootObject, "WorldMapYesNoPrompt", YesNoDialog.YesAction.WorldMap);
		m_root.m_inGameMainMenu = mainMenu;

		rootObject.active = true;
	}

	/// <summary>
	/// A root object carrying T, built inactive so setUp sets its fields before Awake.
	/// </summary>
	static T BuildRoot<T>(string name, Action<T> setUp) where T : Component
	{
		GameObject rootObject = new GameObject(name);
		rootObject.active = false;
		T component = rootObject.AddComponent<T>();
		setUp(component);
		rootObject.active = true;
		return component;
	}

	/// <summary>
	/// The destination type's root, named as the screen shuts it down.
	/// </summary>
	public static T BuildTypeRoot<T>(Action<T> setUp) where T : DestinationTypeRoot
	{
		return BuildRoot("DestinationTypeRoot", setUp);
	}

	/// <summary>
	/// The stage's game mode under the stage root, its tuning set before Awake (which registers its
	/// states).
	/// </summary>
	public static T BuildGameMode<T>(Action<T> setUp) where T : GameMode
	{
		T gameMode = BuildRoot(typeof(T).Name, setUp);
		gameMode.transform.parent = AgencyStage.s_stageRoot.transform;
		return gameMode;
	}

	/// <summary>
	/// The waiting area, where customers sit when they arrive.
	/// </summary>
	public void BuildWaiting(int numSeats)
	{
		Vector3[] seats = new Vector3[numSeats];
		for (int i = 0; i < numSeats; i++)
		{
			seats[i] = new Vector3(i * 60, 0, 0);
		}
		m_waiting = AgencyStage.BuildStation<Station>(Station.StationType.Waiting, new Vector3(-350, 100, 0), seats, new Vector3[0], false);
	}

	/// <summary>
	/// The dance stage: four waiting seats, the dance micro-game in the type root and the mode
	/// playing the shipped song, a customer arriving every half second.
	/// </summary>
	public MicroGameDance BuildDance(Action<GameModeDestinationDance> setUp)
	{
		BuildWaiting(4);
		MicroGameDance dance = new MicroGameStage(m_agency).Window<MicroGameDance>("MicroGameDance", g =>
		{
			g.m_actionButtons = Array.ConvertAll(Enum.GetNames(typeof(MicroGameDance.ActionType)), n => FrontendStage.Button(g.gameObject, n));
			g.m_actionSprite = MicroGameStage.Sprite("Action", g.transform, 4, 2);
		});
		BuildTypeRoot<DestinationTypeRoot>(r => r.m_microGames = new DestinationTypeRoot.MicroGameInfo[] { new DestinationTypeRoot.MicroGameInfo { m_serviceType = ServicesManager.ServiceType.Dance, m_microGame = dance } });
		BuildGameMode<GameModeDestinationDance>(m =>
		{
			m.m_satisfactionControllerPrefab = m_satisfactionPrefab;
			m.m_danceMicroGameSongInfo = Resources.Load("Songs/DanceSong") as TextAsset;
			m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 0.5f;
			setUp(m);
		});
		return dance;
	}

	/// <summary>
	/// The beach mat's gesture game, hidden in its scene: a stroke (with its three-frame sprite)
	/// per triple of position in the window, start and end.
	/// </summary>
	public static MicroGameGestureWindow BuildGestureWindow(params Vector3[] strokes)
	{
		GameObject windowObject = new GameObject("MicroGameGestureWindow");
		windowObject.active = false;
		MicroGameGestureWindow window = windowObject.AddComponent<MicroGameGestureWindow>();
		window.m_gestureControls = new GestureControl[strokes.Length / 3];
		for (int i = 0; i < window.m_gestureControls.Length; i++)
		{
			GestureControl gesture = window.m_gestureControls[i] = FrontendStage.Child(windowObject, "Gesture" + i).AddComponent<GestureControl>();
			gesture.transform.localPosition = strokes[3 * i];
			gesture.m_startPosition = strokes[3 * i + 1];
			gesture.m_endPosition = strokes[3 * i + 2];
			gesture.m_sprite = MicroGameStage.Sprite("Stroke", gesture.transform, 3);
		}
		windowObject.active = true;
		windowObject.SetActiveRecursively(false);
		return window;
	}

	/// <summary>
	/// The shipped song's beats: (time, action) in order.
	/// </summary>
	public static List<KeyValuePair<float, MicroGameDance.ActionType>> SongBeats()
	{
		List<KeyValuePair<float, MicroGameDance.ActionType>> song = new List<KeyValuePair<float, MicroGameDance.ActionType>>();
		foreach (string line in (Resources.Load("Songs/DanceSong") as TextAsset).text.Split('\n'))
		{
			string[] parts = line.Trim().Split(' ');
			if (parts.Length == 2 && !line.StartsWith("#"))
			{
				song.Add(new KeyValuePair<float, MicroGameDance.ActionType>(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), (MicroGameDance.ActionType)Enum.Parse(typeof(MicroGameDance.ActionType), parts[1])));
			}
		}
		return song;
	}

	public DestinationScreen Start(int maxCustomers)
	{
		m_agency.BuildCharacterManager(maxCustomers, new Customer[] { m_agency.m_customerPrefab }, new float[] { 100 }, 0);
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Destination);
		return (DestinationScreen)ScreenManager.Instance.CurrentScreen;
	}

	/// <summary>
	/// Plays as the player would, one action a frame: a customer asking to be moved is dragged to
	/// a station of the list that offers what it wants; a customer waiting at its station is
	/// clicked while the player stands idle.
	/// </summary>
	public static void PlayFrame(List<Station> stations)
	{
		foreach (Customer customer in new List<Customer>(CharacterManager.ActiveCustomers))
		{
			if (customer.CurrentStation == null || customer.BrainController.CurrentState.Name != "AtStation")
			{
				continue;
			}
			if (customer.WaitingToMoveToAnotherStation)
			{
				Station station = stations.Find(s => s.SatisfiesService(customer.DesiredService) && s.CanCharacterMoveToThisStation(customer));
				if (station != null)
				{
					AgencyStage.Drag(AgencyStage.Body(customer), station.transform.position);
					return;
				}
			}
			else if (customer.WaitingForServiceAtStation && CharacterManager.Player.BrainController.CurrentState != null && CharacterManager.Player.BrainController.CurrentState.Name == "Idle")
			{
				AgencyStage.Click(AgencyStage.Body(customer));
				return;
			}
		}
		Host.Frame();
	}
}
