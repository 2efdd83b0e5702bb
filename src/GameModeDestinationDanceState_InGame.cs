/*
 * Runs the live dance round. Enter shows the start notifier and the clock and enables the clock
 * countdown. Each Update spawns customers until the end of the day and steps through sub-states:
 * wait for the start notifier to close and show the micro-game, start the song a second later, and
 * play until the day ends with no actions left or the lives run out. It then stops the song and,
 * once nothing is being dragged, switches to "GameOver" if lives remain or to "Failed" if none do.
 * Cheat keys can jump straight to "GameOver".
 */
using UnityEngine;

public class GameModeDestinationDanceState_InGame : GameModeDestinationDanceState
{
    /// <summary>
    /// The sub-states run in the declared order, each advanced by a condition checked in Update.
    /// </summary>
    private enum SubState
    {
        ShowingStartNotifier,
        ShowingDanceMicroGame,
        PlayingDanceMicroGame,
        StoppingDanceMicroGame,
    }

    private NotifierWindow m_endNotifierWindow;
    
    private SubState m_subState;
    
    /// <summary>
    /// Set to zero on Enter so the first spawn attempt happens on the first Update.
    /// </summary>
    private float m_customerSpawnTimer;
    /// <summary>
    /// Holds the one-second gap between showing the micro-game and starting the song.
    /// </summary>
    private float m_timer;

    /// <summary>
    /// Counts successful spawns only, compared against the mode's per-round cap.
    /// </summary>
    private int m_numCustomersSpawned;
    
    //-----------------------------------------------------------------
    public GameModeDestinationDanceState_InGame( string name, GameStateController gameStateController ) : base( name, gameStateController ) { }
    
    //---------------------------------------------------------------
    public override void Enter( object param1, object param2 )
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        if( destinationRoot != null )
        {
            // The start notifier is shown without forceShowing; the first sub-state waits for it
            // to close.
            destinationRoot.m_gameStartNotifierWindow.ShowWindow(forceShowing:false);

            destinationRoot.m_destinationTopInterfaceBar.ShowClock( true );
        }
        
        CharacterManager.Player.MotionController.ChangeState( "Cheer" );
        
        DayManager.ClockCountdownEnabled = true;
        
        m_customerSpawnTimer = 0.0f;
    
        m_subState = SubState.ShowingStartNotifier;
        
        // Reset on each Enter, so a new round gets the full customer allowance again.
        m_numCustomersSpawned = 0;
    }
    
    //---------------------------------------------------------------
    public override void Exit()
    {
    }

    //-----------------------------------------------------------------
    public override void Update()
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        
        DestinationTypeRoot destinationMinigameRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;

        // Read once per frame before the switch, so the playing and stopping sub-states both use
        // the same snapshot.
        int numLivesRemaining = destinationRoot.m_destinationTopInterfaceBar.NumLivesRemaining;
        
        bool endOfDay = DayManager.EndOfDay;
        
        // Only spawning stops at the end of the day; the sub-state logic below keeps running.
        if( !endOfDay )
        {
            SpawnInCustomers();
        }
        
        switch( m_subState )
        {
            case SubState.ShowingStartNotifier:
            {
                // The notifier's object going inactive is treated as the signal that it has
                // finished.
                if( !destinationRoot.m_gameStartNotifierWindow.gameObject.activeInHierarchy )
                {
                    m_subState = SubState.ShowingDanceMicroGame;

                    m_timer = 1.0f;
                
                    // Start the micro game
                    BaseMicroGame microDance = destinationMinigameRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
                    if( microDance != null )
                    {
                        // Shown with null for both arguments.
                        microDance.ShowMicroGame(null, null);
                    }
                }
            }
            break;

            case SubState.ShowingDanceMicroGame:
            {
                m_timer -= Time.deltaTime;
                if( m_timer <= 0.0f )
                {
                    MicroGameDance microDance = (MicroGameDance)destinationMinigameRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
                    // If the micro-game is missing, the sub-state does not change and the attempt
                    // repeats every frame.
                    if( microDance != null )
                    {
                        GameModeDestinationDance gameModeDances = (GameModeDestinationDance)m_gameMode;
                        // The song, audio and satisfaction tuning all come from the dance game
                        // mode's inspector fields.
                        microDance.PlaySong( gameModeDances.m_danceMicroGameSongInfo, gameModeDances.m_danceMicroGameAudioClip, gameModeDances.m_correctActionSatisfactionGain, gameModeDances.m_incorrectActionSatisfactionLoss );
                        
                        m_subState = SubState.PlayingDanceMicroGame;
                    }
                }
            }
            break;

            case SubState.PlayingDanceMicroGame:
            {
                MicroGameDance microDance = (MicroGameDance)destinationMinigameRoot.GetMicroGameForServiceType( ServicesManager.ServiceType.Dance );
            
                // For example, at the end of the day with 2 active actions, play continues until
                // active and finished actions both reach 0. Losing the last life ends play at
                // once, whatever the time of day.
                if( ( endOfDay && microDance.NumActiveActions <= 0 && microDance.NumFinishedActions <= 0 ) || numLivesRemaining <= 0 )
                {
                    m_subState = SubState.StoppingDanceMicroGame;
                    
                    if( microDance != null )
                    {
                        // StopSong is called once, because the sub-state changes in the same step.
                        microDance.StopSong();
                    }
                }
            }
            break;

            case SubState.StoppingDanceMicroGame:
            {
                // Don't do anything until the player lets go of whatever he was dragging
                if( ( (BaseGameScreen)ScreenManager.Instance.CurrentScreen ).DraggingObject == null )
                {
                    // For example, 1 life left leads to GameOver, and 0 lives leads to Failed.
                    if( numLivesRemaining > 0 )
                    {
                        m_gameMode.GameStateController.ChangeState( "GameOver" );
                    }
                    else
                    {
                        m_gameMode.GameStateController.ChangeState( "Failed" );
                    }
                }
            }
            break;
        }
        
        //----------------------------------------------
        // Cheat keys for testing purposes
        if( Global.CheatEnabled() )
        {
            if( Input.GetKeyDown(KeyCode.F1) )
            {
                m_gameMode.GameStateController.ChangeState( "GameOver" );
            }
            
            if( Input.GetKeyDown(KeyCode.F2) )
            {
                // Adds 10000 to the top bar's satisfaction, with the bar itself as the source,
                // before jumping to GameOver.
                destinationRoot.m_destinationTopInterfaceBar.AddToSatisfaction( 10000, destinationRoot.m_destinationTopInterfaceBar.gameObject );
                m_gameMode.GameStateController.ChangeState( "GameOver" );
            }
        }
    }
    
    //-----------------------------------------------------------------
    private void SpawnInCustomers()
    {
        GameModeDestinationDance gameModeDestinationDance = (GameModeDestinationDance)m_gameMode;
        
        // Once the cap is reached, spawning stops for the rest of the round and the timer is no
        // longer reduced.
        if( m_numCustomersSpawned >= gameModeDestinationDance.m_maxCustomersForStage )
        {
            return;
        }
        
        m_customerSpawnTimer -= UnityEngine.Time.deltaTime;
        
        // Both conditions are needed. While the active limit is reached, the timer stays at or
        // below zero, so a spawn is tried on the first frame a slot frees up.
        if( m_customerSpawnTimer <= 0.0f && CharacterManager.NumActiveCustomers < gameModeDestinationDance.m_maxActiveCustomers )
        {
            bool spawned = SpawnInCustomer();
            
            if( spawned )
            {
                // With the defaults, the next attempt comes 2 to 5 seconds later.
                m_customerSpawnTimer = UnityEngine.Random.Range( gameModeDestinationDance.m_minCustomerSpawnTime, gameModeDestinationDance.m_maxCustomerSpawnTime );
                ++m_numCustomersSpawned;
            }
            else
            {
                // A failed attempt is not counted and is retried after a fixed 2 seconds.
                m_customerSpawnTimer = 2.0f;
            }
        }
    }
}
