/*
 * Ends a sightseeing stage when its lives run out. On entry it stops the player, halts customer
 * spawning, switches to the tally music and starts a three-second delay. Update then opens the
 * failed screen.
 */
using UnityEngine;

public class GameModeDestinationSightSeeingState_Failed : GameModeDestinationSightSeeingState
{
    public GameModeDestinationSightSeeingState_Failed(string name, GameStateController gameStateController) : base(name, gameStateController) { }

    private enum SubState
    {
        Delay,
        ShowingFailedScreen,
        Finished
    }

    private SubState m_subState;
    private float m_timer;

    public override void Enter(object param1, object param2)
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;

        CharacterManager.Player.ReadyToAcceptTasks = false;
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState("Idle", null, null);
        // Customers already present are left in place here; only new spawns stop.
        CharacterManager.SpawnCustomers = false;

        m_subState = SubState.Delay;
        m_timer = 3.0f;

        AudioManager.Instance.ChangeMusicTrack(destinationRoot.m_tallyMusicTrack, true);
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
        switch (m_subState)
        {
            case SubState.Delay:
                m_timer -= Time.deltaTime;
                // The screen waits for both the timer and for no other window to have focus, so it
                // can open later than three seconds but never sooner.
                if (m_timer <= 0.0f && !InterfaceManager.DoesWindowAlreadyHaveFocus)
                {
                    m_subState = SubState.ShowingFailedScreen;

                    DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                    destinationRoot.m_destinationFailedScreen.ShowWindow(true);
                }
                break;
        }
    }
}
