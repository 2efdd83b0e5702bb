using UnityEngine;

/// <summary>
/// Screen of a day in the agency (career, tutorial and endless derive from it). It finds the
/// InGameRoot of the "InGame" scene, makes the in-game main menu its Escape menu and starts its
/// game mode with "Intro"; picking and presses come from BaseGameScreen.
/// </summary>
public class InGameScreen : BaseGameScreen
{
	private InGameRoot m_inGameRoot;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		// The location's background, the day's stage, the in-game interface and the managers go
		// with the screen.
		m_nodesToDestroyOnShutdown.Add("LocationRoot");
		m_nodesToDestroyOnShutdown.Add("LocationStageRoot");
		m_nodesToDestroyOnShutdown.Add("InGameRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_inGameRoot = null;
	}

	public override void Start()
	{
		base.Start();

		m_menuWindow = InGameRoot.m_inGameMainMenu;

		GameMode.GameStateController.ChangeState("Intro");
	}

	/// <summary>
	/// The game mode goes with the screen, so its states stop running on the next one.
	/// </summary>
	public override void Shutdown()
	{
		if (GameMode != null)
		{
			Destroy(GameMode.gameObject);
		}

		base.Shutdown();
	}
	#endregion

	/// <summary>
	/// The Planning station's Date service plays the root's date micro-game.
	/// </summary>
	public override BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
	{
		return (serviceType == ServicesManager.ServiceType.Date) ? InGameRoot.m_microGameDate : null;
	}

	#region Properties
	/// <summary>
	/// Looked up on first use and cached, as the root arrives with the separately loaded "InGame"
	/// scene.
	/// </summary>
	public InGameRoot InGameRoot
	{
		get
		{
			if (m_inGameRoot == null)
			{
				m_inGameRoot = FindObjectOfType(typeof(InGameRoot)) as InGameRoot;
			}
			return m_inGameRoot;
		}
	}

	/// <summary>
	/// Off once the day is over, so the agency takes no more clicks.
	/// </summary>
	public bool InputEnabled
	{
		get { return m_inputEnabled; }
		set { m_inputEnabled = value; }
	}
	#endregion
}
