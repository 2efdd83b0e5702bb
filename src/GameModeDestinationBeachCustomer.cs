using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-customer logic for the beach stage: the customer asks to be taken to a spot (a mat or an
/// umbrella), then for coconut drinks and what its spot offers; it owns a satisfaction bar, tracks
/// which side it tans on, and leaves when the bar is full or empty.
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

	/// <summary>
	/// At the waiting station the customer settles for a moment before asking for a spot; at a mat
	/// or an umbrella it has its spot, settles and later asks for something there.
	/// </summary>
	public override void JustArrivedAtStation(Station station)
	{
		if (station.Type != Station.StationType.Waiting && station.Type != Station.StationType.BeachMat && station.Type != Station.StationType.BeachUmbrella)
		{
			return;
		}

		float decisionTime = Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
		if (station.Type == Station.StationType.Waiting)
		{
			// The first choice at the waiting station comes after a short 1 to 2 seconds.
			decisionTime = Random.Range(1.0f, 2.0f);
		}
		else if (m_state == State.Waiting)
		{
			// Being brought to a spot is what the customer asked for.
			m_satisfactionController.Satisfaction += m_serviceSatisfactionBoost;
		}

		BecomeSatisfied(decisionTime);
	}

	/// <summary>
	/// A drink is drunk, its plate going back to the pool; any other service on a mat turns the
	/// customer over.
	/// </summary>
	public override void JustCompletedServiceAtStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
		if (serviceType == ServicesManager.ServiceType.Food)
		{
			FoodPlateStation drink = GetCarriedDrink(CharacterManager.Player);
			if (drink != null)
			{
				CharacterManager.Player.DropItem(drink.gameObject);
				ObjectPoolManager.Instance.DestroyPooled(drink.gameObject);
			}
		}
		else if (m_customer.CurrentStation != null && m_customer.CurrentStation.Type == Station.StationType.BeachMat)
		{
			m_sunTanFlipState = (m_sunTanFlipState == SunTanFlipStates.Normal) ? SunTanFlipStates.Flipped : SunTanFlipStates.Normal;
		}

		m_satisfactionController.Satisfaction += m_serviceSatisfactionBoost;

		BecomeSatisfied(Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime));
	}

	/// <summary>
	/// A drink can only be served with a coconut drink in hand.
	/// </summary>
	public override bool CanCharacterPerformThisServiceAtThisTime(Character characterPerformingService, ServicesManager.ServiceType serviceType, Station station)
	{
		if (serviceType == ServicesManager.ServiceType.Food)
		{
			return GetCarriedDrink(characterPerformingService) != null;
		}
		return true;
	}

	private void BecomeSatisfied(float decisionTime)
	{
		if (m_customer.BalloonController != null)
		{
			m_customer.BalloonController.HideBalloon();
		}
		m_customer.ClearDesiredServices();
		m_customer.AddDesiredService(ServicesManager.ServiceType.None);
		m_customer.WaitingToMoveToAnotherStation = false;
		m_customer.WaitingForServiceAtStation = false;

		m_satisfactionController.Show();

		m_state = State.Satisfied;
		m_satisfiedTimer = decisionTime;
	}

	/// <summary>
	/// From the waiting station the customer asks to be taken to a spot. At a spot it asks for a
	/// drink or for what the spot itself offers.
	/// </summary>
	private void ChooseNewRequest()
	{
		Station station = m_customer.CurrentStation;
		if (station == null)
		{
			return;
		}

		m_state = State.Waiting;

		if (station.Type == Station.StationType.Waiting)
		{
			m_customer.WaitingToMoveToAnotherStation = true;
			m_customer.BalloonController.ShowBalloon(BalloonController.BalloonType.MoveTo_BeachMat, true);
			return;
		}

		List<ServicesManager.ServiceType> potentialNewServices = new List<ServicesManager.ServiceType>();
		potentialNewServices.Add(ServicesManager.ServiceType.Food);
		foreach (ServicesManager.ServiceType serviceType in System.Enum.GetValues(typeof(ServicesManager.ServiceType)))
		{
			if (station.SatisfiesService(serviceType))
			{
				potentialNewServices.Add(serviceType);
			}
		}
		ServicesManager.ServiceType chosenService = potentialNewServices[Random.Range(0, potentialNewServices.Count)];

		m_customer.ClearDesiredServices();
		m_customer.AddDesiredService(chosenService);
		m_customer.WaitingForServiceAtStation = true;
		m_customer.BalloonController.ShowBalloon((chosenService == ServicesManager.ServiceType.Food) ? BalloonController.BalloonType.Request_FoodPlate_Coconut : BalloonController.BalloonType.Request_Flip, false);
	}

	private static FoodPlateStation GetCarriedDrink(Character character)
	{
		foreach (GameObject item in character.GetItemsBeingCarried())
		{
			FoodPlateStation plate = item.GetComponent<FoodPlateStation>();
			if (plate != null && plate.FoodPlateType == FoodPlateStation.FoodType.Coconut)
			{
				return plate;
			}
		}
		return null;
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
