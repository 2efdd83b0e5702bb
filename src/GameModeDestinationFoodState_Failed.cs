/*
 * Ends a food destination stage after a loss. On entry it stops the player, halts customer
 * spawning and switches to the tally music. It also unlocks a trophy when the run failed at
 * Location3 on the Paris flight with no chicken served. Update then counts down the delay set on
 * entry and opens the failed screen.
 */
using UnityEngine;

public class GameModeDestinationFoodState_Failed : GameModeDestinationFoodState
{
    public GameModeDestinationFoodState_Failed(string name, GameStateController gameStateController) : base(name, gameStateController) { }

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

        // The player stops taking tasks, drops any queued ones and goes idle, so nothing it was
        // doing carries into the failed screen.
        CharacterManager.Player.ReadyToAcceptTasks = false;
        CharacterManager.Player.ClearTaskQueue();
        CharacterManager.Player.MotionController.ChangeState("Idle", null, null);
        CharacterManager.SpawnCustomers = false;

        m_subState = SubState.Delay;
        m_timer = 3.0f;

        GameModeDestinationFood gameModeDestinationFood = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
        // The trophy needs a chicken count of zero or less; the unlock is skipped when the trophy
        // is already held.
        if (Game.CurrentLocation == Global.LocationType.Location3 && Game.CurrentFlightDestination == Global.FlightDestinationType.Paris && gameModeDestinationFood.m_numChickenServed <= 0)
        {
            if (!TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian))
            {
                TrophyManager.Instance.UnlockTrophy(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian);
            }

        }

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
