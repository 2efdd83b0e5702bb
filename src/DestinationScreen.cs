using UnityEngine;

/// <summary>
/// Screen of a destination stage (beach, sightseeing, food or dance). It finds the DestinationRoot
/// of the "Destination" scene and the DestinationTypeRoot of the destination type's scene, hands out
/// the type's micro-games, starts its game mode, and turns the mouse into presses and releases on
/// the props under it.
/// </summary>
public class DestinationScreen : BaseGameScreen
{
	private DestinationRoot m_destinationRoot;
	private DestinationTypeRoot m_destinationTypeRoot;

	// The prop that took the last press; it gets the release.
	private Prop m_pressedProp;
	// The object under the mouse that was last sent MouseEnter.
	private GameObject m_mouseOverObject;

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
		m_pressedProp = null;
		m_mouseOverObject = null;
	}

	/// <summary>
	/// The mode starts with the generic tutorial on a first visit to any destination, then with
	/// its own destination type's tutorial on a first visit to that type, else with the intro.
	/// </summary>
	public override void Start()
	{
		base.Start();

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

	#region Input
	/// <summary>
	/// Picks along the mouse ray every frame (RaycastHits, which dragged items read). A left press
	/// goes to the customer at a station under the mouse, else to the nearest prop; the prop that
	/// took it gets the release. Nothing is picked while a window holds the focus.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (InterfaceManager.DoesWindowAlreadyHaveFocus)
		{
			m_hits = new RaycastHit[0];
			SetMouseOverObject(null);
			return;
		}

		m_hits = Pick(Input.mousePosition, -1);

		Transform target;
		RaycastHit hit;
		bool found = GetFirstCustomerAtAStation(m_hits, out target, out hit) || GetFirstHitOfType(m_hits, typeof(Prop), out target, out hit);

		SetMouseOverObject((found && DraggingObject == null) ? target.gameObject : null);

		if (Input.GetMouseButtonDown(0) && found)
		{
			Prop prop = target.GetComponent<Prop>();
			if (prop != null && prop.MousePressed(0, hit.point))
			{
				m_pressedProp = prop;
				ClickTarget = target;
			}
		}

		if (Input.GetMouseButtonUp(0) && m_pressedProp != null)
		{
			Prop prop = m_pressedProp;
			m_pressedProp = null;
			ClickTarget = null;
			prop.MouseReleased(0);
		}
	}

	void SetMouseOverObject(GameObject mouseOverObject)
	{
		if (m_mouseOverObject == mouseOverObject)
		{
			return;
		}

		if (m_mouseOverObject != null)
		{
			m_mouseOverObject.SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
		}
		m_mouseOverObject = mouseOverObject;
		if (m_mouseOverObject != null)
		{
			m_mouseOverObject.SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
		}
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
