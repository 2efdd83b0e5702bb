/*
 * Drives one customer's ordering cycle at a food table in the food destination mode, on top of the
 * base customer behaviour. After the customer reaches a table, a short Satisfied timer runs out
 * and Update raises a request. The menu comes first if it has not been taken and the menu service
 * is available, then each food in the sequence that ChooseFoodSequence built at ObjectPoolReset.
 * The service callbacks check and consume the player's carried plate, advance the sequence, raise
 * satisfaction and return to Satisfied with a new decision delay. The satisfaction bar belongs to
 * the table and is taken in JustArrivedAtStation; Update sends the customer away as served when it
 * is full, or as lost when it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeDestinationFoodCustomer : GameModeCustomer
{
	private SatisfactionController m_satisfactionController;
	
	/// <summary>
	/// Satisfied means seated and deciding on the next request, Waiting means a request balloon is
	/// shown, and Leaving stops the satisfaction checks in Update.
	/// </summary>
	private enum State
	{
		None,
		
		Satisfied,
		Waiting,
		Leaving
	};
	
	private State m_state = State.None;
	
	/// <summary>
	/// Counts down while Satisfied; when it reaches zero Update tries to raise the next request.
	/// </summary>
	private float m_satisfiedTimer;
	
	/// <summary>
	/// The food of the pending request; CanCharacterPerformThisServiceAtThisTime and
	/// JustCompletedServiceAtStation match carried plates against it.
	/// </summary>
	private FoodPlateStation.FoodType	m_desiredFoodType	= FoodPlateStation.FoodType.None;
	
	public float m_minCustomerDecisionTime;
	public float m_maxCustomerDecisionTime;
	public float m_serviceSatisfactionBoost;
	
	/// <summary>
	/// Set once the menu service has been completed, so the menu is requested at most once per
	/// reset.
	/// </summary>
	private bool m_hasSeenMenu = false;

	/// <summary>
	/// Index in m_foodSequence of the next food to request; it only advances when a matching plate
	/// is delivered.
	/// </summary>
	private int m_nextFoodIndex;
	private List<FoodPlateStation.FoodType> m_foodSequence;

	/// <summary>
	/// The delivered plate shown beside the customer; it goes back to the object pool when replaced
	/// or when the customer leaves.
	/// </summary>
	private FoodPlateStation	m_currentFoodPlate;
	
	/// <summary>
	/// While true and Satisfied, Update replays the eat motion on m_isEatingFoodTimer; drinks never
	/// set it.
	/// </summary>
	private bool m_isEatingFood;
	private float m_isEatingFoodTimer;

	public override void Awake ()
	{
		base.Awake();
		
		m_state = State.None;
		
		m_desiredFoodType	= FoodPlateStation.FoodType.None;
		
		m_hasSeenMenu = false;
	
		m_nextFoodIndex = 0;
		// The sequence stays null here; ObjectPoolReset builds it once the customer is spawned.
		m_foodSequence = null;
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();

		m_satisfactionController = null;
		
		m_foodSequence = null;
		
		m_currentFoodPlate = null;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(m_state == State.Satisfied)
		{
			m_satisfiedTimer -= Time.deltaTime;
			// When the decision delay ends, the customer either raises a request and moves to
			// Waiting, or, if there is nothing to ask for, restarts the delay and stays Satisfied.
			if(m_satisfiedTimer <= 0f)
			{
				Station station = m_customer.CurrentStation;
		
				if(station != null)
				{	
					GameModeDestinationFood gameMode = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
					if(gameMode == null)
						return;
				
					ServicesManager.ServiceType serviceType = ServicesManager.ServiceType.None;
					
					// The menu comes first only while it is unseen and ServicesManager offers it;
					// otherwise food is requested, even with no menu taken if the menu service is
					// unavailable.
					if(!m_hasSeenMenu && ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Menu))
					{
						serviceType = ServicesManager.ServiceType.Menu;
					}
					else
					{
						serviceType = ServicesManager.ServiceType.Food;		
					}
					
					BalloonController.BalloonType balloonType = BalloonController.BalloonType.None;
					
					switch(serviceType)
					{
						case ServicesManager.ServiceType.Menu:
							balloonType = BalloonController.BalloonType.Request_Menu;
							break;
						case ServicesManager.ServiceType.Food:
							// Once the index passes the end of the sequence, or with no sequence,
							// the balloon stays None and the else branch just re-arms the timer,
							// so the customer idles until satisfaction reaches either limit.
							if(m_foodSequence != null && m_nextFoodIndex < m_foodSequence.Count)
							{
								m_desiredFoodType = m_foodSequence[m_nextFoodIndex];
								balloonType = FoodPlateStation.GetBalloonTypeFromFoodType(m_desiredFoodType);
							}
							break;
					}
					
					if(balloonType != BalloonController.BalloonType.None)
					{
						m_customer.ClearDesiredServices();
						m_customer.AddDesiredService(serviceType);
						
						m_state = State.Waiting;
						
						m_customer.WaitingForServiceAtStation = true;
						m_customer.WaitingToMoveToAnotherStation = false;
						m_customer.IsHighlightable = false;
						
						m_customer.BalloonController.ShowBalloon(balloonType, m_customer.WaitingToMoveToAnotherStation);
						
						// The plate from the previous delivery switches to its used look as soon
						// as the next request appears.
						if(m_currentFoodPlate != null) m_currentFoodPlate.BecomeUsed();
					}
					else
					{
						m_satisfiedTimer = Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
					}
				}
			}
		}
		else
		{
			// The eating animation only continues while Satisfied; any other state cancels it.
			m_isEatingFood = false;	
		}
		
		// Both leave checks read the table's controller, which JustArrivedAtStation sets when the
		// customer arrives at a food table.
		if(m_state != State.Leaving && m_customer.CurrentStation != null)
		{
			DestinationScreen destinationScreen = (DestinationScreen)ScreenManager.Instance.CurrentScreen;
					
			// Full satisfaction counts as a served customer: the plate is removed, the state
			// becomes Leaving so these checks do not run again, and the top bar records the serve.
			if(m_satisfactionController.Satisfaction >= 1f)
			{ 
				m_isEatingFood = false;
				
				RemoveCurrentFoodPlate();
				m_state = State.Leaving;
				
				// They're so full, they don't even acknowledge you when they leave
				m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, 0f);
				
				// Reward the player with enough satisfaction to fill the stomach bar.
				
				m_satisfactionController.GainSatisfaction(1, m_customer);
				
				destinationScreen.DestinationRoot.m_destinationTopInterfaceBar.AddCustomerServed();
			}
			else if(m_satisfactionController.Satisfaction <= 0f)
			{ 
				// Empty satisfaction counts as a lost customer and is reported to the top bar;
				// unlike the served case, no satisfaction is granted.
				m_isEatingFood = false;
				
				RemoveCurrentFoodPlate();
				m_state = State.Leaving;
				
				m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, null);
					
				destinationScreen.DestinationRoot.m_destinationTopInterfaceBar.AddCustomerLost(m_customer.gameObject);
			}
		}

		// Each time the timer runs out, the eat motion is replayed from the sitting idle and the
		// next replay is set 2 to 5 seconds away.
		if(m_isEatingFood)
		{
			m_isEatingFoodTimer -= Time.deltaTime;
			if(m_isEatingFoodTimer <= 0f)
			{
				m_isEatingFoodTimer = Random.Range(2f, 5f);
				m_customer.CurrentMotionType = Character.MotionType.SitIdle;
				m_customer.ChangeMotion(Character.MotionType.Eat);
			}
		}
	}
	
	/// <summary>
	/// Prepares a pooled customer for a new visit; the spawning state calls it after attaching this
	/// component. It needs the current screen's game mode because it builds a fresh food sequence.
	/// </summary>
	public void ObjectPoolReset()
	{
		if(m_satisfactionController != null)
			m_satisfactionController.ObjectPoolReset();
		
		m_state = State.None;
		
		m_desiredFoodType	= FoodPlateStation.FoodType.None;
		
		m_hasSeenMenu = false;
	
		m_foodSequence = ChooseFoodSequence();
		m_nextFoodIndex = 0;

		m_isEatingFood = false;
	}
	
	public override void JustArrivedAtStation(Station station)
	{
		// The customer takes the table's satisfaction controller, so customers at the same table
		// share one bar; the take-order tutorial is shown until the profile records it as seen.
		if(station is FoodTableStation)
		{
			// The first time a food table is seen for this controller, assign the
			// appropriate Food Table controller.
			FoodTableStation foodTable = (FoodTableStation)station;
			m_satisfactionController = foodTable.SatisfactionController;
			
			ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
			
			if(!playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationFoodTakeOrder))
			{
				DestinationTypeFoodRoot destinationTypeRoot = (DestinationTypeFoodRoot)(((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot);
				destinationTypeRoot.m_takeOrderTutorial.gameObject.SetActiveRecursively(true);
			}
		}
		
		// Arriving with no pending request starts the Satisfied cycle, with a 0.25 second delay
		// before the first request.
		if(m_customer.DesiredService == ServicesManager.ServiceType.None && station.Type == Station.StationType.FoodTable)
		{
			if(m_customer.BalloonController != null) 
				m_customer.BalloonController.HideBalloon();
			
			m_customer.WaitingToMoveToAnotherStation = false;
			m_customer.WaitingForServiceAtStation = false;
			
			m_state = State.Satisfied;
			m_satisfiedTimer = 0.25f;
			
			if(m_satisfactionController != null)
				m_satisfactionController.Show();
		}
	}
	
	/// <summary>
	/// Called when a service the customer asked for completes; the Menu and Food branches end the
	/// same way, clearing the request, adding m_serviceSatisfactionBoost and going back to
	/// Satisfied with a random delay between m_minCustomerDecisionTime and
	/// m_maxCustomerDecisionTime.
	/// </summary>
	public override void JustCompletedServiceAtStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
		Player player = CharacterManager.Player;
		
		if(serviceType == ServicesManager.ServiceType.Menu)
		{
			GameModeDestinationFood gameMode = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
			DestinationTypeFoodRoot destinationTypeRoot = (DestinationTypeFoodRoot)(((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot);
			
			if(gameMode != null)
			{
				// Taking an order breaks the coffee streak used for the barista trophy.
				gameMode.m_numCoffeesServedInARow = 0;
			}
			
			if(destinationTypeRoot.m_takeOrderTutorial.gameObject.active)
			{
				destinationTypeRoot.m_takeOrderTutorial.gameObject.SetActiveRecursively(false);
			}
		
			ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
			
			if(!playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationFoodTakeOrder))
			{
				playerProfile.SetHasSeenTutorial(Global.TutorialType.DestinationFoodTakeOrder, true);
			}
			
			m_hasSeenMenu = true;
			
			m_satisfactionController.Satisfaction += m_serviceSatisfactionBoost;
			
			if(m_customer.BalloonController != null) 
				m_customer.BalloonController.HideBalloon();
			
			// Reset the Customer's states
			m_customer.ClearDesiredServices();
			m_customer.AddDesiredService(ServicesManager.ServiceType.None);
			
			if(m_satisfactionController != null)
				m_satisfactionController.Show();
			
			m_customer.WaitingToMoveToAnotherStation = false;
			m_customer.WaitingForServiceAtStation = false;
			m_customer.IsHighlightable = false;
			
			m_state = State.Satisfied;
			
			m_satisfiedTimer = Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
		
		}
		else if(serviceType == ServicesManager.ServiceType.Food)
		{	
			// Find out which plate contains the desired food
			bool foundDesiredFood = false;
			// The first carried plate whose type matches m_desiredFoodType is dropped by the
			// player and placed at the table; if none matches, the method returns with the request
			// still pending.
			List<GameObject> items = player.GetItemsBeingCarried();
			
			foreach(GameObject go in items)
			{
				FoodPlateStation foodPlate = go.GetComponent<FoodPlateStation>();
				if(foodPlate && foodPlate.FoodPlateType == m_desiredFoodType)
				{
					player.DropItem(foodPlate.gameObject);
					foundDesiredFood = true;
					SetCurrentFoodPlate(foodPlate);
					break;
				}
			}
			
			if(!foundDesiredFood)
			{
				return;
			}
			
			// The index advances only here, so a failed delivery asks for the same food again.
			m_nextFoodIndex++;
			
			
			GameModeDestinationFood gameMode = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
			
			if(gameMode != null)
			{
				// Any non-coffee delivery resets the streak, so five coffees in a row must be
				// served with no menu or other food between them.
				if(m_desiredFoodType != FoodPlateStation.FoodType.Coffee)
				{
					gameMode.m_numCoffeesServedInARow = 0;
				}
				
				if(m_desiredFoodType == FoodPlateStation.FoodType.CheeseCake)
				{
					gameMode.m_numCheeseCakesServed++;
					if(Game.CurrentLocation == Global.LocationType.Location1 && Game.CurrentFlightDestination == Global.FlightDestinationType.NewYork)
					{
						// The trophy comes with the eighth cheesecake of the stage at this
						// location; the count lives on the game mode, so it spans all customers.
						if(gameMode.m_numCheeseCakesServed >= 8)
						{
							// Give award
							if(!TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy06_Location01_NYCheeseCake))
							{
								TrophyManager.Instance.UnlockTrophy(TrophyManager.TrophyType.Trophy06_Location01_NYCheeseCake);
							}
						}
					}
				}
				else if(m_desiredFoodType == FoodPlateStation.FoodType.Coffee)
				{
					gameMode.m_numCoffeesServedInARow++;
					
					if(Game.CurrentLocation == Global.LocationType.Location2
						&& Game.CurrentFlightDestination == Global.FlightDestinationType.Italy
						&& gameMode.m_numCoffeesServedInARow >= 5)
					{
						// Give award
						if(!TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy16_Location02_BaristaBlitz))
						{
							TrophyManager.Instance.UnlockTrophy(TrophyManager.TrophyType.Trophy16_Location02_BaristaBlitz);
						}
					}
				}
				else if(m_desiredFoodType == FoodPlateStation.FoodType.Chicken)
				{
					// The game-over state reads the chicken count for the trophy awarded when none
					// was served.
					gameMode.m_numChickenServed++;
				}
			}
			
			m_satisfactionController.Satisfaction += m_serviceSatisfactionBoost;
			
			if(m_customer.BalloonController != null) 
				m_customer.BalloonController.HideBalloon();
			
			// Reset the Customer's states
			m_customer.ClearDesiredServices();
			m_customer.AddDesiredService(ServicesManager.ServiceType.None);
			
			if(m_satisfactionController != null)
				m_satisfactionController.Show();
			
			m_customer.WaitingToMoveToAnotherStation = false;
			m_customer.WaitingForServiceAtStation = false;
			m_customer.IsHighlightable = false;
			
			m_state = State.Satisfied;
			
			m_isEatingFood = false;
			
			// Coffee, Coconut and Latte are drinks and skip the eating animation; every other food
			// starts it after 0 to 1 seconds.
			switch(m_desiredFoodType)
			{
				case FoodPlateStation.FoodType.Coffee:
				case FoodPlateStation.FoodType.Coconut:
				case FoodPlateStation.FoodType.Latte:
					break;
				default:
				{
					m_isEatingFood = true;
					m_isEatingFoodTimer = Random.Range(0f, 1f);
					break;
				}
			}
			
			m_satisfiedTimer = Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
		}
	}
	
	/// <summary>
	/// A character can take a menu order only with empty hands, and can serve food only while
	/// carrying a plate of the requested type; other services are not restricted here.
	/// </summary>
	public override bool CanCharacterPerformThisServiceAtThisTime(Character characterPerformingService, ServicesManager.ServiceType serviceType, Station station)
	{
		if(serviceType == ServicesManager.ServiceType.Menu)
		{	
			// Check if other character is carrying anything
			List<GameObject> items = characterPerformingService.GetItemsBeingCarried();
			if(items.Count > 0)
			{
				return false;
			}
		}
		else if(serviceType == ServicesManager.ServiceType.Food)
		{
			// Check if other character has the right food
			
			// Find out which plate contains the desired food
			bool foundDesiredFood = false;
			List<GameObject> items = characterPerformingService.GetItemsBeingCarried();
			
			foreach(GameObject go in items)
			{
				FoodPlateStation foodPlate = go.GetComponent<FoodPlateStation>();
				if(foodPlate && foodPlate.FoodPlateType == m_desiredFoodType)
				{
					foundDesiredFood = true;
					break;
				}
			}
			
			if(!foundDesiredFood)
			{
				return false;
			}

		}
		
		return true;
	}
	
	/// <summary>
	/// Builds one customer's order list from the game mode settings. The fixed sequence is copied,
	/// and each required random food is inserted m_requiredAmount times at random indices other
	/// than the end. Random entries are then removed until the list fits the larger of
	/// m_numRequiredItems and the total required amount, and any entry, fixed or random, can be
	/// removed. Example: fixed [A, B, C] and one random food D with amount 2 give five items; with
	/// m_numRequiredItems 4, one random item is removed, leaving four.
	/// </summary>
	public List<FoodPlateStation.FoodType> ChooseFoodSequence()
	{
		int i;
		
		// This will choose food for the customers to order
		GameModeDestinationFood gameMode = (GameModeDestinationFood)ScreenManager.Instance.CurrentScreen.GameMode;
		
		List<FoodPlateStation.FoodType> foodSequence = new List<FoodPlateStation.FoodType>();
		
		for(i = 0; i < gameMode.m_foodSequence.Length; ++i)
		{
			foodSequence.Add(gameMode.m_foodSequence[i]);
		}
		
		// A random selection to add to the sequence
		int extraItems = 0;
		foreach(GameModeDestinationFood.FoodInfo foodInfo in gameMode.m_requiredRandomFood)
		{
			extraItems += foodInfo.m_requiredAmount;
			
			for(i = 0; i < foodInfo.m_requiredAmount; ++i)
			{
				int index = Random.Range(0, foodSequence.Count);
				foodSequence.Insert(index, foodInfo.m_foodType);
			}
		}
		
		// Remove any random elements that exceed the maximum sequence size
		
		// Just set it to the requested amount if the requested amount exceeds the max sequence size
		int maxItems = gameMode.m_numRequiredItems;
		
		if(maxItems < extraItems)
		{
			maxItems = extraItems;
		}
		
		// Keep removing elements from list until it reaches the maximum required.
		while(foodSequence.Count > maxItems)
		{
			int index = Random.Range(0, foodSequence.Count);
			foodSequence.RemoveAt(index);
		}

		return foodSequence;
	}
	
	/// <summary>
	/// Places a delivered plate beside the seated customer, returning any previous plate to the
	/// pool first; with no current station, the plate is not kept.
	/// </summary>
	public void SetCurrentFoodPlate(FoodPlateStation foodPlate)
	{
		RemoveCurrentFoodPlate();
		
		if(m_customer.CurrentStation == null) return;
		
		m_currentFoodPlate = foodPlate;
		m_currentFoodPlate.transform.parent = m_customer.transform.parent.transform; // Put it in a holder object so it can stay with the food table when we swap out the food table?
		
		
		Vector3 customerLocalPos = m_customer.transform.position;
		Vector3 foodTableLocalPos = m_customer.CurrentStation.transform.position;
		Vector3 foodTableScale = m_customer.CurrentStation.transform.lossyScale;
		
		// The plate goes 20 units from the customer toward the table side, 54 units scaled by the
		// table's height above the customer, and at the table's z plus 10; for example, customer x
		// 100 and table x 150 give plate x 120.
		if(customerLocalPos.x < foodTableLocalPos.x)
		{
			m_currentFoodPlate.transform.position = new Vector3(customerLocalPos.x + 20f, customerLocalPos.y + (54f*foodTableScale.y), foodTableLocalPos.z + 10f);
		}
		else
		{
			m_currentFoodPlate.transform.position = new Vector3(customerLocalPos.x - 20f, customerLocalPos.y + (54f*foodTableScale.y), foodTableLocalPos.z + 10f);	
		}
		
		m_currentFoodPlate.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Returns the plate to the object pool and forgets it; does nothing when there is no plate.
	/// </summary>
	public void RemoveCurrentFoodPlate()
	{
		if(m_currentFoodPlate != null)
		{
			ObjectPoolManager.Instance.DestroyPooled(m_currentFoodPlate.gameObject);
			
			m_currentFoodPlate = null;
		}
	}
}
