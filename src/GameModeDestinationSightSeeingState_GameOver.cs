/*
 * Ends a sightseeing stage that ran to the end of the day. On entry the player cheers, the end
 * notifier shows and every active customer is sent out. Update opens the tally screen once no
 * customers remain, the notifier has closed and no other window has focus.
 */
using UnityEngine;

public class GameModeDestinationSightSeeingState_GameOver : GameModeDestinationSightSeeingState
{
    public GameModeDestinationSightSeeingState_GameOver(string name, GameStateController gameStateController) : base(name, gameStateController) { }

    private enum SubState
    {
        ShowingEndNotifier,
        ShowingTallyScreen,
        Finished
    }

    private NotifierWindow m_endNotifierWindow;
    private SubState m_subState;

    public override void Enter(object param1, object param2)
    {
        CharacterManager.Player.ReadyToAcceptTasks = false;
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState("Cheer", null, null);
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        if (destinationRoot != null)
        {
            m_endNotifierWindow = destinationRoot.m_gameEndNotifierWindow;
            m_endNotifierWindow.ShowWindow(false);
        }
        // Sending every customer out is what lets the active customer count reach zero, which
        // Update waits for.
        foreach (Customer customer in CharacterManager.ActiveCustomers)
        {
            customer.BrainController.ForceChangeState("LeaveAgency", customer.CurrentStation, null);
        }

        m_subState = SubState.ShowingEndNotifier;

        AudioManager.Instance.ChangeMusicTrack(destinationRoot.m_tallyMusicTrack, true);
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
        switch (m_subState)
        {
            case SubState.ShowingEndNotifier:
                // The check repeats each frame until all three conditions hold together; after the
                // tally screen opens, the sub-state matches no case, so Update does nothing more.
                if (CharacterManager.ActiveCustomers.Count <= 0 && !m_endNotifierWindow.gameObject.active && !InterfaceManager.DoesWindowAlreadyHaveFocus)
                {
                    m_subState = SubState.ShowingTallyScreen;

                    DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                    destinationRoot.m_destinationTallyScreen.ShowWindow(true);
                }
                break;
        }
    }
}
