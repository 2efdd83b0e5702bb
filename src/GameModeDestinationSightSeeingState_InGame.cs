/*
 * Runs the playing phase of a sightseeing stage. Entry hides the start notifier, shows the clock,
 * lets the player take tasks and starts the day countdown. Each frame, Update spawns customers
 * until the day ends and picks the next state. GameOver follows once the day has ended with no
 * customers left, lives remaining and nothing being dragged; Failed follows as soon as no lives
 * remain. Spawning sets up each new customer's sightseeing behaviour and satisfaction bar from the
 * game mode's tuning.
 */
using UnityEngine;

public class GameModeDestinationSightSeeingState_InGame : GameModeDestinationSightSeeingState
{
    public GameModeDestinationSightSeeingState_InGame(string name, GameStateController gameStateController) : base(name, gameStateController) { }

    /// <summary>
    /// Seconds until the next spawn attempt, and how many customers this stage has produced so far.
    /// </summary>
    private float m_customerSpawnTimer;
    private int m_numCustomersSpawned;

    public override void Enter(object param1, object param2)
    {
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        if (destinationRoot != null)
        {
            destinationRoot.m_gameStartNotifierWindow.ShowWindow(false);
            destinationRoot.m_destinationTopInterfaceBar.ShowClock(true);
        }

        CharacterManager.Player.ReadyToAcceptTasks = true;
        CharacterManager.Player.MotionController.ChangeState("Cheer", null, null);

        DayManager.ClockCountdownEnabled = true;


        // The first spawn attempt comes one second after the stage starts.
        m_customerSpawnTimer = 1.0f;
        m_numCustomersSpawned = 0;
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
        bool endOfDay = DayManager.EndOfDay;
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        int numLivesRemaining = destinationRoot.m_destinationTopInterfaceBar.NumLivesRemaining;

        if (!endOfDay)
        {
            SpawnInCustomers();
        }

        // The drag check holds the stage open while the player is still dragging an object.
        if (CharacterManager.NumActiveCustomers <= 0 && endOfDay && numLivesRemaining > 0 && ((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject == null)
        {
            m_gameMode.GameStateController.ChangeState("GameOver", null, null);
        }

        // Running out of lives moves to Failed at once, whatever the clock shows.
        if (numLivesRemaining <= 0)
        {
            m_gameMode.GameStateController.ChangeState("Failed", null, null);
            return;
        }

        // With cheats on, F1 ends the stage and F2 adds 10000 satisfaction and then ends it.
        if (Global.CheatEnabled())
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                m_gameMode.GameStateController.ChangeState("GameOver", null, null);
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                destinationRoot.m_destinationTopInterfaceBar.AddToSatisfaction(10000, destinationRoot.m_destinationTopInterfaceBar.gameObject);
                m_gameMode.GameStateController.ChangeState("GameOver", null, null);
            }
        }
    }

    private void SpawnInCustomers()
    {
        // Spawns at most one customer per frame and stops once m_maxCustomersForStage have
        // spawned. With the default of 15, calls after the fifteenth spawn return at once.
        GameModeDestinationSightSeeing gameMode = (GameModeDestinationSightSeeing)m_gameMode;

        if (m_numCustomersSpawned >= gameMode.m_maxCustomersForStage)
        {
            return;
        }

        // The timer keeps running below zero while the active cap is full, so a spawn follows on
        // the first frame a slot frees.
        m_customerSpawnTimer -= Time.deltaTime;
        if (m_customerSpawnTimer <= 0.0f && CharacterManager.NumActiveCustomers < gameMode.m_maxActiveCustomers)
        {
            if (SpawnInCustomer())
            {
                // A success resets the timer to a random value in the spawn range (2 to 5 seconds
                // by default) and counts the spawn; a failure retries after 2 seconds without
                // counting.
                m_customerSpawnTimer = UnityEngine.Random.Range(gameMode.m_minCustomerSpawnTime, gameMode.m_maxCustomerSpawnTime);
                m_numCustomersSpawned++;
            }
            else
            {
                m_customerSpawnTimer = 2.0f;
            }
        }
    }

    private bool SpawnInCustomer()
    {
        // Returns false when no waiting station is free or no character could be spawned, and true
        // for any spawned character.
        Station waitingStation = StationManager.Instance.FindAvailableStationOfType(Station.StationType.Waiting, Character.CharacterType.Customer);
        if (waitingStation == null)
        {
            return false;
        }

        Character character = CharacterManager.Instance.GetNextCharacterToSpawn(CharacterManager.Instance.CustomerSpawnData);
        Character newCharacter = null;
        if (character != null)
        {
            newCharacter = CharacterManager.Instance.SpawnCharacter(CharacterManager.Instance.CustomerSpawnData, character);
        }

        if (newCharacter == null)
        {
            return false;
        }
        if (newCharacter is Customer)
        {
            GameModeDestinationSightSeeing gameMode = (GameModeDestinationSightSeeing)m_gameMode;
            Customer customer = (Customer)newCharacter;
            GameModeDestinationSightSeeingCustomer gameModeCustomer = newCharacter.gameObject.GetComponent<GameModeDestinationSightSeeingCustomer>();
            // A pooled customer may already carry this component from an earlier spawn, so it is
            // added and linked only the first time.
            if (gameModeCustomer == null)
            {
                gameModeCustomer = customer.gameObject.AddComponent<GameModeDestinationSightSeeingCustomer>();
                gameModeCustomer.Customer = customer;
            }

            // Subscribe this game mode customer to the customer
            customer.GameModeCustomer = gameModeCustomer;

            // Clears the state and counters left from any earlier use of this pooled customer
            // before it is set up again.
            gameModeCustomer.ObjectPoolReset();

            // The customer starts with no request, so on reaching the waiting station it gets a
            // short decision timer before asking for a service.
            customer.OverrideDefaultServices = true;
            customer.ClearDesiredServices();
            customer.AddDesiredService(ServicesManager.ServiceType.None);

            // The customer appears at a random path start node and is sent to the free waiting
            // station found above.
            PathNode randomSpawnNode = customer.Path.GetRandomSpawnStartNode();
            customer.transform.position = randomSpawnNode.Position;
            customer.MotionController.ChangeState("Idle", null, null);

            customer.BrainController.ChangeState("MoveToStation", waitingStation, null);

            if (gameModeCustomer.SatisfactionController != null)
            {
                gameModeCustomer.SatisfactionController.Owner = customer;
                // Each bar starts at 0.5, midway between the empty and full thresholds that make
                // the customer leave.
                gameModeCustomer.SatisfactionController.SetSatisfaction(0.5f);
                gameModeCustomer.SatisfactionController.FillDuration = gameMode.m_satisfactionFillDuration;
                gameModeCustomer.SatisfactionController.DrainDuration = gameMode.m_satisfactionDrainDuration;
                gameModeCustomer.SatisfactionController.FillAutomaticallyBasedOnDesiredService = true;
            }
            // These values are copied per customer, so later changes on the game mode affect only
            // customers spawned afterwards.
            gameModeCustomer.m_minCustomerDecisionTime = gameMode.m_minCustomerDecisionTime;
            gameModeCustomer.m_maxCustomerDecisionTime = gameMode.m_maxCustomerDecisionTime;
            gameModeCustomer.m_serviceSatisfactionBoost = gameMode.m_serviceSatisfactionBoost;
        }

        return true;
    }
}
