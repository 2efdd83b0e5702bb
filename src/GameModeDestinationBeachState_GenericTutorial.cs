/*
 * Shows the generic destination tutorial and marks it as seen. On a tap of its continue button it
 * closes the window and picks the next state. The choice depends on whether the profile has seen
 * the beach tutorial: if not, control goes to "BeachTutorial", otherwise straight to "Intro".
 */
using UnityEngine;

public class GameModeDestinationBeachState_GenericTutorial : GameModeDestinationBeachState
{
    public GameModeDestinationBeachState_GenericTutorial( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //-----------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        // Recorded on entry, so the tutorial counts as seen even before the player presses
        // continue.
        playerProfile.SetHasSeenTutorial( Global.TutorialType.DestinationGeneric , true );
        
        destinationRoot.m_genericTutorialWindow.ShowWindow( forceShowing:true);
        // The delegate receives every pointer event on the button and filters them itself.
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
        
        // The profile is read before the tap check but is only needed for the routing choice
        // below.
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        
        // Any event that is not a TAP on this window's continue button leaves the window open and
        // the state unchanged.
        if( pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == destinationRoot.m_genericTutorialWindow.m_continueButton )
        {
            AudioManager.Instance.PlayDefaultButtonClick();
            
            destinationRoot.m_genericTutorialWindow.CloseWindow();
            
            // For example, a first-time player goes GenericTutorial, then BeachTutorial, then
            // Intro, while a player who has already seen the beach tutorial goes from
            // GenericTutorial straight to Intro.
            if( !playerProfile.GetHasSeenTutorial( Global.TutorialType.DestinationBeach ) )
            {
                m_gameMode.GameStateController.ChangeState( "BeachTutorial" );
            }
            else
            {
                m_gameMode.GameStateController.ChangeState( "Intro" );
            }
        }
    }
}
