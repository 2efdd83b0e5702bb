using UnityEngine;

/// <summary>
/// The customer walks out to an end node of its path, after the delay passed as param2 (none when
/// null), and is removed from the stage there. param1 is the station it leaves, or null.
/// </summary>
public class CustomerBrainState_LeaveAgency : CustomerBrainState
{
	private float m_delayTimer;
	private bool m_walking;

	public CustomerBrainState_LeaveAgency(string name, BrainController brainController) : base(name, brainController)
	{
	}

	public override void Enter(object param1, object param2)
	{
		m_delayTimer = 0.0f;
		if (param2 is float)
		{
			m_delayTimer = (float)param2;
		}
		m_walking = false;

		m_customer.IsHighlightable = false;
		if (m_customer.PatienceController != null)
		{
			m_customer.PatienceController.Hide();
		}
		m_character.StopMoveTo();
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		if (!m_walking)
		{
			m_delayTimer -= Time.deltaTime;
			if (m_delayTimer <= 0.0f)
			{
				m_walking = true;
				m_character.MotionController.ForceChangeState("Idle");
				m_character.MoveTo(m_character.Path.GetRandomSpawnEndNode().Position);
			}
		}
		else if (m_character.ArrivedAtMoveToLocation())
		{
			CharacterManager.Instance.RemoveCharacter(m_character);
		}
	}
}
