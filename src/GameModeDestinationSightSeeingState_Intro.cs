/*
 * Opens the sightseeing stage by sending the player into the agency. The stage switches to InGame
 * once the player reaches where it was moving to.
 */
using UnityEngine;

public class GameModeDestinationSightSeeingState_Intro : GameModeDestinationSightSeeingState
{
    public GameModeDestinationSightSeeingState_Intro(string name, GameStateController gameStateController) : base(name, gameStateController) { }

    private Player m_player;

    ~GameModeDestinationSightSeeingState_Intro()
    {
        m_player = null;
    }

    public override void Enter(object param1, object param2)
    {
        m_player = CharacterManager.Player;

        m_player.BrainController.ChangeState("EnterAgency", null, null);
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
        if (m_player.ArrivedAtMoveToLocation())
        {
            m_gameMode.GameStateController.ChangeState("InGame", null, null);
        }
    }
}
