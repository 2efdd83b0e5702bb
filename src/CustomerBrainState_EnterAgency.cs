/*
 * Brain state for a new customer. Enter puts it at a random spawn node of its path and looks for
 * the closest free Waiting station. Update retries while none is found, then switches to
 * MoveToStation with it.
 */
using UnityEngine;

public class CustomerBrainState_EnterAgency : CustomerBrainState
{
	private Station m_moveToStation = null;

	public CustomerBrainState_EnterAgency(string name, BrainController brainController) : base(name, brainController)
	{
	}
	
	~CustomerBrainState_EnterAgency()
	{
		m_moveToStation = null;
	}
	
	public override void Enter(object param1, object param2)
	{	
		//Set Path 
		PathNode node = m_customer.Path.GetRandomSpawnStartNode();
		m_customer.transform.position = node.Position;
		
		//Find closest station with free space, if any
		m_moveToStation = StationManager.Instance.FindClosestAvailableStationOfTypeForCharacter(Station.StationType.Waiting, m_customer);
	}
	
	public override void Exit()
	{
		m_moveToStation = null;
	}
	
	public override void Update ()
	{
		if(m_moveToStation == null)
		{
			m_moveToStation = StationManager.Instance.FindClosestAvailableStationOfTypeForCharacter(Station.StationType.Waiting, m_customer);
		}
		if(m_moveToStation != null)
		{
			m_character.BrainController.ChangeState("MoveToStation", m_moveToStation);
		}
	}
}
