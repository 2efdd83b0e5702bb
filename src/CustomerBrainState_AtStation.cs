/*
 * Brain state for a customer at a station. Enter takes the station as param1, occupies it, runs
 * the customer's arrival logic, shows the hearts and starts sitting or standing. Update sends the
 * customer away when hearts run out, or follows its reserved spot at standing stations. Exit
 * undoes the occupancy and clears the waiting flags.
 */
using UnityEngine;

public class CustomerBrainState_AtStation : CustomerBrainState
{
	private Station m_station = null;
	private Vector3 m_previousReservedLocationPosition;
	
	public CustomerBrainState_AtStation(string name, BrainController brainController) : base(name, brainController)
	{
	}
	
	~CustomerBrainState_AtStation()
	{
		m_station = null;
	}
	
	public override void Enter(object param1, object param2)
	{
		m_station = (Station)param1;

		//Occupy this station
		m_station.AddOccupant(m_customer);
		
		m_customer.JustArrivedAtStation(m_station);
		
		if(m_customer.PatienceController != null)
		{
			m_customer.PatienceController.Show(m_station.m_patienceHeartsPosition);
		}
		
		// Saved so Update can tell when a standing station moves the reserved spot; Vector3.zero
		// when there is none.
		m_previousReservedLocationPosition = Vector3.zero;
		Station.Location reservedLocation = m_station.GetReservedLocation(m_character);
		if(reservedLocation != null)
		{
			m_previousReservedLocationPosition = m_station.TransformPointNoScale(reservedLocation.Position);
		}
		
		if(m_station.ShouldStandAtStation)
		{
			m_character.MotionController.ChangeState("Idle", m_station.m_standIdleDirection, m_station.m_standIdleMotion);
		}
		else
		{
			m_character.MotionController.ChangeState("SitDown", m_station.m_sitDownDirection, m_station.m_sitDownMotion);
		}
		m_customer.IdleActionsEnabled = m_station.IdleActionsEnabled;
	}
	
	public override void Exit()
	{
		m_customer.IsHighlightable = false;
		m_customer.WaitingForServiceAtStation = false;
		m_customer.WaitingToMoveToAnotherStation = false;

		m_station.RemoveOccupant(m_customer);
		// The station is unhighlighted only once no occupant remains.
		if(m_station.NumOccupants <= 0)
		{
			m_station.Highlight(false);
		}
		m_customer.IdleActionsEnabled = true;
		m_station = null;
	}

	public override void Update()
	{
		//Leave agency if out of patience
		if(m_customer.PatienceController != null && m_customer.PatienceController.HeartsRemaining <= 0)
		{
			// Running out of hearts costs a life and forces LeaveAgency with this station.
			ScreenManager.Instance.CurrentScreen.GameMode.LoseLife(m_character.gameObject);
			m_customer.BrainController.ForceChangeState("LeaveAgency", m_station);
		}
		else if(m_station.ShouldStandAtStation)
		{
			//Handle moving while standing at a station
			Station.Location availableStationLocation = m_station.GetReservedLocation(m_character);
			if(availableStationLocation != null)
			{
				Vector3 newLocationPosition = m_station.TransformPointNoScale(availableStationLocation.Position);
				// Walks only when the spot's position has changed, not on every frame.
				if(m_previousReservedLocationPosition != newLocationPosition)
				{
					m_previousReservedLocationPosition = newLocationPosition;
					m_character.MoveTo(newLocationPosition);
				}
			}
		}
	}

	/// <summary>
	/// Left clicks go to the station, then to the first of: serve, drag, let the player wait, or
	/// move the player. True means the click was handled.
	/// </summary>
	public override bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		Player player = CharacterManager.Player;
		if(button == (int)Platform.MouseButton.Left)
		{	
			//Station handle customer clicked
			m_station.MousePressedOnCustomerAtThisStation(m_customer, button);
			
			//Perform Service
			if(m_station.CanPerformServiceOnCustomerAtStation(player))
			{
				player.PerformServiceOnCustomerAtStation(m_station);
				return true;
			}

			//Pick up customer
			else if(m_customer.WaitingToMoveToAnotherStation)
			{
				// Only customers waiting to move can be dragged; the station and the hit point go
				// to BeingDragged.
				m_character.BrainController.ChangeState("BeingDragged", m_station, hitPositionOnObject);
				return true;
			}
			
			//Wait At Station Before Performing Service
			else if(m_station.CanWaitAtStationBeforePerformingService(player))
			{
				player.WaitAtStationBeforePerformingService(m_station);
				return true;
			}

			//Move Character To A Station
			else if(m_station.CanCharacterMoveToThisStation(player))
			{
				player.MoveToEmptyStation(m_station);
				return true;
			}
		}
		return false;
	}
}
