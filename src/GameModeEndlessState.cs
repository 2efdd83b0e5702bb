/*
 * Defines the three states the endless mode steps through; the controller switches between them by
 * name. Intro sends the player and the active employees into the agency, then moves to InGame once
 * the player arrives. InGame starts the clock, task acceptance and customer spawning, then watches
 * the lives remaining to trigger GameOver. GameOver stops the player, shows the end notifier, and
 * opens the tally screen once that notifier closes. Every state reads its UI by casting
 * ScreenManager's current screen, so each one needs a screen of the matching type.
 */
using UnityEngine;

public abstract class GameModeEndlessState : GameState
{
	public GameModeEndlessState(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
}

//------------------------------------------------------------
// GameModeEndlessState_Intro
//------------------------------------------------------------
public class GameModeEndlessState_Intro : GameModeEndlessState
{
	private Player m_player;
	
	public GameModeEndlessState_Intro(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	~GameModeEndlessState_Intro()
	{
		m_player = null;
	}
	
	public override void Enter(object param1, object param2)
	{
		// The player is cached so that Update can poll their arrival every frame.
		m_player = CharacterManager.Player;
		
		// tell player he is arriving
		m_player.BrainController.ChangeState("EnterAgency", null, null);
		
		// tell everyone else to do the same
		System.Collections.Generic.List<Employee> aliveEmployees = CharacterManager.ActiveEmployees;
		// Employees are staggered by their order in the list: the first gets a delay of 0, the
		// second 1, the third 2. The player receives null instead.
		float delay = 0.0f;
		foreach (Employee employee in aliveEmployees)
		{
			employee.BrainController.ChangeState("EnterAgency", delay, null);
			delay += 1.0f;
		}
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
		// Only the player's arrival is checked before play starts; the employees are not waited
		// for.
		if (m_player.ArrivedAtMoveToLocation())		
		{
			m_gameMode.GameStateController.ChangeState("InGame", null, null);
		}
	}
}


//------------------------------------------------------------
// GameModeEndlessState_InGame
//------------------------------------------------------------
public class GameModeEndlessState_InGame : GameModeEndlessState
{	
	public GameModeEndlessState_InGame(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		// hide game start notifier window
		InGameRoot gameRoot = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		if (gameRoot != null)
		{
			gameRoot.m_gameStartNotifierWindow.ShowWindow(false);
		}
		
		// show clock
		EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
		if (endlessRoot != null)
		{
			endlessRoot.m_endlessTopInterfaceBar.ShowClock(true);
			endlessRoot.m_endlessTopInterfaceBar.ClockEnabled = true;
		}
		
		// Task acceptance, customer spawning and the countdown are all switched on together when
		// play begins.
		CharacterManager.Player.ReadyToAcceptTasks = true;
		CharacterManager.Player.MotionController.ChangeState("Cheer", null, null);
		
		CharacterManager.SpawnCustomers = true;
		DayManager.ClockCountdownEnabled = true;
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{	
		// look for game over
		EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
		int numLives = endlessRoot.m_endlessTopInterfaceBar.NumLivesRemaining;
		// Game over waits while another window has focus, so this test repeats each frame until
		// that window lets go.
		if (numLives <= 0 && InterfaceManager.DoesWindowAlreadyHaveFocus == false)
		{
			m_gameMode.GameStateController.ChangeState("GameOver", null, null);
		}
		else
		{		
			// test code
			// remove life button
			if (Global.CheatEnabled() && Input.GetKeyDown(KeyCode.F1))
			{
				ScreenManager.Instance.CurrentScreen.GameMode.LoseLife(m_gameMode.gameObject);
			}
		}
	}
}


//------------------------------------------------------------
// GameModeEndlessState_GameOver
//------------------------------------------------------------
public class GameModeEndlessState_GameOver : GameModeEndlessState
{	
	/// <summary>
	/// Update only handles ShowingEndNotifier, so once the tally screen opens this state does
	/// nothing more per frame.
	/// </summary>
	private enum SubState
	{
		ShowingEndNotifier,
		ShowingTallyScreen,
		Finished
	}
	
	private NotifierWindow m_endNotifierWindow;
	private SubState m_subState;
	
	public GameModeEndlessState_GameOver(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		// player should stop what i's doing and stop accepting tasks
		CharacterManager.Player.ReadyToAcceptTasks = false;
		CharacterManager.Player.ClearTaskQueue();
		CharacterManager.Player.MotionController.ChangeState("Cheer", null, null);
		
		// show the end notifier
		InGameRoot inGameRoot = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		if (inGameRoot != null)
		{
			// The window is kept so that Update can poll whether the player has closed it.
			m_endNotifierWindow = inGameRoot.m_gameEndNotifierWindow;
			m_endNotifierWindow.ShowWindow(true);
			AudioManager.Instance.ChangeMusicTrack(inGameRoot.m_tallyMusicTrack, true);
		}
	
		m_subState = SubState.ShowingEndNotifier;
		
		// don't allow input any more
		Screen screen = ScreenManager.Instance.CurrentScreen;
		// Input is switched off only when the current screen is an EndlessScreen; the type test
		// also rejects null.
		if (screen != null && screen is EndlessScreen)
		{
			((EndlessScreen)screen).InputEnabled = false;
		}
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
		switch(m_subState)
		{
		case SubState.ShowingEndNotifier:
			// Uses the legacy active flag. The tally screen appears once the notifier's GameObject
			// is inactive and no other window holds focus.
			if (!m_endNotifierWindow.gameObject.active && InterfaceManager.DoesWindowAlreadyHaveFocus == false)
			{
				m_subState = SubState.ShowingTallyScreen;
				
				EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
				endlessRoot.m_endlessTallyScreen.ShowWindow(true);
			}
			break;
		}
	}
}
