/*
 * Game mode for the food destination. It holds inspector tuning, food requirement data and
 * served-item counters, and Awake zeroes the counters and builds the six food states under the
 * names that ChangeState calls use. Update advances the state controller each frame, and LoseLife
 * passes lost lives to the destination's top interface bar.
 */
using System;
using UnityEngine;

public class GameModeDestinationFood : GameMode
{
    /// <summary>
    /// Marked serializable so its entries can be edited in the inspector arrays; each one pairs a
    /// food type with a required amount.
    /// </summary>
    [System.Serializable]
    public class FoodInfo
    {
        public FoodPlateStation.FoodType m_foodType;
        public int m_requiredAmount;
    }

    public GameObject m_satisfactionControllerPrefab;
    
    public FoodPlateStation.FoodType[] m_foodSequence;
    public FoodInfo[] m_requiredRandomFood;
    public int m_numRequiredItems;
    
    public int m_desiredNumSingleOccupantTables = 2;

    /// <summary>
    /// These counters are zeroed in Awake, so each new instance of the mode starts from zero
    /// whatever the inspector holds.
    /// </summary>
    public int m_numCheeseCakesServed;
    public int m_numChickenServed;
    public int m_numCoffeesServedInARow;
    
    protected GameModeDestinationFoodState_Intro m_foodStateIntro;
    protected GameModeDestinationFoodState_InGame m_foodStateInGame;
    protected GameModeDestinationFoodState_GameOver m_foodStateGameOver;
    protected GameModeDestinationFoodState_GenericTutorial m_foodStateGenericTutorial;
    protected GameModeDestinationFoodState_FoodTutorial m_foodStateFoodTutorial;
    protected GameModeDestinationFoodState_Failed m_foodStateFailed;

    /// <summary>
    /// Cap on the total number of customers spawned per round; the default is 15.
    /// </summary>
    public int m_maxCustomersForStage = 15;

    /// <summary>
    /// Limit on how many customers can be present at once.
    /// </summary>
    public int m_maxActiveCustomers = 8;
    /// <summary>
    /// Bounds for the random delay between spawns; with the defaults, 2 to 5 seconds.
    /// </summary>
    public float m_minCustomerSpawnTime = 2.0f;
    public float m_maxCustomerSpawnTime = 5.0f;
    public float m_minCustomerDecisionTime = 6.0f;
    public float m_maxCustomerDecisionTime = 15.0f;

    public float m_serviceSatisfactionBoost = 0.1f;

    public float m_satisfactionFillDuration = 40.0f;
    public float m_satisfactionDrainDuration = 60.0f;

    //-----------------------------------------------------------------
    public override void Awake()
    {
        // Called before the states are built, since each state constructor takes
        // m_gameStateController.
        base.Awake();
        
        m_numCheeseCakesServed = 0;
        m_numChickenServed = 0;
        m_numCoffeesServedInARow = 0;
        
        m_foodStateIntro = new GameModeDestinationFoodState_Intro( "Intro", m_gameStateController );
        m_foodStateInGame = new GameModeDestinationFoodState_InGame( "InGame", m_gameStateController );
        m_foodStateGameOver = new GameModeDestinationFoodState_GameOver( "GameOver", m_gameStateController );
        m_foodStateGenericTutorial = new GameModeDestinationFoodState_GenericTutorial( "GenericTutorial", m_gameStateController );
        m_foodStateFoodTutorial = new GameModeDestinationFoodState_FoodTutorial( "FoodTutorial", m_gameStateController );
        m_foodStateFailed = new GameModeDestinationFoodState_Failed( "Failed", m_gameStateController );
    }

    //-----------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        m_satisfactionControllerPrefab = null;
        
        m_foodSequence = null;
        
        m_requiredRandomFood = null;
        
        m_foodStateIntro = null;
        m_foodStateInGame = null;
        m_foodStateGameOver = null;
    }

    //-----------------------------------------------------------------
    public override void Start()
    {
        base.Start();
    }
    
    //-----------------------------------------------------------------
    public virtual void Update()
    {
        // The states don't really need to know about the level, so let them handle that
        m_gameStateController.Update();
    }
    
    //-----------------------------------------------------------------
    public override void LoseLife( GameObject fromGameObject )
    {
        // The cast requires the current screen to be a DestinationScreen.
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
    
        destinationRoot.m_destinationTopInterfaceBar.LoseLife( fromGameObject );
    }
}
