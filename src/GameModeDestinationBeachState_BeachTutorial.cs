/*
 * Shows the beach tutorial window and marks that tutorial as seen in the player profile. It then
 * waits for a tap on the window's continue button, which closes the window and moves the state
 * controller to "Intro". The generic tutorial state routes here when the profile has not yet seen
 * the beach tutorial.
 */
using UnityEngine;

public class GameModeDestinationBeachState_BeachTutorial : GameModeDestinationBeachState
{
    public GameModeDestinationBeachState_BeachTutorial( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        // The flag is set on entry rather than on continue, so the generic tutorial's check skips
        // this state next time even if the window is never dismissed.
        playerProfile.SetHasSeenTutorial( Global.TutorialType.DestinationBeach , true );

        destinationRoot.m_beachTutorialWindow.ShowWindow( forceShowing:true);
        
        // The handler is attached on every Enter, and the delegate itself filters the events it
        // acts on.
        destinationRoot.m_beachTutorialWindow.m_continueButton.SetInputDelegate( ButtonInputDelegate );
    }
    
    //-----------------------------------------------------------------
    public override void Exit()
    {
    }

    //-----------------------------------------------------------------
    public override void Update()
    {
    }

    //-----------------------------------------------------------------
    private void ButtonInputDelegate( ref POINTER_INFO pointerInfo )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        // Only a TAP aimed at this window's continue button proceeds; any other pointer event
        // reaching the delegate is ignored.
        if( pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == destinationRoot.m_beachTutorialWindow.m_continueButton )
        {
            AudioManager.Instance.PlayDefaultButtonClick();
            
            destinationRoot.m_beachTutorialWindow.CloseWindow();
            
            // The state is named by string, so it must match the name the game mode gave its intro
            // state.
            m_gameMode.GameStateController.ChangeState( "Intro" );
        }
    }
}
