using UnityEngine;

/// <summary>
/// The customer wants only to pay: it walks to the nearest cash station with a free spot, waiting
/// where it is until one is free, and takes its place there.
/// </summary>
public class CustomerBrainState_MoveToCashStation : CustomerBrainState
{
	private Station m_cashStation = null;

	public CustomerBrainState_MoveToCashStation(string name, BrainController brainController) : base(name, brainController)
	{
	}

	~CustomerBrainState_MoveToCashStation()
	{
		m_cashStation = null;
	}

	public override void Enter(object param1, object param2)
	{
		m_cashStation = null;

		if (m_customer.PatienceController != null)
		{
			m_customer.PatienceController.Hide();
		}
		m_character.MotionController.ForceChangeState("Idle");
	}

	public override void Exit()
	{
		m_cashStation = null;
	}

	public override void Update()
	{
		if (m_cashStation == null)
		{
			m_cashStation = StationManager.Instance.FindClosestAvailableStationOfTypeForCharacter(Station.StationType.Cash, m_customer);
			if (m_cashStation != null)
			{
				m_cashStation.AddReservation(m_customer);
				Station.Location location = m_cashStation.GetReservedLocation(m_customer);
				m_customer.MoveTo(m_cashStation.TransformPointNoScale(location.Position));
			}
		}
		else if (m_character.ArrivedAtMoveToLocation())
		{
			m_character.BrainController.ChangeState("AtStation", m_cashStation);
		}
	}
}
