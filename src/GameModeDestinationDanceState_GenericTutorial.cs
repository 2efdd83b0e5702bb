/*
 * Shows the generic destination tutorial in the dance mode and marks it as seen. On a continue tap
 * it closes the window. It then goes to "DanceTutorial" if the profile has not seen the dance
 * tutorial, or to "Intro" if it has.
 */
using UnityEngine;

public class GameModeDestinationDanceState_GenericTutorial : GameModeDestinationDanceState
{
    public GameModeDestinationDanceState_GenericTutorial( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        // Recorded on entry, before any button press.
        playerProfile.SetHasSeenTutorial( Global.TutorialType.DestinationGeneric , true );
        
        destinationRoot.m_genericTutorialWindow.ShowWindow( forceShowing:true);
        // The delegate receives all pointer events on the button and filters them itself.
        destinationRoot.m_genericTutorialWindow.m_continueButton.SetInputDelegate( ButtonInputDelegate );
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
        
        // Read up front; only the routing branch uses it.
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        
        // Events other than a TAP on this window's continue button leave everything unchanged.
        if( pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == destinationRoot.m_genericTutorialWindow.m_continueButton )
        {
            AudioManager.Instance.PlayDefaultButtonClick();
            
            destinationRoot.m_genericTutorialWindow.CloseWindow();
            
            // For example, a new player goes GenericTutorial, then DanceTutorial, then Intro,
            // while a returning player who has seen the dance tutorial goes straight to Intro.
            if( !playerProfile.GetHasSeenTutorial( Global.TutorialType.DestinationDance ) )
            {
                m_gameMode.GameStateController.ChangeState( "DanceTutorial" );
            }
            else
            {
                m_gameMode.GameStateController.ChangeState( "Intro" );
            }
        }
    }
}
