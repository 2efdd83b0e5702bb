/*
 * On entry, records the generic destination tutorial as seen, shows its window and hooks the
 * continue button. A tap on that button plays a click, closes the window and moves the stage to
 * Intro.
 */
using UnityEngine;

public class GameModeDestinationSightSeeingState_GenericTutorial : GameModeDestinationSightSeeingState
{
    public GameModeDestinationSightSeeingState_GenericTutorial(string name, GameStateController gameStateController) : base(name, gameStateController) { }

    public override void Enter(object param1, object param2)
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
        // The flag is set on entry rather than on close, so the profile records the tutorial as
        // seen even if the window is never dismissed.
        profile.SetHasSeenTutorial(Global.TutorialType.DestinationGeneric, true);

        destinationRoot.m_genericTutorialWindow.ShowWindow(true);
        destinationRoot.m_genericTutorialWindow.m_continueButton.SetInputDelegate(ButtonInputDelegate);
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        // Only a tap on the continue button acts; other pointer events and targets are ignored.
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == destinationRoot.m_genericTutorialWindow.m_continueButton)
        {
            AudioManager.Instance.PlayDefaultButtonClick();
            destinationRoot.m_genericTutorialWindow.CloseWindow();

            m_gameMode.GameStateController.ChangeState("Intro", null, null);
        }
    }
}
