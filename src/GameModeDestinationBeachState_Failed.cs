/*
 * Ends a failed beach round. Enter stops the player from accepting tasks, clears his queue, idles
 * him, halts customer spawning and switches to the tally music. Update counts down three seconds
 * and then waits until no window holds focus before showing the failed screen. After that the
 * state stays in ShowingFailedScreen and Update has nothing more to do.
 */
using UnityEngine;

public class GameModeDestinationBeachState_Failed : GameModeDestinationBeachState
{
    private enum SubState
    {
        Delay,
        ShowingFailedScreen,
        Finished,
    }

    /// <summary>
    /// Starts at Delay on each Enter; Update advances it to ShowingFailedScreen.
    /// </summary>
    private SubState m_subState;
    
    /// <summary>
    /// Seconds left in the Delay sub-state, reduced by Time.deltaTime each frame.
    /// </summary>
    private float m_timer;
    
    //-----------------------------------------------------------------
    public GameModeDestinationBeachState_Failed( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        CharacterManager.Player.ReadyToAcceptTasks = false;
        // Clearing the queue and forcing Idle stops the player partway through a task instead of
        // letting him finish it.
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState( "Idle" );
        CharacterManager.SpawnCustomers = false;
        
        m_subState = SubState.Delay;
        // At 60 frames per second this delay lasts about 180 frames.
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
                
                // Both conditions must hold. If a window still has focus when the timer expires,
                // the timer keeps going negative and the check repeats each frame until focus is
                // released.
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
