using UnityEngine;
using System.Collections.Generic;

// Abstract state of the career mode
public abstract class GameModeCareerState : GameState
{
	public GameModeCareerState(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
}

// State triggered when entering career mode
public class GameModeCareerState_Intro : GameModeCareerState
{
	private Player m_player;
	
	public GameModeCareerState_Intro(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	~GameModeCareerState_Intro()
	{
		m_player = null;
	}
	
	public override void Enter(object param1, object param2)
	{
		m_player = CharacterManager.Player;
		m_player.BrainController.ChangeState("EnterAgency");
		
		List<Employee> employees = CharacterManager.ActiveEmployees;
		
		// Each employee gets the next enter delay in list order, 0, 1, 2 seconds and so on, so they
		// walk in one after another.
		float enterDelay = 0.0f;
		foreach (Employee employee in employees)
		{
			employee.BrainController.ChangeState("EnterAgency", enterDelay);
			enterDelay += 1.0f;
		}
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
		// The move to InGame depends only on the player arriving. Employees may still be walking
		// when play starts.
		if (m_player.ArrivedAtMoveToLocation())
		{
			m_gameMode.GameStateController.ChangeState("InGame");
		}
	}
}

// State triggered after you enter career mode and finish your intro walk
public class GameModeCareerState_InGame : GameModeCareerState
{
	public GameModeCareerState_InGame(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
		if (inGameRoot != null)
		{
			// The null check only protects this block. A null root would still throw when Update
			// reads it.
			inGameRoot.m_gameStartNotifierWindow.ShowWindow(false);
			inGameRoot.m_inGameTopInterfaceBar.ShowClock(true);
		}
		
		// Enable spawning of stuff
		Player player = CharacterManager.Player;
		player.ReadyToAcceptTasks = true;
		player.MotionController.ChangeState("Cheer");
		
		CharacterManager.SpawnCustomers = true;
		DayManager.ClockCountdownEnabled = true;
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
		int livesRemaining = inGameRoot.m_inGameTopInterfaceBar.NumLivesRemaining;
		
		// Check end of day conditions
		if (DayManager.EndOfDay)
		{
			// Once the day ends, spawning stops, but customers already in the agency are still
			// served.
			CharacterManager.SpawnCustomers = false;

			// Wait for the last customer to process and then fire game over state
			if (CharacterManager.NumActiveCustomers <= 0 && livesRemaining > 0)
			{
				m_gameMode.GameStateController.ChangeState("GameOver");
				return;
			}
		}

		// Check no more lives conditions
		if (livesRemaining <= 0)
		{
			m_gameMode.GameStateController.ChangeState("Failed");
			return;
		}
		
		// Super sneaky cheat conditions
		if (Global.CheatEnabled())
		{
			// F1 enables scoring mode that fills up potential plane seats
			if (Input.GetKeyDown(KeyCode.F1))
			{
				Global.FlightDestinationType[] availableFlightDestinations = Global.GetAvailableFlightDestinationTypeArray();
				foreach (Global.FlightDestinationType flightDestinationType in availableFlightDestinations)
				{
					// Puts 10 passengers on every available flight destination, adds 10000 score,
					// and ends the day.
					inGameRoot.m_inGameFlightDestinationTallyScreen.AddPassengerToFlightDestination(flightDestinationType, 10);
				}
				inGameRoot.m_inGameTopInterfaceBar.AddToScore(10000);
				// No return follows this change, so if F1 and F2 are pressed in the same frame
				// both blocks run.
				m_gameMode.GameStateController.ChangeState("GameOver");
			}
			
			// F2 fills up plane seats and enables excitement mode
			if (Input.GetKeyDown(KeyCode.F2))
			{
				Global.FlightDestinationType[] availableFlightDestinations = Global.GetAvailableFlightDestinationTypeArray();
				foreach (Global.FlightDestinationType flightDestinationType in availableFlightDestinations)
				{
					inGameRoot.m_inGameFlightDestinationTallyScreen.AddPassengerToFlightDestination(flightDestinationType, Global.GetMaxPlaneSeats());
				}
				inGameRoot.m_inGameTopInterfaceBar.AddToScore(10000);
				inGameRoot.m_inGameTopInterfaceBar.AddToExcitement(10000, inGameRoot.m_inGameTopInterfaceBar.gameObject);
				m_gameMode.GameStateController.ChangeState("GameOver");
			}
		}
	}
}

// State triggerd when the day ends with remaining lives
public class GameModeCareerState_GameOver : GameModeCareerState
{
	NotifierWindow m_endNotifierWindow;
	
	// Sub states
	enum SubState
	{
		ShowingEndNotifier,
		ShowingTallyScreen,
		Finished
	}
	SubState m_subState;
	
	public GameModeCareerState_GameOver(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		// Disable the AI
		Player player = CharacterManager.Player;
		player.ReadyToAcceptTasks = false;
		player.ClearTaskQueue();
		player.MotionController.ChangeState("Cheer");
		
		// Show a closed windows
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
		if (inGameRoot != null)
		{
			m_endNotifierWindow = inGameRoot.m_gameEndNotifierWindow;
			m_endNotifierWindow.ShowWindow(false);
		}
		
		m_subState = SubState.ShowingEndNotifier;
		
		// This dereferences inGameRoot outside the null check above, so this state needs an
		// in-game screen.
		AudioManager.Instance.ChangeMusicTrack(inGameRoot.m_tallyMusicTrack, true);
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
		switch (m_subState)
		{
			// Show the game over notifier and it's animation
			case SubState.ShowingEndNotifier:
			{
				// The tally screen opens only after the notifier window has gone inactive and no
				// other window holds focus.
				if (m_endNotifierWindow.gameObject.active == false)
				{
					if (InterfaceManager.DoesWindowAlreadyHaveFocus == false)
					{
						// End of day has been reported, show the tally screen
						m_subState = SubState.ShowingTallyScreen;
						
						InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
						inGameRoot.m_inGameTallyScreen.ShowWindow(true);
					}
				}
			}
			break;
			
			// Show the tally screen and it's animation
			case SubState.ShowingTallyScreen:
			{
				// Stay here forever
			}
			break;
		}
	}
}

// State triggered when the player is out of lives
public class GameModeCareerState_Failed : GameModeCareerState
{
	// Sub states
	enum SubState
	{
		Delay,
		ShowingFailedScreen,
		Finished
	}
	SubState m_subState;
	float m_timer;
	
	public GameModeCareerState_Failed(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;

		// Disable stuff
		Player player = CharacterManager.Player;
		player.ReadyToAcceptTasks = false;
		player.ClearTaskQueue();
		player.MotionController.ChangeState("Idle");
		CharacterManager.SpawnCustomers = false;
		
		// Show the failed screen later
		m_subState = SubState.Delay;
		// A 3 second pause on scaled time before the failed screen. The countdown stops while the
		// game is paused.
		m_timer = 3.0f;
		
		AudioManager.Instance.ChangeMusicTrack(inGameRoot.m_tallyMusicTrack, true);
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
		switch (m_subState)
		{
			// Delay a bit so the finale of the level can shine a bit
			case SubState.Delay:
			{
				m_timer -= Time.deltaTime;
				if (m_timer <= 0.0f)
				{
					// Once the timer has expired, the screen is still held back on each frame
					// until no other window has focus.
					if (InterfaceManager.DoesWindowAlreadyHaveFocus == false)
					{
						// Show the failed screen
						m_subState = SubState.ShowingFailedScreen;
						
						InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
						inGameRoot.m_inGameFailedScreen.ShowWindow(true);
					}
				}
			}
			break;
			
			// Stay here forever
			case SubState.ShowingFailedScreen: { } break;
		}
	}
}
