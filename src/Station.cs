using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A place in the agency where customers wait and characters serve them. Customers reserve one of
/// the customer locations before walking there and occupy the station on arrival; the characters
/// who serve stand at the player locations. A service runs for the station's service time, or
/// through a micro-game when the player serves one that has a micro-game.
/// </summary>
public class Station : Prop
{
	public enum StationType
	{
		None = -1,
		Waiting,
		Brochure,
		Destination,
		Planning,
		Hotel,
		Tickets,
		Cash,
		Info,
		Photograph,
		Viewfinder,
		Barista,
		BeachDrinkMaker,
		BeachMat,
		BeachUmbrella,
		FoodDrinkMaker,
		FoodMaker,
		FoodPlate,
		FoodTable,
	}

	/// <summary>
	/// A spot at the station, in the station's space (see TransformPointNoScale).
	/// </summary>
	[Serializable]
	public class Location
	{
		public Vector3 m_position;

		public Vector3 Position
		{
			get { return m_position; }
		}
	}

	#region Inspector
	[SerializeField]
	protected StationType m_stationType = StationType.None;
	public PackedSprite m_sprite;
	public Location[] m_customerLocations = new Location[0];
	public Location[] m_playerLocations = new Location[0];
	public Vector3 m_patienceHeartsPosition = new Vector3(0.0f, 250.0f, 0.0f);
	public bool m_shouldStandAtStation = true;
	public bool m_idleActionsEnabled = true;
	public Character.DirectionType m_standIdleDirection = Character.DirectionType.Front;
	public Character.MotionType m_standIdleMotion = Character.MotionType.StandIdle;
	public Character.DirectionType m_sitDownDirection = Character.DirectionType.Front;
	public Character.MotionType m_sitDownMotion = Character.MotionType.SitStart;
	public Character.DirectionType m_performServiceDirection = Character.DirectionType.Back;
	public Character.MotionType m_performServiceStartMotion = Character.MotionType.WorkStart;
	public Character.MotionType m_performServiceIdleMotion = Character.MotionType.WorkIdle;
	public Character.MotionType m_performServiceEndMotion = Character.MotionType.WorkEnd;
	public int m_numArrivalExcitementHeartsToAdd = 0;
	public int m_numArrivalFrozenHeartsToAdd = 0;
	/// <summary>
	/// Seconds one service takes when it is not played as a micro-game.
	/// </summary>
	public float m_serviceTime = 2.0f;
	#endregion

	protected List<Character> m_customerOccupants;
	/// <summary>
	/// The customer that reserved each customer location, null where free.
	/// </summary>
	protected Character[] m_reservations;

	int m_numCustomersServed;

	bool m_isPerformingService;
	bool m_isPlayingMicroGame;
	float m_serviceTimer;
	ServicesManager.ServiceType m_currentServiceType;
	Customer m_currentCustomer;
	Character m_characterPerformingService;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_customerOccupants = new List<Character>();
		m_reservations = new Character[m_customerLocations.Length];
		m_numCustomersServed = 0;
		m_isPerformingService = false;
		m_isPlayingMicroGame = false;
		m_currentCustomer = null;
		m_characterPerformingService = null;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_customerOccupants = null;
		m_reservations = null;
		m_currentCustomer = null;
		m_characterPerformingService = null;
		m_sprite = null;
	}

	/// <summary>
	/// Counts down a timed service and completes it.
	/// </summary>
	public virtual void Update()
	{
		if (m_isPerformingService && !m_isPlayingMicroGame)
		{
			m_serviceTimer -= Time.deltaTime;
			if (m_serviceTimer <= 0.0f)
			{
				FinishPerformingService();
			}
		}
	}
	#endregion

	#region Services
	/// <summary>
	/// The services each station type offers.
	/// </summary>
	public bool SatisfiesService(ServicesManager.ServiceType serviceType)
	{
		switch (m_stationType)
		{
		case StationType.Brochure: return serviceType == ServicesManager.ServiceType.Brochure;
		case StationType.Planning: return serviceType == ServicesManager.ServiceType.Date || serviceType == ServicesManager.ServiceType.Passport;
		case StationType.Destination: return serviceType == ServicesManager.ServiceType.Flight || serviceType == ServicesManager.ServiceType.FlightMeal;
		case StationType.Hotel: return serviceType == ServicesManager.ServiceType.Hotel || serviceType == ServicesManager.ServiceType.Activities;
		case StationType.Tickets: return serviceType == ServicesManager.ServiceType.Tickets;
		case StationType.Cash: return serviceType == ServicesManager.ServiceType.Pay;
		case StationType.Info: return serviceType == ServicesManager.ServiceType.Info;
		case StationType.Photograph: return serviceType == ServicesManager.ServiceType.Picture;
		case StationType.Viewfinder: return serviceType == ServicesManager.ServiceType.Sightseeing;
		case StationType.FoodTable: return serviceType == ServicesManager.ServiceType.Menu || serviceType == ServicesManager.ServiceType.Food;
		case StationType.BeachMat: return serviceType == ServicesManager.ServiceType.Flip;
		}
		return false;
	}

	public Character.DirectionType GetPerformServiceDirectionType(ServicesManager.ServiceType serviceType)
	{
		return m_performServiceDirection;
	}

	public Character.MotionType GetPerformServiceStartMotionType(ServicesManager.ServiceType serviceType)
	{
		return m_performServiceStartMotion;
	}

	public Character.MotionType GetPerformServiceIdleMotionType(ServicesManager.ServiceType serviceType)
	{
		return m_performServiceIdleMotion;
	}

	public Character.MotionType GetPerformServiceEndMotionType(ServicesManager.ServiceType serviceType)
	{
		return m_performServiceEndMotion;
	}

	/// <summary>
	/// The waiting customer here nearest the position that the character may serve now, or null.
	/// </summary>
	public Customer GetNextCustomerToServe(Vector3 position)
	{
		Customer nextCustomer = null;
		float closestDistanceSq = float.MaxValue;
		foreach (Character character in m_customerOccupants)
		{
			Customer customer = character as Customer;
			if (customer == null || !customer.WaitingForServiceAtStation)
			{
				continue;
			}
			float distanceSq = (customer.Position - position).sqrMagnitude;
			if (distanceSq < closestDistanceSq)
			{
				closestDistanceSq = distanceSq;
				nextCustomer = customer;
			}
		}
		return nextCustomer;
	}

	/// <summary>
	/// Called when the serving character arrives, before it looks for customers.
	/// </summary>
	public void InitializePerformingService()
	{
		m_isPerformingService = false;
		m_isPlayingMicroGame = false;
		m_currentCustomer = null;
	}

	/// <summary>
	/// Starts serving the customer: as a micro-game when the player serves a service that has one
	/// and the screen or the game mode provides it, otherwise timed by m_serviceTime.
	/// </summary>
	public void StartPerformingService(ServicesManager.ServiceType serviceType, Customer customer, Character characterPerformingService)
	{
		m_currentServiceType = serviceType;
		m_currentCustomer = customer;
		m_characterPerformingService = characterPerformingService;
		m_isPerformingService = true;
		m_isPlayingMicroGame = false;
		m_serviceTimer = m_serviceTime;
		customer.WaitingForServiceAtStation = false;

		if (characterPerformingService is Player && ServicesManager.ServiceHasMicroGame(serviceType))
		{
			Screen screen = ScreenManager.Instance.CurrentScreen;
			BaseMicroGame microGame = null;
			if (screen is BaseGameScreen)
			{
				microGame = ((BaseGameScreen)screen).GetMicroGameForServiceType(serviceType);
			}
			if (microGame == null)
			{
				microGame = screen.GameMode.GetMicroGameForServiceType(serviceType);
			}
			if (microGame != null)
			{
				m_isPlayingMicroGame = true;
				ShowMicroGame(microGame, customer);
			}
		}
	}

	public bool IsFinishedPerformingService()
	{
		return !m_isPerformingService;
	}

	/// <summary>
	/// Ends the service under way: the customer records it and plans what is next.
	/// </summary>
	void FinishPerformingService()
	{
		Customer customer = m_currentCustomer;
		m_isPerformingService = false;
		m_isPlayingMicroGame = false;
		m_currentCustomer = null;
		m_characterPerformingService = null;
		m_numCustomersServed++;

		customer.JustCompletedService(m_currentServiceType, this);
	}

	/// <summary>
	/// The micro-game of the service under way has closed: a liked result gives the customer a
	/// heart, a disliked one takes one, then the service completes.
	/// </summary>
	public virtual void FinishedMicroGameWithResult(Customer.EmotionType emotionType)
	{
		if (m_currentCustomer == null)
		{
			return;
		}

		PatienceController patienceController = m_currentCustomer.PatienceController;
		if (patienceController != null)
		{
			if (emotionType == Customer.EmotionType.Like)
			{
				patienceController.GainHearts(1);
			}
			else if (emotionType == Customer.EmotionType.Dislike)
			{
				patienceController.LoseHearts(1);
			}
		}
		FinishPerformingService();
	}

	public virtual void ShowMicroGame(BaseMicroGame baseMicroGame, Customer customer)
	{
		baseMicroGame.ShowMicroGame(this, customer);
	}

	/// <summary>
	/// A flight booked in the day seats one passenger on the first of the location's flights whose
	/// plane is not full yet (on none once all are).
	/// </summary>
	public virtual void JustCompletedServiceOnCustomerThisStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
		if (serviceType != ServicesManager.ServiceType.Flight)
		{
			return;
		}
		InGameFlightDestinationTallyScreen flightTally = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot.m_inGameFlightDestinationTallyScreen;
		foreach (Global.FlightDestinationType flightDestination in Global.GetAvailableFlightDestinationTypeArray())
		{
			if (flightTally.GetNumPassengersOnFlightDestination(flightDestination) < Global.GetMaxPlaneSeats())
			{
				flightTally.AddPassengerToFlightDestination(flightDestination, 1);
				return;
			}
		}
	}
	#endregion

	#region Rules
	/// <summary>
	/// A customer here waits for a service and nobody else is serving this station.
	/// </summary>
	public virtual bool CanPerformServiceOnCustomerAtStation(Character character)
	{
		if (m_isPerformingService && m_characterPerformingService != character)
		{
			return false;
		}

		foreach (Character occupant in m_customerOccupants)
		{
			Customer customer = occupant as Customer;
			if (customer != null && customer.WaitingForServiceAtStation && customer.CanCharacterPerformThisServiceAtThisTime(character, customer.DesiredService, this))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A customer has reserved this station and is still walking here.
	/// </summary>
	public virtual bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return NumReservations > NumOccupants && m_playerLocations.Length > 0;
	}

	public virtual bool CanPerformActionAtEmptyStation(Character character)
	{
		return false;
	}

	/// <summary>
	/// Customers may come here while a customer location is free.
	/// </summary>
	public virtual bool CanCharacterMoveToThisStation(Character character)
	{
		return character is Customer && HasRoomFor(Character.CharacterType.Customer);
	}

	public virtual void StartPerformingActionAtEmptyStation()
	{
	}

	public virtual void FinishPerformingActionAtEmptyStation()
	{
	}

	public virtual bool IsFinishedPerformingActionAtEmptyStation()
	{
		return true;
	}

	/// <summary>
	/// Customers need a free customer location; serving characters need a player location.
	/// </summary>
	public bool HasRoomFor(Character.CharacterType characterType)
	{
		if (characterType == Character.CharacterType.Customer)
		{
			return NumReservations < MaxOccupants;
		}
		return m_playerLocations.Length > 0;
	}
	#endregion

	#region Occupants And Reservations
	public void AddReservation(Character character)
	{
		if (Array.IndexOf(m_reservations, character) >= 0)
		{
			return;
		}
		for (int i = 0; i < m_reservations.Length; ++i)
		{
			if (m_reservations[i] == null)
			{
				m_reservations[i] = character;
				return;
			}
		}
	}

	/// <summary>
	/// Frees the character's location. At a station where customers stand, those behind move up.
	/// </summary>
	void RemoveReservation(Character character)
	{
		int index = Array.IndexOf(m_reservations, character);
		if (index < 0)
		{
			return;
		}
		m_reservations[index] = null;
		if (m_shouldStandAtStation)
		{
			for (int i = index; i < m_reservations.Length - 1; ++i)
			{
				m_reservations[i] = m_reservations[i + 1];
			}
			m_reservations[m_reservations.Length - 1] = null;
		}
	}

	public Location GetReservedLocation(Character character)
	{
		int index = Array.IndexOf(m_reservations, character);
		if (index < 0)
		{
			return null;
		}
		return m_customerLocations[index];
	}

	/// <summary>
	/// Where a character stands to serve or work here: the first player location.
	/// </summary>
	public Location GetAvailableLocation(Character character)
	{
		if (m_playerLocations.Length == 0)
		{
			return null;
		}
		return m_playerLocations[0];
	}

	public virtual bool AddOccupant(Character character)
	{
		if (m_customerOccupants.Contains(character))
		{
			return false;
		}
		AddReservation(character);
		m_customerOccupants.Add(character);
		Customer customer = character as Customer;
		if (customer != null)
		{
			customer.CurrentStation = this;
		}
		return true;
	}

	public virtual void RemoveOccupant(Character character)
	{
		m_customerOccupants.Remove(character);
		RemoveReservation(character);
		Customer customer = character as Customer;
		if (customer != null && customer.CurrentStation == this)
		{
			customer.CurrentStation = null;
		}
	}
	#endregion

	#region Events
	public virtual void CustomerJustArrivedAtThisStation(Customer customer)
	{
	}

	public void MousePressedOnCustomerAtThisStation(Customer customer, int button)
	{
	}

	/// <summary>
	/// A press on the station sends the player to serve here, to wait for a customer on the way,
	/// or to work at the empty station.
	/// </summary>
	public override bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		if (button != (int)Platform.MouseButton.Left)
		{
			return false;
		}

		Player player = CharacterManager.Player;
		if (CanPerformServiceOnCustomerAtStation(player))
		{
			player.PerformServiceOnCustomerAtStation(this);
			return true;
		}
		else if (CanWaitAtStationBeforePerformingService(player))
		{
			player.WaitAtStationBeforePerformingService(this);
			return true;
		}
		else if (CanPerformActionAtEmptyStation(player))
		{
			player.MoveToEmptyStation(this);
			return true;
		}
		return false;
	}
	#endregion

	#region Properties
	public StationType Type
	{
		get { return m_stationType; }
	}

	public int NumArrivalExcitementHeartsToAdd
	{
		get { return m_numArrivalExcitementHeartsToAdd; }
	}

	public int NumArrivalFrozenHeartsToAdd
	{
		get { return m_numArrivalFrozenHeartsToAdd; }
	}

	public int NumCustomersServed
	{
		get { return m_numCustomersServed; }
	}

	public bool ShouldStandAtStation
	{
		get { return m_shouldStandAtStation; }
	}

	public bool IdleActionsEnabled
	{
		get { return m_idleActionsEnabled; }
	}

	public int NumOccupants
	{
		get { return m_customerOccupants.Count; }
	}

	public int NumReservations
	{
		get
		{
			int numReservations = 0;
			foreach (Character character in m_reservations)
			{
				if (character != null)
				{
					numReservations++;
				}
			}
			return numReservations;
		}
	}

	public int MaxOccupants
	{
		get { return m_customerLocations.Length; }
	}

	public List<Character> CustomerOccupants
	{
		get { return m_customerOccupants; }
	}
	#endregion
}
