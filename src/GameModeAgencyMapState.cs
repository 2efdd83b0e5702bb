using UnityEngine;

// Abstract state of the agency map
public abstract class GameModeAgencyMapState : GameState
{
	public GameModeAgencyMapState(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
}

// State triggered when entering the agency map scene
public class GameModeAgencyMapState_Intro : GameModeAgencyMapState
{
	public GameModeAgencyMapState_Intro(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
	}
}

// State describing the normal state of the agency map
public class GameModeAgencyMapState_Idle : GameModeAgencyMapState
{
	public GameModeAgencyMapState_Idle(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
	}
}
