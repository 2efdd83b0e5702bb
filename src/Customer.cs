/*
 * Runs one customer's visit to the agency. The customer is driven by six brain states, built here,
 * that cover entering, walking to a station, staying at it, being dragged, heading to the cash
 * station and leaving. It keeps a queue of services it still wants, planned by trying several
 * random service chains. Each chain is built by ChooseServiceSequence and the per-station chooser
 * methods, and one is kept against a wallet range. During planning, m_hadServices, which holds the
 * services received so far, is filled with simulated services and then restored. Arrival and
 * service completion update the waiting flags, highlightability, balloon and patience hearts;
 * completing Pay adds score and switches to LeaveAgency. ObjectPoolReset clears the per-visit
 * state so a pooled customer starts like a new one from Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Customer : Character
{
	/// <summary>
	/// Built in Awake; each gets the name string that the ChangeState calls in this class and in
	/// the brain states use to select it.
	/// </summary>
	public CustomerBrainState_EnterAgency m_brainStateEnterAgency;
	public CustomerBrainState_MoveToStation m_brainStateMoveToStation;
	public CustomerBrainState_AtStation m_brainStateAtStation;
	public CustomerBrainState_BeingDragged m_brainStateBeingDragged;
	public CustomerBrainState_MoveToCashStation m_brainStateMoveToCashStation;
	public CustomerBrainState_LeaveAgency m_brainStateLeaveAgency;
	
	/// <summary>
	/// None is -1, so Dislike, Neutral and Like are 0 to 2 and Num equals 3, the count of real
	/// emotions.
	/// </summary>
	public enum EmotionType
	{
		None = -1,
		Dislike,
		Neutral,
		Like,
		Num
	};

	/// <summary>
	/// Per-service chance, in percent, that WantsService accepts a service; Awake drops values of 0
	/// or less and caps values above 100.
	/// </summary>
	[Serializable]
	public class ServiceProbabilities
	{
		public float m_activities = 100;
		public float m_brochure = 100;
		public float m_flightMeal = 100;
		public float m_date = 100;
		public float m_flight = 100;
		public float m_hotel = 100;
		public float m_passport = 100;
		public float m_tickets = 100;
	}
	
	/// <summary>
	/// One received service and its result; planning records its simulated services with result
	/// Like.
	/// </summary>
	[Serializable]
	public struct HadService
	{
		public ServicesManager.ServiceType m_serviceType;
		public ServicesManager.ServiceResultType m_serviceResult;
	}

	public ServiceProbabilities m_serviceProbabilities;
	/// <summary>
	/// Filled in Awake; a service with no entry reads as probability 0 through TryGetValue, so
	/// WantsService never accepts it.
	/// </summary>
	Dictionary<ServicesManager.ServiceType, float> m_serviceProbabilitiesDictionary = null;

	/// <summary>
	/// Services already received this visit, each type at most once (see SetHadService); their
	/// costs are summed into the payment.
	/// </summary>
	List<HadService> m_hadServices = null;
	/// <summary>
	/// Queue of planned remaining services; its head is DesiredService and JustCompletedService
	/// removes it.
	/// </summary>
	List<ServicesManager.ServiceType> m_desiredServices = null;
	/// <summary>
	/// Set when the customer sits at a station that cannot give its desired service, so the player
	/// must drag it elsewhere.
	/// </summary>
	bool m_waitingToMoveToAnotherStation = false;
	bool m_waitingForServiceAtStation = false;
	/// <summary>
	/// While true, automatic planning is skipped and completed services are not popped, so the
	/// queue is whatever AddDesiredService and ClearDesiredServices build.
	/// </summary>
	bool m_overrideDefaultServices = false;
	
	Station m_currentStation = null;
	/// <summary>
	/// Lets arrival excitement and frozen hearts apply only when the customer reaches a different
	/// station than last time.
	/// </summary>
	Station m_lastArrivalStation = null;
	
	public GameObject m_patienceControllerPrefab = null;
	public int m_defaultNumPatienceHearts = 3;
	/// <summary>
	/// Raised to 25 in Endless mode by Awake before the patience controller is given it.
	/// </summary>
	public float m_patienceDuration = 20f;
	PatienceController m_patienceController = null;
	
	public GameObject m_balloonControllerPrefab = null;
	BalloonController m_balloonController = null;
	
	public GameObject m_microGamePortraitPrefab = null;
	public GameObject m_microGamePhotographPortraitPrefab = null;
	
	public AudioClip m_selectAudioClip = null;
	public AudioClip m_deselectAudioClip = null;
	public AudioClip m_dislikeAudioClip = null;
	public AudioClip m_neutralAudioClip = null;
	public AudioClip m_likeAudioClip = null;
	public float m_customerAudioPitch = 1.0f;

	private GameModeCustomer m_gameModeCustomer = null;
	
	/// <summary>
	/// Added to the service total when Pay completes; reset to 0 on pool reset.
	/// </summary>
	int m_bonusMoney = 0;
	
	public override void Awake()
	{
		base.Awake();
		
		// Must run before the patience controller setup below, which passes m_patienceDuration on.
		if (Game.GameModeType == Global.GameModeType.Endless)
		{
			m_patienceDuration = 25;
		}
		
		m_characterType = CharacterType.Customer;
		
		m_brainStateEnterAgency = new CustomerBrainState_EnterAgency("EnterAgency", m_brainController);
		m_brainStateMoveToStation = new CustomerBrainState_MoveToStation("MoveToStation", m_brainController);
		m_brainStateAtStation = new CustomerBrainState_AtStation("AtStation", m_brainController);
		m_brainStateBeingDragged = new CustomerBrainState_BeingDragged("BeingDragged", m_brainController);
		m_brainStateMoveToCashStation = new CustomerBrainState_MoveToCashStation("MoveToCashStation", m_brainController);
		m_brainStateLeaveAgency = new CustomerBrainState_LeaveAgency("LeaveAgency", m_brainController);
		
		// If no object carries the tag, m_path is left as it is.
		GameObject pathGO = GameObject.FindWithTag("CustomerPath");
		if(pathGO != null)
		{
			m_path = pathGO.GetComponent<Path>();
		}
		
		m_serviceProbabilitiesDictionary = new Dictionary<ServicesManager.ServiceType, float>();
		// Every enum value is visited; any type not in the switch keeps probability 0 and is
		// skipped. Pay is fixed at 100, and for example an m_hotel of 150 becomes 100.
		foreach(ServicesManager.ServiceType serviceType in Enum.GetValues(typeof(ServicesManager.ServiceType)))
		{
			float serviceProbability = 0;
		
			switch(serviceType)
			{
			case ServicesManager.ServiceType.Activities: serviceProbability = m_serviceProbabilities.m_activities; break;
			case ServicesManager.ServiceType.Brochure: serviceProbability = m_serviceProbabilities.m_brochure; break;
			case ServicesManager.ServiceType.FlightMeal: serviceProbability = m_serviceProbabilities.m_flightMeal; break;
			case ServicesManager.ServiceType.Date: serviceProbability = m_serviceProbabilities.m_date; break;
			case ServicesManager.ServiceType.Flight: serviceProbability = m_serviceProbabilities.m_flight; break;
			case ServicesManager.ServiceType.Hotel: serviceProbability = m_serviceProbabilities.m_hotel; break;
			case ServicesManager.ServiceType.Passport: serviceProbability = m_serviceProbabilities.m_passport; break;
			case ServicesManager.ServiceType.Tickets: serviceProbability = m_serviceProbabilities.m_tickets; break;
			case ServicesManager.ServiceType.Pay: serviceProbability = 100; break;
			}
			
			if(serviceProbability <= 0)
			{
				continue;
			}
			
			serviceProbability = Mathf.Min(serviceProbability, 100);
			
			m_serviceProbabilitiesDictionary.Add(serviceType, serviceProbability);
		}

		m_hadServices = new List<HadService>();
		m_desiredServices = new List<ServicesManager.ServiceType>();

		m_patienceController = null;
		// In other modes m_patienceController stays null, and every patience step in this class is
		// skipped.
		if(Game.GameModeType == Global.GameModeType.Stickler ||
			Game.GameModeType == Global.GameModeType.CareerTutorial ||
			Game.GameModeType == Global.GameModeType.Endless)
		{
			if(m_patienceControllerPrefab)
			{
				GameObject go = (GameObject)GameObject.Instantiate(m_patienceControllerPrefab);
				go.transform.parent = transform;
				m_patienceController = go.GetComponent<PatienceController>();
				m_patienceController.Customer = this;

				Platform.PlatformType platformType = Platform.GetPlatformType();
				// The two iOS platform types get a 1.15 scale for the hearts.
				if(platformType == Platform.PlatformType.iOS_480x320 || platformType == Platform.PlatformType.iOS_960x640)
				{
					m_patienceController.DefaultLocalScale = new Vector3(1.15f, 1.15f, 1f);
					m_patienceController.transform.localScale = m_patienceController.DefaultLocalScale;
				}
			}
		}
		
		m_balloonController = null;
		if(m_balloonControllerPrefab)
		{
			GameObject go = (GameObject)GameObject.Instantiate(m_balloonControllerPrefab);
			go.transform.parent = transform;
			m_balloonController = go.GetComponent<BalloonController>();

			Platform.PlatformType platformType = Platform.GetPlatformType();
			if(platformType == Platform.PlatformType.iOS_480x320 || platformType == Platform.PlatformType.iOS_960x640)
			{
				// Balloon sits 172 units above the customer on those iOS types, otherwise 180.
				m_balloonController.transform.localPosition = new Vector3(0f, 172f, 0f);
				m_balloonController.DefaultLocalScale = new Vector3(1.15f, 1.15f, 1f);
				m_balloonController.transform.localScale = m_balloonController.DefaultLocalScale;
			}
			else
			{
				m_balloonController.transform.localPosition = new Vector3(0f, 180f, 0f);
			}
		}
		
		// Same starting values that ObjectPoolReset sets, so a new customer and a reused one begin
		// alike.
		m_hadServices.Clear();
		m_desiredServices.Clear();
		if(m_patienceController != null)
		{
			m_patienceController.SetNumHeartsRemaining(m_defaultNumPatienceHearts);
			m_patienceController.SetPatienceDuration(m_patienceDuration);
		}
		m_waitingToMoveToAnotherStation = false;
		m_waitingForServiceAtStation = false;
		m_currentStation = null;
		m_lastArrivalStation = null;
		m_bonusMoney = 0;
	}
	
	public override void OnDestroy( )
	{
		base.OnDestroy();

		m_brainStateEnterAgency = null;
		m_brainStateMoveToStation = null;
		m_brainStateAtStation = null;
		m_brainStateBeingDragged = null;
		m_brainStateMoveToCashStation = null;
		m_brainStateLeaveAgency = null;
		
		m_path = null;
		m_serviceProbabilitiesDictionary = null;
		m_hadServices = null;
		m_desiredServices = null;
		m_patienceController = null;
		m_patienceControllerPrefab = null;
		m_balloonController = null;
		m_balloonControllerPrefab = null;
		
		m_microGamePortraitPrefab = null;
		m_microGamePhotographPortraitPrefab = null;
		m_selectAudioClip = null;
		m_deselectAudioClip = null;
		m_dislikeAudioClip = null;
		m_neutralAudioClip = null;
		m_likeAudioClip = null;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Restores per-visit state for reuse from the pool; m_overrideDefaultServices,
	/// m_gameModeCustomer and the service probabilities keep their current values.
	/// </summary>
	public override void ObjectPoolReset()
	{
		base.ObjectPoolReset();

		//Reset the services and patience
		m_hadServices.Clear();
		m_desiredServices.Clear();
		if(m_patienceController != null)
		{
			m_patienceController.SetNumHeartsRemaining(m_defaultNumPatienceHearts);
			m_patienceController.SetPatienceDuration(m_patienceDuration);
		}
		m_waitingToMoveToAnotherStation = false;
		m_waitingForServiceAtStation = false;
		m_currentStation = null;

		if(m_balloonController != null)
		{
			m_balloonController.ObjectPoolReset();
		}
		
		if(m_patienceController != null)
		{
			m_patienceController.ObjectPoolReset();
		}
		
		m_lastArrivalStation = null;
		m_bonusMoney = 0;
	}
	
	/// <summary>
	/// The EnterAgency state places the customer at a spawn node and looks for a waiting station.
	/// </summary>
	public override void SpawnedIn()
	{
		m_motionController.ChangeState("Idle", null, null);
		m_brainController.ChangeState("EnterAgency", null, null);
	}
	
	/// <summary>
	/// Replans m_desiredServices from the given station type. Early returns keep the current queue
	/// under the override or in the career tutorial.
	/// </summary>
	public void ChooseWhichServicesToHave(Station.StationType currentStationType)
	{
		if(m_overrideDefaultServices)
		{
			return;
		}

		if(Game.GameModeType == Global.GameModeType.CareerTutorial)
		{
			return;
		}

		// Endless mode takes its wallet bounds from the active GameModeEndless when it is one.
		float walletMin = ServicesManager.CustomerWalletMin;
		float walletMax = ServicesManager.CustomerWalletMax;
		if(Game.GameModeType == Global.GameModeType.Endless)
		{
			GameMode gameMode = ScreenManager.Instance.CurrentScreen.GameMode;
			if(gameMode != null && gameMode is GameModeEndless)
			{
				GameModeEndless gameModeEndless = (GameModeEndless)gameMode;
				walletMin = gameModeEndless.MinWallet;
				walletMax = gameModeEndless.MaxWallet;
			}
		}
		
		int numServiceAttempts = 0;

		// Holds the smallest distance from the wallet midpoint seen so far, not a payment; the
		// large start lets the first out-of-range attempt win. Example: wallet 100 to 300 gives a
		// midpoint of 200.
		float leastPayment = 999999;
		float midWalletPayment = walletMin + (walletMax - walletMin) * 0.5f;
		bool foundValidAttempt = false;
		bool keepTrying = false;
		// Snapshot of the real history; each attempt restarts from it because
		// ChooseServiceSequence appends simulated services to m_hadServices.
		List<HadService> hadServices = new List<HadService>();
		hadServices.Clear();
		foreach(HadService hadService in m_hadServices)
		{
			hadServices.Add(hadService);
		}
		// Runs exactly five attempts, counting 0 to 4.
		while(numServiceAttempts <= 4)
		{
			m_hadServices.Clear();
			foreach(HadService hadService in hadServices)
			{
				m_hadServices.Add(hadService);
			}
			
			// The price includes services had before planning, so the wallet check applies to the
			// whole visit's cost.
			float payment = ChooseServiceSequence(currentStationType);
			bool paymentIsValid = payment >= walletMin && payment <= walletMax;
			if(paymentIsValid)
			{
				// The first valid attempt is always taken; each later valid one replaces it on a
				// 50 in 100 roll.
				keepTrying = true;
				if(foundValidAttempt && UnityEngine.Random.Range(0.0f, 100.0f) < 50)
				{
					keepTrying = false;	
				}
				foundValidAttempt = true;

				if(keepTrying)
				{
					m_desiredServices.Clear();
					// Only services absent from the snapshot are queued, in the order chosen, so
					// the queue ends with Pay.
					foreach(HadService hadService in m_hadServices)
					{
						bool addService = true;
						foreach(HadService earlierService in hadServices)
						{
							if(earlierService.m_serviceType == hadService.m_serviceType)
							{
								addService = false;
								break;
							}
						}

						if(addService)
						{
							m_desiredServices.Add(hadService.m_serviceType);
						}
					}
				}
			}
			else if(!foundValidAttempt)
			{
				// Until a valid attempt appears, the attempt priced nearest the midpoint is kept.
				// Example: wallet 100 to 300 and prices 350 then 80 give differences of 150 and
				// 120, so 80's chain wins. Once any attempt is valid, out-of-range ones are
				// ignored.
				float leastDifference = Mathf.Abs(midWalletPayment - payment);
				if(leastDifference < leastPayment)
				{
					leastPayment = leastDifference;
					m_desiredServices.Clear();
					foreach(HadService hadService in m_hadServices)
					{
						bool addService = true;
						foreach(HadService earlierService in hadServices)
						{
							if(earlierService.m_serviceType == hadService.m_serviceType)
							{
								addService = false;
								break;
							}
						}

						if(addService)
						{
							m_desiredServices.Add(hadService.m_serviceType);
						}
					}
				}
			}

			numServiceAttempts += 1;
		}
		
		// Puts the real history back so simulated services are not counted as received.
		m_hadServices.Clear();
		foreach(HadService hadService in hadServices)
		{
			m_hadServices.Add(hadService);
		}
	}
	
	/// <summary>
	/// Simulates a chain from the given station. Each step picks a service, records it as had with
	/// Like, and moves to the station type that gives it, stopping at Pay. WantsService refuses
	/// services already had, so the chain advances. Example from Waiting: Brochure, then Date at
	/// Planning, Flight, then Pay at Destination.
	/// </summary>
	public float ChooseServiceSequence(Station.StationType currentStationType)
	{
		bool foundPay = false;
		while(!foundPay)
		{
			ServicesManager.ServiceType nextServiceType = ChooseNextServiceFromStation(currentStationType);
			SetHadService(nextServiceType, ServicesManager.ServiceResultType.Like);
			
			switch(nextServiceType)
			{
			case ServicesManager.ServiceType.Activities:
			case ServicesManager.ServiceType.Hotel:
				// The station type asked next; Activities and Hotel both lead to the hotel
				// station.
				currentStationType = Station.StationType.Hotel;
				break;
				
			case ServicesManager.ServiceType.Brochure:
				currentStationType = Station.StationType.Brochure;
				break;
				
			case ServicesManager.ServiceType.FlightMeal:
			case ServicesManager.ServiceType.Flight:
				currentStationType = Station.StationType.Destination;
				break;
				
			case ServicesManager.ServiceType.Date:
			case ServicesManager.ServiceType.Passport:
				currentStationType = Station.StationType.Planning;
				break;
				
			case ServicesManager.ServiceType.Tickets:
				currentStationType = Station.StationType.Tickets;
				break;
				
			case ServicesManager.ServiceType.Pay:
				foundPay = true;
				break;
			}
		}
		
		// Total over all had services, real and simulated.
		return GetPaymentValue();
	}
	
	/// <summary>
	/// Station types without a case, and any other value, yield Pay.
	/// </summary>
	public ServicesManager.ServiceType ChooseNextServiceFromStation(Station.StationType stationType)
	{
		switch(stationType)
		{
		case Station.StationType.Brochure:
			return ChooseNextServiceFromBrochureStation();
			
		case Station.StationType.Destination:
			return ChooseNextServiceFromDestinationStation();
			
		case Station.StationType.Hotel:
			return ChooseNextServiceFromHotelStation();
			
		case Station.StationType.Planning:
			return ChooseNextServiceFromPlanningStation();
			
		case Station.StationType.Tickets:
			return ChooseNextServiceFromTicketsStation();
			
		case Station.StationType.Waiting:
			return ChooseNextServiceFromWaitingStation();
			
		default:
			return ServicesManager.ServiceType.Pay;
		}
	}
	
	/// <summary>
	/// First wanted of Brochure, Date, Passport, in that order; Flight is returned without a
	/// WantsService roll.
	/// </summary>
	public ServicesManager.ServiceType ChooseNextServiceFromWaitingStation()
	{
		if(WantsService(ServicesManager.ServiceType.Brochure))
		{
			return ServicesManager.ServiceType.Brochure;
		}
		else if(WantsService(ServicesManager.ServiceType.Date))
		{
			return ServicesManager.ServiceType.Date;
		}
		else if(WantsService(ServicesManager.ServiceType.Passport))
		{
			return ServicesManager.ServiceType.Passport;
		}
		else
		{
			return ServicesManager.ServiceType.Flight;
		}
	}
	
	public ServicesManager.ServiceType ChooseNextServiceFromBrochureStation()
	{
		if(WantsService(ServicesManager.ServiceType.Date))
		{
			return ServicesManager.ServiceType.Date;
		}
		else if(WantsService(ServicesManager.ServiceType.Passport))
		{
			return ServicesManager.ServiceType.Passport;
		}
		return ServicesManager.ServiceType.Flight;
	}
	
	/// <summary>
	/// Flight is offered only before FlightMeal and FlightMeal only after Flight; then Hotel,
	/// Activities, Tickets, otherwise Pay.
	/// </summary>
	public ServicesManager.ServiceType ChooseNextServiceFromDestinationStation()
	{
		if(!AlreadyHadService(ServicesManager.ServiceType.FlightMeal) && WantsService(ServicesManager.ServiceType.Flight))
		{
			return ServicesManager.ServiceType.Flight;
		}
		else if(WantsService(ServicesManager.ServiceType.FlightMeal) && AlreadyHadService(ServicesManager.ServiceType.Flight))
		{
			return ServicesManager.ServiceType.FlightMeal;
		}
		else if(WantsService(ServicesManager.ServiceType.Hotel))
		{
			return ServicesManager.ServiceType.Hotel;
		}
		else if(WantsService(ServicesManager.ServiceType.Activities))
		{
			return ServicesManager.ServiceType.Activities;
		}
		else if(WantsService(ServicesManager.ServiceType.Tickets))
		{
			return ServicesManager.ServiceType.Tickets;
		}
		
		return ServicesManager.ServiceType.Pay;
	}
	
	/// <summary>
	/// Date is offered only before Passport; Flight is the fallback with no roll.
	/// </summary>
	public ServicesManager.ServiceType ChooseNextServiceFromPlanningStation()
	{
		if(!AlreadyHadService(ServicesManager.ServiceType.Passport) && WantsService(ServicesManager.ServiceType.Date))
		{
			return ServicesManager.ServiceType.Date;
		}
		else if(WantsService(ServicesManager.ServiceType.Passport))
		{
			return ServicesManager.ServiceType.Passport;
		}
		
		return ServicesManager.ServiceType.Flight;
	}
	
	/// <summary>
	/// Hotel is offered only before Activities.
	/// </summary>
	public ServicesManager.ServiceType ChooseNextServiceFromHotelStation()
	{
		if(!AlreadyHadService(ServicesManager.ServiceType.Activities) && WantsService(ServicesManager.ServiceType.Hotel))
		{
			return ServicesManager.ServiceType.Hotel;
		}
		else if(WantsService(ServicesManager.ServiceType.Activities))
		{
			return ServicesManager.ServiceType.Activities;
		}
		else if(WantsService(ServicesManager.ServiceType.Tickets))
		{
			return ServicesManager.ServiceType.Tickets;
		}
		return ServicesManager.ServiceType.Pay;
	}
	
	public ServicesManager.ServiceType ChooseNextServiceFromTicketsStation()
	{
		if(WantsService(ServicesManager.ServiceType.Tickets))
		{
			return ServicesManager.ServiceType.Tickets;
		}
		return ServicesManager.ServiceType.Pay;
	}
	
	/// <summary>
	/// Rejects a service already had, unavailable, or served by no station, then rolls 0 to 100
	/// against its probability. Example: probability 30 accepts about 30 in 100 calls. Each call
	/// rolls afresh.
	/// </summary>
	public bool WantsService(ServicesManager.ServiceType serviceType)
	{
		if(AlreadyHadService(serviceType))
		{
			return false;
		}
		
		if(!ServicesManager.IsServiceAvailable(serviceType))
		{
			return false;
		}
		
		if(!ServicesManager.DoesAnyStationSatisfyService(serviceType))
		{
			return false;
		}
		
		float probabilityValue = 0;
		m_serviceProbabilitiesDictionary.TryGetValue(serviceType, out probabilityValue);
		float pickedValue = UnityEngine.Random.Range(0f, 100f);
		if(pickedValue < probabilityValue)
		{
			return true;
		}
		return false;
	}
	
	public bool AlreadyHadService(ServicesManager.ServiceType serviceType)
	{
		foreach(HadService hadService in m_hadServices)
		{
			if(hadService.m_serviceType == serviceType)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the first recorded result for a type; later calls for the same type change nothing.
	/// </summary>
	public void SetHadService(ServicesManager.ServiceType serviceType, ServicesManager.ServiceResultType serviceResult)
	{
		if(!AlreadyHadService(serviceType))
		{
			HadService hadService;
			hadService.m_serviceType = serviceType;
			hadService.m_serviceResult = serviceResult;
			
			m_hadServices.Add(hadService);
		}
	}
	
	/// <summary>
	/// Cost depends on both the type and the recorded result of each service.
	/// </summary>
	public int GetPaymentValue()
	{
		int payment = 0;
		foreach(HadService hadService in m_hadServices)
		{
			payment += ServicesManager.GetServiceCost(hadService.m_serviceType, hadService.m_serviceResult);
		}
		return payment;
	}
	
	/// <summary>
	/// Sets waiting-for-service when the station gives the desired service, otherwise
	/// waiting-to-move.
	/// </summary>
	public void JustArrivedAtStation(Station station)
	{
		if(this.BalloonController != null)
		{
			this.BalloonController.ShowBalloon(DesiredService, station);
		}

		m_waitingForServiceAtStation = false;
		m_waitingToMoveToAnotherStation = false;
		if(station.SatisfiesService(DesiredService))
		{
			m_waitingForServiceAtStation = true;
		}
		else
		{
			m_waitingToMoveToAnotherStation = true;
		}
		
		// Applied on every arrival at a Waiting station, not only on a change of station.
		if(station.Type == Station.StationType.Waiting && this.PatienceController != null)
		{
			this.PatienceController.AddInitialExcitement();
		}

		// Exactly one of the two flags was set above, so the customer ends up highlightable here.
		IsHighlightable = false;
		if(m_waitingToMoveToAnotherStation || m_waitingForServiceAtStation)
		{
			IsHighlightable = true;
		}
		if(station != null)
		{
			station.CustomerJustArrivedAtThisStation(this);
		}
		
		//Excitement & Frozen Hearts
		if(station != m_lastArrivalStation)
		{
			// Frozen hearts are cleared on each new station, then the station's own count is
			// added. Example: a station adding 2 excitement hearts calls GainHeartsOnly(2) and
			// AddExcitement(2).
			m_lastArrivalStation = station;
			
			if(this.PatienceController != null)
			{
				if(station.NumArrivalExcitementHeartsToAdd > 0)
				{
					this.PatienceController.GainHeartsOnly(station.NumArrivalExcitementHeartsToAdd);
				
					this.PatienceController.AddExcitement(station.NumArrivalExcitementHeartsToAdd);
				}
				this.PatienceController.RemoveAllFrozenHearts();
				if(station.NumArrivalFrozenHeartsToAdd > 0)
				{
					this.PatienceController.AddFrozenHeart(station.NumArrivalFrozenHeartsToAdd);
				}
			}
		}
		
		if(m_gameModeCustomer != null)
		{
			m_gameModeCustomer.JustArrivedAtStation(station);
		}
	}
	
	/// <summary>
	/// Pops the finished head of the queue, records the service as Like, and replans from this
	/// station. The balloon then shows the new head.
	/// </summary>
	public void JustCompletedService(ServicesManager.ServiceType serviceType, Station station)
	{
		if(!m_overrideDefaultServices && m_desiredServices.Count > 0)
		{
			m_desiredServices.RemoveAt(0);
		}
		SetHadService(serviceType, ServicesManager.ServiceResultType.Like);
		ChooseWhichServicesToHave(station.Type);
		
		if(this.BalloonController != null)
		{
			this.BalloonController.ShowBalloon(DesiredService, station);
		}

		if(this.PatienceController != null)
		{
			this.PatienceController.Show(station.m_patienceHeartsPosition);
		}

		m_waitingForServiceAtStation = false;
		m_waitingToMoveToAnotherStation = false;
		if(serviceType == ServicesManager.ServiceType.Pay)
		{
			// The current screen must be an InGameScreen here, or the cast throws.
			InGameRoot inGameRoot = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		
			// Example: services costing 150 plus a bonus of 20 add 170 to the score. The floating
			// text is raised 40 units per customer already served at the station.
			int setMoney = GetPaymentValue() + BonusMoney;
			if(setMoney > 0)
			{
				ScreenManager.Instance.CurrentScreen.GameMode.AddToScore(setMoney);

				BaseGameScreen baseGameScreen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
				baseGameScreen.AddFloatingMoneyText(this, setMoney, station.NumCustomersServed * new Vector3(0, 40f, 0));
			}
			inGameRoot.m_inGameTopInterfaceBar.AddCustomerServed();

			//Patience Streak
			if(m_patienceController != null && m_patienceController.HeartsRemaining >= PatienceController.MAX_HEARTS)
			{
				CharacterManager.Player.PerformServiceDelay = 0.5f;
				m_brainController.ChangeState("LeaveAgency", station, 0.5f);
				CharacterManager.Player.CustomerMaxPatienceStreak += 1;
			}
			else
			{
				m_brainController.ChangeState("LeaveAgency", station, null);
				CharacterManager.Player.CustomerMaxPatienceStreak = 0;
			}
		}
		else if(station.SatisfiesService(DesiredService))
		{
			// The next service is also given here, so the customer stays waiting.
			m_waitingForServiceAtStation = true;
		}
		else if(DesiredService == ServicesManager.ServiceType.Pay)
		{
			// Pay is next but not given here, so the customer walks to the cash station without
			// being dragged.
			m_brainController.ChangeState("MoveToCashStation", station, null);
		}
		else
		{
			m_waitingToMoveToAnotherStation = true;
		}
		
		// Stays false after Pay or after the automatic move to the cash station.
		IsHighlightable = false;
		if(m_waitingToMoveToAnotherStation || m_waitingForServiceAtStation)
		{
			IsHighlightable = true;
		}
		if(station != null)
		{
			station.JustCompletedServiceOnCustomerThisStation(serviceType, this);
		}
		
		if(m_gameModeCustomer != null)
		{
			m_gameModeCustomer.JustCompletedServiceAtStation(serviceType, this);
		}
	}
	
	public void MouseEnter()
	{
		Highlight(true);
		
		// The station lights up only while the customer is highlightable, but MouseExit always
		// turns it off.
		if(m_currentStation != null && IsHighlightable)
		{
			m_currentStation.Highlight(true);
		}
	}
	
	public void MouseExit()
	{
		Highlight(false);
		
		if(m_currentStation != null)
		{
			m_currentStation.Highlight(false);
		}
	}
	
	public void ClearDesiredServices()
	{
		m_desiredServices.Clear();
	}
	
	public void AddDesiredService(ServicesManager.ServiceType serviceType)
	{
		m_desiredServices.Add(serviceType);
	}
	
	/// <summary>
	/// Without a game-mode customer, any character may perform any service.
	/// </summary>
	public bool CanCharacterPerformThisServiceAtThisTime(Character characterPerformingService, ServicesManager.ServiceType serviceType, Station station)
	{
		if(m_gameModeCustomer != null)
		{
			return m_gameModeCustomer.CanCharacterPerformThisServiceAtThisTime(characterPerformingService, serviceType, station);
		}
		else
		{
			return true;
		}
	}
	
	public ServicesManager.ServiceType DesiredService
	{
		get
		{
			if(m_desiredServices.Count > 0)
			{
				return m_desiredServices[0];
			}
			// An empty queue reads as None.
			return ServicesManager.ServiceType.None;
		}
	}
			
	public bool WaitingToMoveToAnotherStation
	{
		get
		{
			return m_waitingToMoveToAnotherStation;
		}
		set
		{
			m_waitingToMoveToAnotherStation = value;
		}
	}
	
	public bool WaitingForServiceAtStation
	{
		get
		{
			return m_waitingForServiceAtStation;
		}
		set
		{
			m_waitingForServiceAtStation = value;
		}
	}
	
	public bool OverrideDefaultServices
	{
		get
		{
			return m_overrideDefaultServices;
		}
		set
		{
			m_overrideDefaultServices = value;
		}
	}
	
	public BalloonController BalloonController
	{
		get
		{
			return m_balloonController;
		}
	}
	
	public PatienceController PatienceController
	{
		get
		{
			return m_patienceController;
		}
	}
	
	public Station CurrentStation
	{
		get
		{
			return m_currentStation;
		}

		set
		{
			m_currentStation = value;
		}
	}
	
	public GameModeCustomer GameModeCustomer
	{
		get
		{
			return m_gameModeCustomer;
		}
		set
		{
			m_gameModeCustomer = value;
		}
	}
	
	public int BonusMoney
	{
		get
		{
			return m_bonusMoney;
		}
		set
		{
			m_bonusMoney = value;
		}
	}
}
