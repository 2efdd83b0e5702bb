/*
 * Shows the dance tutorial window and marks that tutorial as seen in the player profile. A tap on
 * the window's continue button closes it and moves the state controller to "Intro". The dance
 * generic tutorial routes here when the profile has not yet seen this tutorial.
 */
using UnityEngine;

public class GameModeDestinationDanceState_DanceTutorial : GameModeDestinationDanceState
{
    public GameModeDestinationDanceState_DanceTutorial( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        // Set on entry, so the generic tutorial will not route here again even if the window is
        // never dismissed.
        playerProfile.SetHasSeenTutorial( Global.TutorialType.DestinationDance , true );

        destinationRoot.m_danceTutorialWindow.ShowWindow( forceShowing:true);
        
        // Attached on every Enter; the delegate checks for itself which events it handles.
        destinationRoot.m_danceTutorialWindow.m_continueButton.SetInputDelegate( ButtonInputDelegate );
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
        
        // Only a TAP on this window's continue button acts; any other pointer event is ignored.
        if( pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == destinationRoot.m_danceTutorialWindow.m_continueButton )
        {
            AudioManager.Instance.PlayDefaultButtonClick();
            
            destinationRoot.m_danceTutorialWindow.CloseWindow();
            
            // The string must match the name the game mode gave its intro state.
            m_gameMode.GameStateController.ChangeState( "Intro" );
        }
    }
}
