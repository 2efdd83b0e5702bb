using UnityEngine;

/// <summary>
/// Per-customer logic for the beach stage: picks requests, owns a satisfaction bar, tracks which
/// side the customer tans on, and sends the customer away when the bar is full or empty.
/// </summary>
public class GameModeDestinationBeachCustomer : GameModeCustomer
{
	/// <summary>
	/// The side the customer lies on; every flip on a mat turns it over, and the mat mirrors its
	/// gesture game when it is not Normal.
	/// </summary>
	public enum SunTanFlipStates
	{
		Normal = 0,
		Flipped,
	}

	public float m_minCustomerDecisionTime;
	public float m_maxCustomerDecisionTime;
	public float m_serviceSatisfactionBoost;

	private enum State
	{
		None,
		Satisfied,
		Waiting,
		Leaving
	}

	private SatisfactionController m_satisfactionController;
	private State m_state;
	private float m_satisfiedTimer;
	private SunTanFlipStates m_sunTanFlipState;

	#region Base
	public override void Awake()
	{
		base.Awake();

		GameModeDestinationBeach gameMode = (GameModeDestinationBeach)ScreenManager.Instance.CurrentScreen.GameMode;

		GameObject satisfactionControllerObject = (GameObject)Object.Instantiate(gameMode.m_satisfactionControllerPrefab);
		satisfactionControllerObject.transform.parent = transform;
		// Places the satisfaction bar above the customer.
		satisfactionControllerObject.transform.localPosition = new Vector3(0.0f, 20.0f, 20.0f);
		m_satisfactionController = satisfactionControllerObject.GetComponent<SatisfactionController>();

		m_state = State.None;
		m_sunTanFlipState = SunTanFlipStates.Normal;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_satisfactionController = null;
	}

	public void Update()
	{
		if (m_state == State.Satisfied)
		{
			m_satisfiedTimer -= Time.deltaTime;
			if (m_satisfiedTimer <= 0.0f)
			{
				ChooseNewRequest();
			}
		}

		// A customer only leaves from a station, never while walking between stations.
		if (m_state != State.Leaving && m_customer.CurrentStation != null)
		{
			if (m_satisfactionController.Satisfaction >= 1.0f)
			{
				m_state = State.Leaving;
				m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, 0.0f);
				m_satisfactionController.Hide();

				m_satisfactionController.GainSatisfaction(1, m_customer);
				DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
				destinationRoot.m_destinationTopInterfaceBar.AddCustomerServed();
			}
			else if (m_satisfactionController.Satisfaction <= 0.0f)
			{
				m_state = State.Leaving;
				m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, null);
				m_satisfactionController.Hide();

				DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
				destinationRoot.m_destinationTopInterfaceBar.AddCustomerLost(m_customer.gameObject);
			}
		}
	}
	#endregion

	/// <summary>
	/// Called each time a pooled customer is reused, so nothing carries over from its last visit.
	/// </summary>
	public void ObjectPoolReset()
	{
		m_satisfactionController.ObjectPoolReset();

		m_state = State.None;
		m_sunTanFlipState = SunTanFlipStates.Normal;
	}

	public override void JustArrivedAtStation(Station station)
	{
	}

	public override void JustCompletedServiceAtStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
	}

	private void ChooseNewRequest()
	{
	}

	#region Properties
	public SunTanFlipStates SunTanFlipState
	{
		get { return m_sunTanFlipState; }
	}

	public SatisfactionController SatisfactionController
	{
		get { return m_satisfactionController; }
	}
	#endregion
}
