/*
 * On entry, the player is sent through the EnterAgency brain state. Each frame, the state polls
 * whether the player has reached its move target, and switches the mode to InGame once it has.
 */
using UnityEngine;

/// <summary>
/// Walks the player onto the beach, then switches to InGame.
/// </summary>
public class GameModeDestinationBeachState_Intro : GameModeDestinationBeachState
{
	private Player m_player;

	public GameModeDestinationBeachState_Intro(string name, GameStateController gameStateController) : base(name, gameStateController) { }

	public override void Enter(object param1, object param2)
	{
		m_player = CharacterManager.Player;

		m_player.BrainController.ChangeState("EnterAgency");
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		if (m_player.ArrivedAtMoveToLocation())
		{
			m_gameMode.GameStateController.ChangeState("InGame");
		}
	}
}
