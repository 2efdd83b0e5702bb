using UnityEngine;

/// <summary>
/// Screen of a day in the agency (career, tutorial and endless derive from it). It finds the
/// InGameRoot of the "InGame" scene, makes the in-game main menu its Escape menu, starts its game
/// mode with "Intro", and turns the mouse into presses and releases on the props under it.
/// </summary>
public class InGameScreen : BaseGameScreen
{
	private InGameRoot m_inGameRoot;
	private bool m_inputEnabled = true;

	// The prop that took the last press; it gets the release.
	private Prop m_pressedProp;
	// The object under the mouse that was last sent MouseEnter.
	private GameObject m_mouseOverObject;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		// The in-game interface and the managers go with the screen.
		m_nodesToDestroyOnShutdown.Add("InGameRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_inGameRoot = null;
		m_pressedProp = null;
		m_mouseOverObject = null;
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

	#region Input
	/// <summary>
	/// Picks along the mouse ray every frame (RaycastHits, which dragged items read). A left press
	/// goes to the customer at a station under the mouse, else to the nearest prop; the prop that
	/// took it gets the release. Nothing is picked while input is off or a window holds the focus.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (!m_inputEnabled || InterfaceManager.DoesWindowAlreadyHaveFocus)
		{
			m_hits = new RaycastHit[0];
			SetMouseOverObject(null);
			return;
		}

		m_hits = Pick(Input.mousePosition, -1);

		Transform target;
		RaycastHit hit;
		bool found = GetFirstCustomerAtAStation(m_hits, out target, out hit) || GetFirstHitOfType(m_hits, typeof(Prop), out target, out hit);

		// Hover highlighting only while nothing is dragged; a dragged item does its own.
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
