using UnityEngine;

/// <summary>
/// State of a game mode; m_gameMode is the mode that owns the GameStateController.
/// </summary>
public abstract class GameState : State
{
	protected GameMode m_gameMode;

	public GameState(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
		m_gameMode = gameStateController.GameMode;
	}

	~GameState()
	{
		m_gameMode = null;
	}
}
