/*
 * Holds the tuning values for the sightseeing destination stage and builds its game states. Awake
 * creates the Intro, InGame, GameOver, GenericTutorial and Failed states on the shared state
 * controller. Update ticks that controller each frame, so whichever state is current drives the
 * stage. States and customers read the public limits and timings from this object through the
 * current screen's game mode.
 */
using UnityEngine;

public class GameModeDestinationSightSeeing : GameMode
{
    /// <summary>
    /// Caps on open requests of each kind across customers, checked when a customer picks a new
    /// request; m_maxSightsSeen limits how many sights one customer may ask for from the photograph
    /// and viewfinder stations.
    /// </summary>
    public int m_maxPictureRequests = 3;
    public int m_maxSightseeingRequests = 6;
    public int m_maxInfoRequests = 2;
    public int m_maxSightsSeen = 2;

    /// <summary>
    /// Spawn limits used by the InGame state: customers per stage, customers present at once, and
    /// the random delay range between spawns in seconds.
    /// </summary>
    public int m_maxCustomersForStage = 15;
    public int m_maxActiveCustomers = 6;
    public float m_minCustomerSpawnTime = 2.0f;
    public float m_maxCustomerSpawnTime = 5.0f;

    /// <summary>
    /// Copied onto each customer at spawn: the decision delay range, the satisfaction added per
    /// completed service, and the bar's fill and drain times.
    /// </summary>
    public float m_minCustomerDecisionTime = 4.0f;
    public float m_maxCustomerDecisionTime = 8.0f;
    public float m_serviceSatisfactionBoost = 0.1f;
    public float m_satisfactionFillDuration = 40.0f;
    public float m_satisfactionDrainDuration = 60.0f;
    public GameObject m_satisfactionControllerPrefab;

    public MicroGameSightSeeingPanorama m_panorama;
    public int m_cameraBackgroundFrameNumber = 0;

    protected GameModeDestinationSightSeeingState_Intro m_sightSeeingStateIntro;
    protected GameModeDestinationSightSeeingState_InGame m_sightSeeingStateInGame;
    protected GameModeDestinationSightSeeingState_GameOver m_sightSeeingStateGameOver;
    protected GameModeDestinationSightSeeingState_GenericTutorial m_sightSeeingStateGenericTutorial;
    protected GameModeDestinationSightSeeingState_Failed m_sightSeeingStateFailed;

    public override void Awake()
    {
        base.Awake();

        // The names given here are the keys other states pass to ChangeState, such as "InGame" and
        // "Failed".
        m_sightSeeingStateIntro = new GameModeDestinationSightSeeingState_Intro("Intro", m_gameStateController);
        m_sightSeeingStateInGame = new GameModeDestinationSightSeeingState_InGame("InGame", m_gameStateController);
        m_sightSeeingStateGameOver = new GameModeDestinationSightSeeingState_GameOver("GameOver", m_gameStateController);
        m_sightSeeingStateGenericTutorial = new GameModeDestinationSightSeeingState_GenericTutorial("GenericTutorial", m_gameStateController);
        m_sightSeeingStateFailed = new GameModeDestinationSightSeeingState_Failed("Failed", m_gameStateController);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_satisfactionControllerPrefab = null;

        m_panorama = null;

        m_sightSeeingStateIntro = null;
        m_sightSeeingStateInGame = null;
        m_sightSeeingStateGameOver = null;
    }

    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        m_gameStateController.Update();
    }

    /// <summary>
    /// The viewfinder's Sightseeing service plays the panorama.
    /// </summary>
    public override BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
    {
        // Only Sightseeing maps to a micro game; every other service type gets null.
        return (serviceType == ServicesManager.ServiceType.Sightseeing) ? m_panorama : null;
    }

    public override void LoseLife(GameObject fromGameObject)
    {
        // Lives are kept on the top interface bar, which the InGame state reads when deciding on
        // failure.
        DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
        destinationRoot.m_destinationTopInterfaceBar.LoseLife(fromGameObject);
    }
}
