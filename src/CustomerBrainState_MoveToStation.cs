/*
 * Brain state for walking to the station given as param1. Enter replans services from that
 * station's type, hides the hearts, reserves a spot and moves there. Update switches to AtStation
 * once the character reports arrival.
 */
using UnityEngine;

public class CustomerBrainState_MoveToStation : CustomerBrainState
{
	private Station m_moveToStation = null;
	
	public CustomerBrainState_MoveToStation(string name, BrainController brainController) : base(name, brainController)
	{
	}
	
	~CustomerBrainState_MoveToStation()
	{
		m_moveToStation = null;
	}
	
	public override void Enter(object param1, object param2)
	{	
		m_moveToStation = (Station)param1;
		
		//Decide what services to get
		m_customer.ChooseWhichServicesToHave(m_moveToStation.Type);
		
		if(m_customer.PatienceController != null)
		{
			m_customer.PatienceController.Hide();
		}
		
		// The reservation must come first, since GetReservedLocation looks up this customer's
		// reserved spot; with no spot, no move is started.
		m_moveToStation.AddReservation(m_customer);
		Station.Location availableStationLocation = m_moveToStation.GetReservedLocation(m_customer);
		if(availableStationLocation != null)
		{
			m_customer.MoveTo(m_moveToStation.TransformPointNoScale(availableStationLocation.Position));
		}
	}
	
	public override void Exit()
	{
		m_moveToStation = null;
	}
	
	public override void Update ()
	{
		if(m_character.ArrivedAtMoveToLocation())
		{
			m_character.BrainController.ChangeState("AtStation", m_moveToStation);
		}
	}
}
