using UnityEngine;

/// <summary>
/// Subclasses report a force through CalculateForce; a false return means no force this frame, and
/// the controller then skips the behaviour.
/// </summary>
public abstract class SteeringBehaviour
{	
	protected Character 			m_character;
	protected SteeringController	m_steeringController;
	
	protected float m_weight;
	protected bool m_isOn;
	
	public abstract bool CalculateForce(out Vector3 force);
	
	// constructor variables
	public SteeringBehaviour(Character character)
	{
		m_character 	= character;
		m_weight 		= 1f;
		m_isOn			= false;
		
		m_steeringController = character.SteeringController;
	}
	
	~SteeringBehaviour()
	{
		m_character = null;
		m_steeringController = null;
	}
	
	public virtual void Update()
	{
		
	}
	
	// this behaviour looks for a target position and seeks towards it
	protected bool Seek(out Vector3 force, Vector3 target, float forceStrength)
	{
		// If the character already stands on the target the difference is zero, Normalize leaves
		// it zero and the force is zero.
		force = target - m_character.Position;
		force.Normalize();
		force *= forceStrength;
		
		return true;
	}
	
	// this behaviour looks for a direction and seeks towards it
	protected bool Direction(out Vector3 force, Vector3 direction)
	{
		// Only the direction is used, so a direction of (0, 3, 4) gives a force of (0, 0.6, 0.8)
		// whatever its length.
		direction.Normalize();
		force = direction;
		
		return true;
	}
	
	public bool IsOn
	{
		get 
		{
			return m_isOn;
		}
		
		set
		{
			m_isOn = value;
		}
	}
	
	public float Weight
	{
		get
		{
			return m_weight;
		}
		
		set
		{
			m_weight = value;
		}
	}
}
