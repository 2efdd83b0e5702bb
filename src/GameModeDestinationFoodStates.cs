/*
 * Implements the food destination mode's states, each switched by name through the mode's
 * GameStateController. GenericTutorial and FoodTutorial mark their tutorial as seen on entry. When
 * the window's button is tapped, they continue to FoodTutorial if the food tutorial is still
 * unseen, or else to Intro. Intro builds a hidden satisfaction bar for each food table and walks
 * the player in before switching to InGame. InGame spawns customer groups until the day ends and
 * then moves to GameOver, or to Failed when no lives remain. GameOver sends the remaining
 * customers away, awards a trophy and opens the tally screen once the area is clear.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GameModeDestinationFoodState : GameState
{
	public GameModeDestinationFoodState(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
}

public class GameModeDestinationFoodState_Intro : GameModeDestinationFoodState
{
	private Player m_player;
	
	public GameModeDestinationFoodState_Intro(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
	~GameModeDestinationFoodState_Intro ()
	{
		m_player = null;
	}
	public override void Enter (object param1, object param2)
	{
		GameModeDestinationFood gameMode = (GameModeDestinationFood)m_gameMode;
		
		// When the game starts, everything will be inactive, so the "Intro" state
		// takes care of preparing the game area.
		
		// Create satisfaction controllers for food tables
		List<Station> foodTables = StationManager.Instance.GetStationsOfType(Station.StationType.FoodTable);
		
		// Every food table gets its own bar from the prefab, placed above it, starting half full
		// and hidden; customers pick it up from the table when they arrive.
		foreach(Station foodTableStation in foodTables)
		{
			FoodTableStation foodTable = (FoodTableStation)foodTableStation;
			
			GameObject go = (GameObject)GameObject.Instantiate(gameMode.m_satisfactionControllerPrefab);
			go.transform.parent = foodTable.transform;
			go.transform.localPosition = new Vector3(0f, 40f, 5f);
			
			foodTable.SatisfactionController = go.GetComponent<SatisfactionController>();
			foodTable.SatisfactionController.Owner = foodTable;
			foodTable.SatisfactionController.SetSatisfaction(0.5f); // Give people half-hungry bar
			foodTable.SatisfactionController.FillDuration = gameMode.m_satisfactionFillDuration;
			foodTable.SatisfactionController.DrainDuration = gameMode.m_satisfactionDrainDuration;
			
			
			// The bar stays hidden here; a customer's arrival calls Show on it.
			foodTable.SatisfactionController.gameObject.SetActiveRecursively(false);
		}
				
		m_player = CharacterManager.Player;
		
		// Have the player intro into the game field
		m_player.BrainController.ChangeState("EnterAgency");
	}
	
	public override void Exit ()
	{
		
	}
	
	public override void Update ()
	{
		// Play stays in Intro until the player reaches the walk-in target.
		if(m_player.ArrivedAtMoveToLocation())
		{
			m_gameMode.GameStateController.ChangeState("InGame");
			
		}
	}
}

public class GameModeDestinationFoodState_InGame : GameModeDestinationFoodState
{
	/// <summary>
	/// Seconds until the next spawn attempt.
	/// </summary>
	private float m_customerSpawnTimer;
	
	/// <summary>
	/// Customers spawned this stage, compared against m_maxCustomersForStage; it counts
	/// individuals, not groups.
	/// </summary>
	private int m_numCustomersSpawned;
	
	public GameModeDestinationFoodState_InGame(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
	
	public override void Enter (object param1, object param2)
	{
		// Reset stuff that was hidden
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		
		if(destinationRoot != null)
		{
			destinationRoot.m_gameStartNotifierWindow.ShowWindow(false);
		
			destinationRoot.m_destinationTopInterfaceBar.ShowClock(true);
		}
		
		CharacterManager.Player.ReadyToAcceptTasks = true;
		CharacterManager.Player.MotionController.ChangeState("Cheer");
		
		DayManager.ClockCountdownEnabled = true;
		
		// The first spawn attempt comes one second after play begins.
		m_customerSpawnTimer = 1f;
		
		m_numCustomersSpawned = 0;
	}
	
	public override void Exit ()
	{
		
	}
	
	public override void Update ()
	{
		bool endOfDay = DayManager.EndOfDay;
		
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		
		int numLivesRemaining = destinationRoot.m_destinationTopInterfaceBar.NumLivesRemaining;
		
		if(!endOfDay)
		{
			SpawnInCustomers();
		}
		
		// If there are no active customers and the day is over, we're done with this round	
		if(CharacterManager.NumActiveCustomers <= 0 && endOfDay && numLivesRemaining > 0 && ((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject == null)
		{	
			// The round completes only when the day is over, every customer has left, lives remain
			// and nothing is being dragged; otherwise the check repeats next frame.
			m_gameMode.GameStateController.ChangeState("GameOver");
			
		}
		
		// If player ran out of lives, fail out
		if(numLivesRemaining <= 0)
		{
			// This check runs every frame, even before the day ends; it cannot pass together with
			// the GameOver check, which requires lives above zero.
			m_gameMode.GameStateController.ChangeState("Failed");
			return;
		}
		
		// GLOBAL CHEATS
		if(Global.CheatEnabled())
		{
			// With cheats enabled, F1 ends the round at once, and F2 first adds a large
			// satisfaction amount to the top bar.
			if(Input.GetKeyDown(KeyCode.F1))
			{
				m_gameMode.GameStateController.ChangeState("GameOver");
			}
			if(Input.GetKeyDown(KeyCode.F2))
			{
				destinationRoot.m_destinationTopInterfaceBar.AddToSatisfaction(10000, destinationRoot.m_destinationTopInterfaceBar.gameObject);
				m_gameMode.GameStateController.ChangeState("GameOver");
			}
		}
	}
	
	private void SpawnInCustomers()
	{
		
		GameModeDestinationFood gameMode = (GameModeDestinationFood)m_gameMode;
		
		// Spawning stops for good once the stage total is reached.
		if(m_numCustomersSpawned >= gameMode.m_maxCustomersForStage)
			return;
		
		m_customerSpawnTimer -= Time.deltaTime;
		
		// The timer only fires while under the active-customer limit; a successful spawn picks the
		// next interval from the mode's range, and a failed one retries after 2 seconds.
		if(m_customerSpawnTimer <= 0f && CharacterManager.NumActiveCustomers < gameMode.m_maxActiveCustomers)
		{
			if(SpawnInCustomer())
			{
				// Reset the timer
				m_customerSpawnTimer = Random.Range(gameMode.m_minCustomerSpawnTime, gameMode.m_maxCustomerSpawnTime);
			}
			else
			{
				m_customerSpawnTimer = 2f;
			}
		}
	}
	
	
	/// <summary>
	/// Spawns one group of one or two customers at a free food table. It returns false when no
	/// table is free or a spawn fails partway; customers already spawned in that group stay.
	/// </summary>
	private bool SpawnInCustomer()
	{
		GameModeDestinationFood gameMode = (GameModeDestinationFood)m_gameMode;
		
		Station station = StationManager.Instance.FindAvailableEmptyStationOfType(Station.StationType.FoodTable, Character.CharacterType.Customer);
		
		if(station == null)
		{
			return false;
		}
		
		// Try to place two people at a booth (minus those that have one person)
		List<Station> foodTables = StationManager.Instance.GetStationsOfType(Station.StationType.FoodTable);
		
		// Look for the appropriate station for allocating the
		// customer that's about to be spawned in. 
		// If the number of single occupant customers is less than the
		// desired amount, create a single occupant table.
		// Else, create a two-occupant table
		
		int numSingleOccupantTables = 0;
		int numDoubleOccupantTables = 0;
		int maxOccupantsToAssign = 2;
		// Tables with one occupant or one reservation count as single tables; wholly empty tables
		// are counted in numDoubleOccupantTables as tables still open to either group size.
		foreach(Station foodTableStation in foodTables)
		{
			if(foodTableStation.NumOccupants > 0 || foodTableStation.NumReservations > 0)
			{
				// If there is one occupant in this table, then it must be a single occupant booth.
				if(foodTableStation.NumOccupants == 1 || foodTableStation.NumReservations == 1)
				{
					numSingleOccupantTables++;
				}
			}
			else
			{
				numDoubleOccupantTables++;
			}
		}
		
		int singleCustomersNeeded = gameMode.m_desiredNumSingleOccupantTables - numSingleOccupantTables;
		
		// Example: with two single tables wanted and one existing, singleCustomersNeeded is 1;
		// three empty tables make the group size a coin flip between 1 and 2, while a single empty
		// table makes it 1.
		if(singleCustomersNeeded > 0)
		{
			// If there are more empty tables than single customer tables still needed, choose
			// randomly between creating a one or two-person customer group for the
			// table. Otherwise, just spawn a one-person customer group.
			if(numDoubleOccupantTables > singleCustomersNeeded)
			{
				if(Random.Range(0, 100) < 50)
					maxOccupantsToAssign = 2;
				else
					maxOccupantsToAssign = 1;
			}
			else
			{
				maxOccupantsToAssign = 1;
			}
		}
		else
		{
			maxOccupantsToAssign = 2;
		}
		 
		// Prevent station from being allocated more than it can support
		if(maxOccupantsToAssign > station.MaxOccupants)
			maxOccupantsToAssign = station.MaxOccupants;
		
		// Only spawn in once set of customers at a time (prevents 3-person bugs)
		for(; m_numCustomersSpawned + maxOccupantsToAssign > gameMode.m_maxCustomersForStage; maxOccupantsToAssign--)
		{	
		}
		
		// By here the group size has been cut to the station's MaxOccupants and, by the empty
		// loop, to what the stage total still allows; for example, 9 spawned of a maximum of 10
		// turns a group of 2 into 1.
		for(int j = 0; j < maxOccupantsToAssign; ++j)
		{
			Character character = CharacterManager.Instance.GetNextCharacterToSpawn(CharacterManager.Instance.CustomerSpawnData);
		
			Character newCharacter = null;
			if(character != null)
			{
				newCharacter = CharacterManager.Instance.SpawnCharacter(CharacterManager.Instance.CustomerSpawnData, character);
			}
			
			// A failed spawn abandons the rest of the group and reports failure, which sets the 2
			// second retry.
			if(newCharacter == null)
			{
				return false;
			}
			else
			{
				if(newCharacter is Customer)
				{
					Customer customer = (Customer)newCharacter;
					
					// Get the game mode component
					GameModeDestinationFoodCustomer customerGameMode = newCharacter.gameObject.GetComponent<GameModeDestinationFoodCustomer>();
					// Pooled customers may already carry this component; it is added only once,
					// then reset on each spawn, which also rebuilds the food sequence.
					if(customerGameMode == null)
					{
						customerGameMode = customer.gameObject.AddComponent<GameModeDestinationFoodCustomer>();
						
						customerGameMode.Customer = customer;
					}
					
					customer.GameModeCustomer = customerGameMode;
					
					customerGameMode.ObjectPoolReset();
						
					// Customize for this game mode
					customer.OverrideDefaultServices = true;
					// Leaving the desired service at None makes JustArrivedAtStation start the
					// ordering cycle when the customer reaches the table.
					customer.ClearDesiredServices();
					customer.AddDesiredService(ServicesManager.ServiceType.None);
					
					// Since they didn't follow the typical spawn routine, set their
					// start node explicitly
					PathNode spawnNode = customer.Path.GetRandomSpawnStartNode();
					customer.transform.position = spawnNode.Position;
					
					customer.MotionController.ChangeState("Idle");
					customer.BrainController.ChangeState("MoveToStation", station);
					
					// Group members start 90 units apart along x so they do not overlap at the
					// spawn node.
					customer.transform.position += new Vector3(j * -90f, 0f, 0f);
					
					// Customize satisfaction rates
					customerGameMode.m_minCustomerDecisionTime = gameMode.m_minCustomerDecisionTime;
					// The decision delays and boost are copied from the game mode on every spawn,
					// after ObjectPoolReset, which does not read them.
					customerGameMode.m_maxCustomerDecisionTime = gameMode.m_maxCustomerDecisionTime;
					customerGameMode.m_serviceSatisfactionBoost = gameMode.m_serviceSatisfactionBoost;
					
					m_numCustomersSpawned++;
				}
			}
		}
		
		return true;
	}
}
	
public class GameModeDestinationFoodState_GameOver : GameModeDestinationFoodState
{
	/// <summary>
	/// Update acts only in ShowingEndNotifier; the other values leave the state idle.
	/// </summary>
	private enum SubState
	{
		ShowingEndNotifier,
		ShowingTallyScreen,
		Finished
	};
	
	private NotifierWindow			m_endNotifierWindow;
	
	private SubState				m_subState;
	
	public GameModeDestinationFoodState_GameOver(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
	
	/// <summary>
	/// Stops the player taking tasks, shows the end notifier and forces all remaining customers to
	/// leave.
	/// </summary>
	public override void Enter (object param1, object param2)
	{
		// Show the success window, and show the award tally screen once the window is closed
		
		CharacterManager.Player.ReadyToAcceptTasks = false;
		CharacterManager.Player.ClearTaskQueue();
		CharacterManager.Player.MotionController.ChangeState("Cheer");
		
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		
		if(destinationRoot != null)
		{
			m_endNotifierWindow = destinationRoot.m_gameEndNotifierWindow;
			
			m_endNotifierWindow.ShowWindow(false);
		}
		
		// Force the rest of the customers to leave the area
		foreach(Customer customer in CharacterManager.ActiveCustomers)
		{
			customer.BrainController.ForceChangeState("LeaveAgency", customer.CurrentStation);
		}
		
		m_subState = SubState.ShowingEndNotifier;
		
		GameModeDestinationFood gameMode = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
		
		// The vegetarian trophy is awarded in Location3 Paris when the chicken count kept by the
		// customers is zero.
		if(Game.CurrentLocation == Global.LocationType.Location3 && Game.CurrentFlightDestination == Global.FlightDestinationType.Paris)
		{
			if(gameMode.m_numChickenServed <= 0)
			{
				if(!TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian))
				{
					TrophyManager.Instance.UnlockTrophy(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian);
				}
			}
		}
		
		AudioManager.Instance.ChangeMusicTrack(destinationRoot.m_tallyMusicTrack, true);
	}
	
	public override void Exit ()
	{
	}
	
	public override void Update ()
	{
		switch(m_subState)
		{
			case SubState.ShowingEndNotifier:
			{
				
				// The tally screen opens once every customer has gone, the end notifier is closed
				// and no window has focus; the sub-state then changes, so it opens only once.
				if(CharacterManager.ActiveCustomers.Count <= 0 && m_endNotifierWindow.gameObject.active == false && InterfaceManager.DoesWindowAlreadyHaveFocus == false)
				{
					m_subState = SubState.ShowingTallyScreen;
					
					DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
					
					destinationRoot.m_destinationTallyScreen.ShowWindow(true);
				}
				break;
			}
		}
	}
}

public class GameModeDestinationFoodState_GenericTutorial : GameModeDestinationFoodState
{
	public GameModeDestinationFoodState_GenericTutorial(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
	
	/// <summary>
	/// The generic tutorial is marked as seen as soon as it is shown, not when it is dismissed.
	/// </summary>
	public override void Enter (object param1, object param2)
	{
		// Show success window end of round message
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		
		playerProfile.SetHasSeenTutorial(Global.TutorialType.DestinationGeneric, true);
		
		destinationRoot.m_genericTutorialWindow.ShowWindow(true);
		
		destinationRoot.m_genericTutorialWindow.m_continueButton.SetInputDelegate(ButtonInputDelegate);
	}
	
	public override void Exit ()
	{
	}
	
	public override void Update ()
	{
	}
	
	/// <summary>
	/// Only a tap on the continue button closes the window; the food tutorial follows if it has not
	/// been seen, otherwise play starts with Intro.
	/// </summary>
	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		
		// Handle other events
		if(pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(pointerInfo.targetObj == destinationRoot.m_genericTutorialWindow.m_continueButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				destinationRoot.m_genericTutorialWindow.CloseWindow();
				
				if(!playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationFood))
				{
					m_gameMode.GameStateController.ChangeState("FoodTutorial");
				}
				else
				{
					m_gameMode.GameStateController.ChangeState("Intro");
				}
			}
		}
	}
}

public class GameModeDestinationFoodState_FoodTutorial : GameModeDestinationFoodState
{
	public GameModeDestinationFoodState_FoodTutorial(string name, GameStateController gameStateController)
		: base(name, gameStateController)
	{
		
	}
	
	/// <summary>
	/// Marks the food tutorial as seen when it is shown; its continue button always leads to Intro.
	/// </summary>
	public override void Enter (object param1, object param2)
	{
		// Show success window end of round message
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		
		playerProfile.SetHasSeenTutorial(Global.TutorialType.DestinationFood, true);
		
		destinationRoot.m_foodTutorialWindow.ShowWindow(true);
		
		destinationRoot.m_foodTutorialWindow.m_continueButton.SetInputDelegate(ButtonInputDelegate);
	}
	
	public override void Exit ()
	{
	}
	
	public override void Update ()
	{
	}
	
	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		
		// Handle other events
		if(pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(pointerInfo.targetObj == destinationRoot.m_foodTutorialWindow.m_continueButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				destinationRoot.m_foodTutorialWindow.CloseWindow();
				m_gameMode.GameStateController.ChangeState("Intro");
			}
		}
	}
}
