/*
 * Wraps up a dance round that ended with lives left. Enter freezes the player in a cheer, asks the
 * dance micro-game to close and switches to the tally music. Update then works through sub-states
 * in order: it waits for the micro-game object to become inactive and shows the end notifier, then
 * waits for that notifier to be hidden with no window holding focus before showing the tally
 * screen.
 */
using UnityEngine;

public class GameModeDestinationDanceState_GameOver : GameModeDestinationDanceState
{
    /// <summary>
    /// Moves forward at most one step per Update.
    /// </summary>
    private enum SubState
    {
        ClosingMicroGame,
        ShowingEndNotifier,
        ShowingTallyScreen,
        Finished,
    }

    private NotifierWindow m_endNotifierWindow;
    
    /// <summary>
    /// Set to ClosingMicroGame on Enter.
    /// </summary>
    private SubState m_subState;
    
    //-----------------------------------------------------------------
    public GameModeDestinationDanceState_GameOver( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //---------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        CharacterManager.Player.ReadyToAcceptTasks = false;
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState( "Cheer" );

        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        DestinationTypeRoot destinationMinigameRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;

        // The cast requires the registered dance micro-game to be a MicroGameDance.
        MicroGameDance microDance = (MicroGameDance)destinationMinigameRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
        if( microDance != null )
        {
            microDance.CloseMicroGame();
        }
        
        m_subState = SubState.ClosingMicroGame;
                    
        // The positional true is the same forceReset argument that the other states pass by name.
        AudioManager.Instance.ChangeMusicTrack( destinationRoot.m_tallyMusicTrack, true );
    }
    
    //---------------------------------------------------------------
    public override void Exit()
    {
    }

    //-----------------------------------------------------------------
    public override void Update()
    {
        // Both roots are looked up again every frame rather than cached.
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        DestinationTypeRoot destinationMinigameRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;
        
        switch( m_subState )
        {
            case SubState.ClosingMicroGame:
            {
                MicroGameDance microDance = (MicroGameDance)destinationMinigameRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
            
                // Closing can take several frames, so the state waits until the micro-game's
                // object is inactive in the hierarchy.
                if( !microDance.gameObject.activeInHierarchy )
                {
                    m_subState = SubState.ShowingEndNotifier;
                
                    if( destinationRoot != null )
                    {
                        // The end notifier is opened without forceShowing.
                        destinationRoot.m_gameEndNotifierWindow.ShowWindow(forceShowing:false);
                    }
                }
            }
            break;
            
            case SubState.ShowingEndNotifier:
            {
                // The notifier's object going inactive marks it as closed; the focus check keeps
                // the tally screen from opening over another window.
                if( !destinationRoot.m_gameEndNotifierWindow.gameObject.activeInHierarchy && !InterfaceManager.DoesWindowAlreadyHaveFocus )
                {
                    m_subState = SubState.ShowingTallyScreen;

                    destinationRoot.m_destinationTallyScreen.ShowWindow();
                }
            }
            break;
        }
    }
}
