/*
 * Ends a failed dance round. Enter freezes the player, halts spawning, closes the dance micro-game
 * and switches to the tally music. Update waits three seconds and then for no window to hold focus
 * before showing the failed screen, after which the state sits in ShowingFailedScreen.
 */
using UnityEngine;

public class GameModeDestinationDanceState_Failed : GameModeDestinationDanceState
{
    private enum SubState
    {
        Delay,
        ShowingFailedScreen,
        Finished,
    }

    /// <summary>
    /// Reset to Delay on each Enter, so re-entering the state starts the wait again.
    /// </summary>
    private SubState m_subState;
    
    /// <summary>
    /// Seconds remaining before the failed screen may appear.
    /// </summary>
    private float m_timer;
    
    //-----------------------------------------------------------------
    public GameModeDestinationDanceState_Failed( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        CharacterManager.Player.ReadyToAcceptTasks = false;
        // The queue is cleared and the player set to Idle so any task in progress stops at once.
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState( "Idle" );
        CharacterManager.SpawnCustomers = false;
        
        // The dance micro-game holds the focus, which the failed screen waits for; close it as
        // GameOver does.
        MicroGameDance microDance = (MicroGameDance)((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
        // The null check avoids an exception when the destination has no dance micro-game.
        if( microDance != null )
        {
            microDance.CloseMicroGame();
        }
        
        m_subState = SubState.Delay;
        // At 60 frames per second this is about 180 frames.
        m_timer = 3.0f;
        
        AudioManager.Instance.ChangeMusicTrack( destinationRoot.m_tallyMusicTrack, forceReset:true );
    }
    
    //-----------------------------------------------------------------
    public override void Exit()
    {
    }

    //-----------------------------------------------------------------
    public override void Update()
    {
        switch( m_subState )
        {
            case SubState.Delay:
            {
                m_timer -= Time.deltaTime;
                
                // If focus is still held when the timer runs out, the timer keeps dropping below
                // zero and the test repeats each frame until focus is released.
                if( m_timer <= 0.0f && InterfaceManager.DoesWindowAlreadyHaveFocus == false )
                {
                    m_subState = SubState.ShowingFailedScreen;

                    DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                    
                    destinationRoot.m_destinationFailedScreen.ShowWindow();
                }
            }
            break;
        }
    }
}
