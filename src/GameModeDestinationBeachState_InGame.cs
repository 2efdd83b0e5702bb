/*
 * Runs the beach destination's day. On entry it hides the start notifier, shows the clock, readies
 * the player and starts the countdown. Each frame while the day lasts it spawns customers on a
 * timer. It switches to GameOver once the day has ended with no customers left, lives remaining
 * and nothing dragged, and to Failed as soon as lives run out. SpawnInCustomers keeps the timer
 * and the stage count, while SpawnInCustomer finds a free waiting station, spawns a character and
 * configures it from the game mode's settings.
 */
using UnityEngine;

public class GameModeDestinationBeachState_InGame : GameModeDestinationBeachState
{
	private float m_customerSpawnTimer;
	private int m_numCustomersSpawned;

	public GameModeDestinationBeachState_InGame(string name, GameStateController gameStateController) : base(name, gameStateController) { }

	public override void Enter(object param1, object param2)
	{
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		destinationRoot.m_gameStartNotifierWindow.ShowWindow(false);
		destinationRoot.m_destinationTopInterfaceBar.ShowClock(true);

		// The start-slush prompt shows until the player first makes a slush.
		if (!ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationBeachStartSlush))
		{
			DestinationTypeBeachRoot destinationTypeBeachRoot = (DestinationTypeBeachRoot)((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;
			destinationTypeBeachRoot.m_startSlushTutorial.SetActiveRecursively(true);
		}

		CharacterManager.Player.ReadyToAcceptTasks = true;
		CharacterManager.Player.MotionController.ChangeState("Cheer");

		DayManager.ClockCountdownEnabled = true;

		// The first spawn attempt comes one second after entry.
		m_customerSpawnTimer = 1.0f;
		// The count restarts on every entry, so a re-entered day can spawn the full stage quota
		// again.
		m_numCustomersSpawned = 0;
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		bool endOfDay = DayManager.EndOfDay;
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		int numLivesRemaining = destinationRoot.m_destinationTopInterfaceBar.NumLivesRemaining;

		if (!endOfDay)
		{
			SpawnInCustomers();
		}

		// All four conditions must hold, so the ending waits until any dragged object has been let
		// go.
		if (CharacterManager.NumActiveCustomers <= 0 && endOfDay && numLivesRemaining > 0 && ((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject == null)
		{
			m_gameMode.GameStateController.ChangeState("GameOver");
		}

		// This cannot fire in the same frame as GameOver, because GameOver needs more than zero
		// lives.
		if (numLivesRemaining <= 0)
		{
			m_gameMode.GameStateController.ChangeState("Failed");
		}
	}

	private void SpawnInCustomers()
	{
		GameModeDestinationBeach gameMode = (GameModeDestinationBeach)m_gameMode;

		// Once the stage quota is reached, the timer stops and no further spawns happen.
		if (m_numCustomersSpawned >= gameMode.m_maxCustomersForStage)
		{
			return;
		}

		m_customerSpawnTimer -= Time.deltaTime;
		// While active customers are at the cap, the timer keeps running below zero, so the first
		// frame with room spawns at once.
		if (m_customerSpawnTimer <= 0.0f && CharacterManager.NumActiveCustomers < gameMode.m_maxActiveCustomers)
		{
			if (SpawnInCustomer())
			{
				// After a success the next gap is random: with a minimum of 3 and a maximum of 6,
				// it falls between 3 and 6 seconds.
				m_customerSpawnTimer = Random.Range(gameMode.m_minCustomerSpawnTime, gameMode.m_maxCustomerSpawnTime);
				m_numCustomersSpawned++;
			}
			else
			{
				// A failed attempt retries after two seconds and does not count toward the quota.
				m_customerSpawnTimer = 2.0f;
			}
		}
	}

	/// <summary>
	/// Returns false when no waiting station is free or no character could be spawned. Pooled
	/// customers keep their game mode component and are set up again every time.
	/// </summary>
	private bool SpawnInCustomer()
	{
		Station waitingStation = StationManager.Instance.FindAvailableStationOfType(Station.StationType.Waiting, Character.CharacterType.Customer);
		if (waitingStation == null)
		{
			return false;
		}

		Character character = CharacterManager.Instance.GetNextCharacterToSpawn(CharacterManager.Instance.CustomerSpawnData);
		Character newCharacter = null;
		if (character != null)
		{
			newCharacter = CharacterManager.Instance.SpawnCharacter(CharacterManager.Instance.CustomerSpawnData, character);
		}

		// A spawned non-Customer still counts as a success but gets none of the beach setup; a
		// null spawn returns false.
		if (!(newCharacter is Customer))
		{
			return newCharacter != null;
		}

		GameModeDestinationBeach gameMode = (GameModeDestinationBeach)m_gameMode;
		Customer customer = (Customer)newCharacter;
		GameModeDestinationBeachCustomer gameModeCustomer = customer.gameObject.GetComponent<GameModeDestinationBeachCustomer>();
		if (gameModeCustomer == null)
		{
			gameModeCustomer = customer.gameObject.AddComponent<GameModeDestinationBeachCustomer>();
			gameModeCustomer.Customer = customer;
		}
		customer.GameModeCustomer = gameModeCustomer;

		gameModeCustomer.ObjectPoolReset();

		customer.OverrideDefaultServices = true;
		customer.ClearDesiredServices();
		// The customer's default services are replaced by the single service None.
		customer.AddDesiredService(ServicesManager.ServiceType.None);

		customer.transform.position = customer.Path.GetRandomSpawnStartNode().Position;
		customer.MotionController.ChangeState("Idle");
		customer.BrainController.ChangeState("MoveToStation", waitingStation);

		gameModeCustomer.SatisfactionController.Owner = customer;
		// Satisfaction starts half full, then fills or drains over the mode's durations.
		gameModeCustomer.SatisfactionController.SetSatisfaction(0.5f);
		gameModeCustomer.SatisfactionController.FillDuration = gameMode.m_satisfactionFillDuration;
		gameModeCustomer.SatisfactionController.DrainDuration = gameMode.m_satisfactionDrainDuration;
		gameModeCustomer.SatisfactionController.FillAutomaticallyBasedOnDesiredService = true;
		gameModeCustomer.m_minCustomerDecisionTime = gameMode.m_minCustomerDecisionTime;
		gameModeCustomer.m_maxCustomerDecisionTime = gameMode.m_maxCustomerDecisionTime;
		gameModeCustomer.m_serviceSatisfactionBoost = gameMode.m_serviceSatisfactionBoost;

		return true;
	}
}
