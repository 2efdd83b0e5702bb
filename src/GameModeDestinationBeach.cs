using UnityEngine;

/// <summary>
/// Beach stage mode. It builds the state set and holds the tuning values the states and customers
/// read; the values are copied onto each customer when it spawns.
/// </summary>
public class GameModeDestinationBeach : GameMode
{
	public GameObject m_satisfactionControllerPrefab;

	public int m_maxCustomersForStage = 15;
	public int m_maxActiveCustomers = 6;
	public float m_minCustomerSpawnTime = 2.0f;
	public float m_maxCustomerSpawnTime = 5.0f;

	public float m_minCustomerDecisionTime = 4.0f;
	public float m_maxCustomerDecisionTime = 8.0f;
	public float m_serviceSatisfactionBoost = 0.1f;
	public float m_satisfactionFillDuration = 40.0f;
	public float m_satisfactionDrainDuration = 60.0f;

	protected GameModeDestinationBeachState_Intro m_beachStateIntro;
	protected GameModeDestinationBeachState_InGame m_beachStateInGame;
	protected GameModeDestinationBeachState_GameOver m_beachStateGameOver;
	protected GameModeDestinationBeachState_GenericTutorial m_beachStateGenericTutorial;
	protected GameModeDestinationBeachState_BeachTutorial m_beachStateBeachTutorial;
	protected GameModeDestinationBeachState_Failed m_beachStateFailed;

	#region Base
	/// <summary>
	/// The state names given here are the strings passed to ChangeState elsewhere.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		m_beachStateIntro = new GameModeDestinationBeachState_Intro("Intro", m_gameStateController);
		m_beachStateInGame = new GameModeDestinationBeachState_InGame("InGame", m_gameStateController);
		m_beachStateGameOver = new GameModeDestinationBeachState_GameOver("GameOver", m_gameStateController);
		m_beachStateGenericTutorial = new GameModeDestinationBeachState_GenericTutorial("GenericTutorial", m_gameStateController);
		m_beachStateBeachTutorial = new GameModeDestinationBeachState_BeachTutorial("BeachTutorial", m_gameStateController);
		m_beachStateFailed = new GameModeDestinationBeachState_Failed("Failed", m_gameStateController);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_satisfactionControllerPrefab = null;

		m_beachStateIntro = null;
		m_beachStateInGame = null;
		m_beachStateGameOver = null;
		m_beachStateGenericTutorial = null;
		m_beachStateBeachTutorial = null;
		m_beachStateFailed = null;
	}

	public virtual void Update()
	{
		m_gameStateController.Update();
	}
	#endregion

	/// <summary>
	/// Lives are held by the top bar, whose remaining count the in-game state checks every frame.
	/// </summary>
	public override void LoseLife(GameObject fromGameObject)
	{
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		destinationRoot.m_destinationTopInterfaceBar.LoseLife(fromGameObject);
	}
}
