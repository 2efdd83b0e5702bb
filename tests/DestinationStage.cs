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
	/// Every tutorial counts as seen unless a test asks otherwise, so the mode starts at Intro.
	/// </summary>
	public DestinationStage(Global.DestinationType destinationType, Global.FlightDestinationType flightDestination, Global.LocationType location, float dayDuration)
	{
		m_agency = new AgencyStage(Global.DifficultyType.Beginner);
		Game.CurrentLocation = location;
		Game.CurrentDestination = destinationType;
		Game.CurrentFlightDestination = flightDestination;
		DayManager.DayDuration = dayDuration;
		DayManager.ClockCountdownEnabled = false;
		foreach (Global.TutorialType tutorialType in Enum.GetValues(typeof(Global.TutorialType)))
		{
			ProfileManager.Instance.CurrentPlayerProfile.SetHasSeenTutorial(tutorialType, true);
		}
		m_agency.m_customerPrefab.m_patienceControllerPrefab = null;

		m_satisfactionPrefab = Prefab("SatisfactionBar");
		SatisfactionController satisfactionController = m_satisfactionPrefab.AddComponent<SatisfactionController>();
		satisfactionController.m_fillBar = FrontendStage.Child(m_satisfactionPrefab, "Fill").transform;

		BuildDestinationRoot();
	}

	void BuildDestinationRoot()
	{
		GameObject rootObject = new GameObject("DestinationRoot");
		rootObject.active = false;
		m_root = rootObject.AddComponent<DestinationRoot>();

		m_root.m_genericTutorialWindow = TutorialWindow(rootObject, "GenericTutorial");
		m_root.m_beachTutorialWindow = TutorialWindow(rootObject, "BeachTutorial");
		m_root.m_danceTutorialWindow = TutorialWindow(rootObject, "DanceTutorial");
		m_root.m_foodTutorialWindow = TutorialWindow(rootObject, "FoodTutorial");
		m_root.m_gameStartNotifierWindow = FrontendStage.Child(rootObject, "GameStartNotifier").AddComponent<NotifierWindow>();
		m_root.m_gameEndNotifierWindow = FrontendStage.Child(rootObject, "GameEndNotifier").AddComponent<NotifierWindow>();

		GameObject tallyObject = FrontendStage.Child(rootObject, "DestinationTallyScreen");
		m_tally = tallyObject.AddComponent<DestinationTallyScreen>();
		m_tally.m_continueButton = FrontendStage.Child(tallyObject, "Continue").AddComponent<UIButton>();
		m_tally.m_satisfactionLabel = MicroGameStage.Label("Satisfaction", tallyObject.transform);
		m_tally.m_customersServedLabel = MicroGameStage.Label("CustomersServed", tallyObject.transform);
		m_root.m_destinationTallyScreen = m_tally;

		GameObject failedObject = FrontendStage.Child(rootObject, "DestinationFailedScreen");
		m_failed = failedObject.AddComponent<DestinationFailedScreen>();
		m_failed.m_yesButton = FrontendStage.Child(failedObject, "Retry").AddComponent<UIButton>();
		m_failed.m_noButton = FrontendStage.Child(failedObject, "WorldMap").AddComponent<UIButton>();
		m_root.m_destinationFailedScreen = m_failed;

		GameObject barObject = FrontendStage.Child(rootObject, "DestinationTopInterfaceBar");
		m_topBar = barObject.AddComponent<DestinationTopInterfaceBar>();
		m_topBar.m_satisfactionLabel = MicroGameStage.Label("Satisfaction", barObject.transform);
		m_topBar.m_customersServedLabel = MicroGameStage.Label("CustomersServed", barObject.transform);
		m_topBar.m_customersLostLabel = MicroGameStage.Label("CustomersLost", barObject.transform);
		m_topBar.m_lifeSprites = new PackedSprite[] { FrontendStage.Child(barObject, "Life0").AddComponent<PackedSprite>(), FrontendStage.Child(barObject, "Life1").AddComponent<PackedSprite>(), FrontendStage.Child(barObject, "Life2").AddComponent<PackedSprite>() };
		m_topBar.m_clockSprite = FrontendStage.Child(barObject, "Clock").AddComponent<PackedSprite>();
		m_topBar.m_clockHand = FrontendStage.Child(barObject, "ClockHand").transform;
		m_root.m_destinationTopInterfaceBar = m_topBar;

		rootObject.active = true;

		// The windows are hidden in the scene until shown.
		foreach (Window window in new Window[] { m_root.m_genericTutorialWindow, m_root.m_beachTutorialWindow, m_root.m_danceTutorialWindow, m_root.m_foodTutorialWindow,
			m_root.m_gameStartNotifierWindow, m_root.m_gameEndNotifierWindow, m_tally, m_failed })
		{
			window.gameObject.SetActiveRecursively(false);
		}
	}

	static InGameTutorialInfoWindow TutorialWindow(GameObject parent, string name)
	{
		GameObject windowObject = FrontendStage.Child(parent, name);
		InGameTutorialInfoWindow window = windowObject.AddComponent<InGameTutorialInfoWindow>();
		window.m_continueButton = FrontendStage.Child(windowObject, "Continue").AddComponent<UIButton>();
		return window;
	}

	/// <summary>
	/// The destination type's root, named as the screen shuts it down, with its component made
	/// inactive so the test can set its fields before Awake.
	/// </summary>
	public T BuildTypeRoot<T>(Action<T> setUp) where T : DestinationTypeRoot
	{
		GameObject rootObject = new GameObject("DestinationTypeRoot");
		rootObject.active = false;
		T typeRoot = rootObject.AddComponent<T>();
		setUp(typeRoot);
		rootObject.active = true;
		return typeRoot;
	}

	/// <summary>
	/// The stage's game mode, its tuning set before Awake (which registers its states).
	/// </summary>
	public T BuildGameMode<T>(Action<T> setUp) where T : GameMode
	{
		GameObject modeObject = new GameObject("DestinationStageRoot");
		modeObject.active = false;
		T gameMode = modeObject.AddComponent<T>();
		setUp(gameMode);
		modeObject.active = true;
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

	public DestinationScreen Start(int maxCustomers)
	{
		m_agency.BuildCharacterManager(maxCustomers, new Customer[] { m_agency.m_customerPrefab }, new float[] { 100 }, 0);
		ScreenManager.Instance.ChangeScreen(ScreenManager.ScreenType.Destination);
		return (DestinationScreen)ScreenManager.Instance.CurrentScreen;
	}

	public GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.transform.parent = m_agency.m_prefabs.transform;
		return prefab;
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

	public static string StateName()
	{
		State state = ScreenManager.Instance.CurrentScreen.GameMode.GameStateController.CurrentState;
		return state != null ? state.Name : "";
	}
}
