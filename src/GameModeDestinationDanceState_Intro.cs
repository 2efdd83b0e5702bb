/*
 * Sends the player into the "EnterAgency" brain state on Enter, then switches to "InGame" in the
 * first Update where he reports arriving at his move location.
 */
using UnityEngine;

public class GameModeDestinationDanceState_Intro : GameModeDestinationDanceState
{
    /// <summary>
    /// Set in Enter; Update relies on Enter having run first.
    /// </summary>
    private Player m_player;

    //-----------------------------------------------------------------
    public GameModeDestinationDanceState_Intro( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    ~GameModeDestinationDanceState_Intro()
    {
        // The finalizer drops the cached player reference.
        m_player = null;
    }
    
    //---------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        m_player = CharacterManager.Player;

        m_player.BrainController.ChangeState( "EnterAgency" );
    }
    
    //---------------------------------------------------------------
    public override void Exit()
    {
    }

    //-----------------------------------------------------------------
    public override void Update()
    {
        // Checked every frame, so the switch happens on the first frame of arrival.
        if( m_player.ArrivedAtMoveToLocation() )
        {
            // Move to the next state
            m_gameMode.GameStateController.ChangeState( "InGame" );
        }
    }
}
