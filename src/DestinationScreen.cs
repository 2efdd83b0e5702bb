using UnityEngine;

/// <summary>
/// Screen of a destination stage (beach, sightseeing, food or dance). It finds the DestinationRoot
/// of the "Destination" scene and the DestinationTypeRoot of the destination type's scene, makes the
/// root's main menu its Escape menu, hands out the type's micro-games and starts its game mode;
/// picking and presses come from BaseGameScreen.
/// </summary>
public class DestinationScreen : BaseGameScreen
{
	private DestinationRoot m_destinationRoot;
	private DestinationTypeRoot m_destinationTypeRoot;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		// The scene roots of the stage, the destination type and the destination interface go
		// with the screen.
		m_nodesToDestroyOnShutdown.Add("DestinationRoot");
		m_nodesToDestroyOnShutdown.Add("DestinationTypeRoot");
		m_nodesToDestroyOnShutdown.Add("DestinationStageRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_destinationRoot = null;
		m_destinationTypeRoot = null;
	}

	/// <summary>
	/// The mode starts with the generic tutorial on a first visit to any destination, then with
	/// its own destination type's tutorial on a first visit to that type, else with the intro.
	/// </summary>
	public override void Start()
	{
		base.Start();

		m_menuWindow = DestinationRoot.m_inGameMainMenu;

		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;

		string firstState = "Intro";
		if (!playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationGeneric))
		{
			firstState = "GenericTutorial";
		}
		else if (GameMode is GameModeDestinationBeach && !playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationBeach))
		{
			firstState = "BeachTutorial";
		}
		else if (GameMode is GameModeDestinationDance && !playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationDance))
		{
			firstState = "DanceTutorial";
		}
		else if (GameMode is GameModeDestinationFood && !playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationFood))
		{
			firstState = "FoodTutorial";
		}

		GameMode.GameStateController.ChangeState(firstState);
	}
	#endregion

	public override BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
	{
		return DestinationTypeRoot.GetMicroGameForServiceType(serviceType);
	}

	#region Properties
	/// <summary>
	/// Looked up on first use and cached, as the root arrives with the separately loaded
	/// "Destination" scene.
	/// </summary>
	public DestinationRoot DestinationRoot
	{
		get
		{
			if (m_destinationRoot == null)
			{
				m_destinationRoot = FindObjectOfType(typeof(DestinationRoot)) as DestinationRoot;
			}
			return m_destinationRoot;
		}
	}

	public DestinationTypeRoot DestinationTypeRoot
	{
		get
		{
			if (m_destinationTypeRoot == null)
			{
				m_destinationTypeRoot = FindObjectOfType(typeof(DestinationTypeRoot)) as DestinationTypeRoot;
			}
			return m_destinationTypeRoot;
		}
	}
	#endregion
}
