/*
 * Game mode for the dance destination. It holds inspector-tuned values that its states and
 * customer components read by casting the current game mode. Awake builds the six dance states,
 * each given the name that ChangeState calls elsewhere use, so those strings must match. Update
 * advances the state controller once per frame, and LoseLife passes lost lives to the
 * destination's top interface bar.
 */
using UnityEngine;

public class GameModeDestinationDance : GameMode
{
    /// <summary>
    /// Each dance customer instantiates its own copy of this prefab in its Awake to serve as its
    /// satisfaction meter.
    /// </summary>
    public GameObject m_satisfactionControllerPrefab;

    /// <summary>
    /// Passed, together with the song info, to MicroGameDance.PlaySong by the InGame state.
    /// </summary>
    public AudioClip m_danceMicroGameAudioClip;
    public TextAsset m_danceMicroGameSongInfo;

    protected GameModeDestinationDanceState_Intro m_danceStateIntro;
    protected GameModeDestinationDanceState_InGame m_danceStateInGame;
    protected GameModeDestinationDanceState_GameOver m_danceStateGameOver;
    protected GameModeDestinationDanceState_GenericTutorial m_danceStateGenericTutorial;
    protected GameModeDestinationDanceState_DanceTutorial m_danceStateDanceTutorial;
    protected GameModeDestinationDanceState_Failed m_danceStateFailed;

    /// <summary>
    /// Cap on the total number of customers spawned in one round, checked by the InGame state; with
    /// the default of 15, no sixteenth customer is spawned.
    /// </summary>
    public int m_maxCustomersForStage = 15;

    /// <summary>
    /// Compared against CharacterManager.NumActiveCustomers before each spawn attempt.
    /// </summary>
    public int m_maxActiveCustomers = 8;
    /// <summary>
    /// Bounds for Random.Range after a successful spawn, so with the defaults the next attempt
    /// comes 2 to 5 seconds later.
    /// </summary>
    public float m_minCustomerSpawnTime = 2.0f;
    public float m_maxCustomerSpawnTime = 5.0f;
    public float m_minCustomerDecisionTime = 6.0f;
    public float m_maxCustomerDecisionTime = 15.0f;
    
    /// <summary>
    /// Both values are handed to PlaySong as the per-action satisfaction gain and loss.
    /// </summary>
    public float m_correctActionSatisfactionGain = 0.1f;
    public float m_incorrectActionSatisfactionLoss = 0.1f;

    //-----------------------------------------------------------------
    public override void Awake()
    {
        // Called before the states are built, since each state constructor takes
        // m_gameStateController.
        base.Awake();
        
        m_danceStateIntro = new GameModeDestinationDanceState_Intro( "Intro", m_gameStateController );
        m_danceStateInGame = new GameModeDestinationDanceState_InGame( "InGame", m_gameStateController );
        m_danceStateGameOver = new GameModeDestinationDanceState_GameOver( "GameOver", m_gameStateController );
        m_danceStateGenericTutorial = new GameModeDestinationDanceState_GenericTutorial( "GenericTutorial", m_gameStateController );
        m_danceStateDanceTutorial = new GameModeDestinationDanceState_DanceTutorial( "DanceTutorial", m_gameStateController );
        m_danceStateFailed = new GameModeDestinationDanceState_Failed( "Failed", m_gameStateController );
    }

    //-----------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        m_satisfactionControllerPrefab = null;
        
        m_danceStateIntro = null;
        m_danceStateInGame = null;
        m_danceStateGameOver = null;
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
