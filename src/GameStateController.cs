using UnityEngine;

/// <summary>
/// The state machine of a GameMode; the mode calls Update every frame.
/// </summary>
public class GameStateController : StateMachine
{
	GameMode m_gameMode;

	public GameStateController(GameMode gameMode) : base(gameMode)
	{
		m_gameMode = gameMode;
	}

	~GameStateController()
	{
		m_gameMode = null;
	}

	public void Update()
	{
		UpdateStateMachine();
	}

	#region Properties
	public GameMode GameMode
	{
		get { return m_gameMode; }
	}
	#endregion
}
