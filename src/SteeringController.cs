/*
 * Holds the character's steering behaviours keyed by type; each Update lets every switched-on
 * behaviour update, then sums their weighted forces into one steering force capped at a magnitude
 * of 1. Only the follow-route behaviour is registered, and it is also kept in its own field for
 * direct access. Once the cap is reached, behaviours visited later add nothing, and the result is
 * read back through SteeringForce.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteeringController
{
	public enum BehaviourType
	{
		FollowRoute = 0,
	};
	
	private Dictionary<BehaviourType, SteeringBehaviour> m_behaviours;
	
	private SteeringBehaviour_FollowRoute m_behaviour_FollowRoute;

	private Vector3 m_steeringForce;
	
	public SteeringController(Character character)
	{	
		m_behaviours = new Dictionary<BehaviourType, SteeringBehaviour>();
		
		m_behaviour_FollowRoute = new SteeringBehaviour_FollowRoute(character);
		m_behaviours.Add(BehaviourType.FollowRoute, m_behaviour_FollowRoute);
	}

	~SteeringController()
	{
		m_behaviours = null;
		m_behaviour_FollowRoute = null;
	}
	
	public void Update()
	{	
		// update all behaviours
		foreach(KeyValuePair<BehaviourType, SteeringBehaviour> behaviourPair in m_behaviours)
		{
			if(!behaviourPair.Value.IsOn)
			{
				continue;
			}
			behaviourPair.Value.Update();
		}
		
		// calcuate the force
		CalculateForce(ref m_steeringForce);
	}

	public void CalculateForce(ref Vector3 steeringForce)
	{
		Vector3 force = Vector3.zero;
		// When called from Update, steeringForce refers to this same field, so this reset also
		// clears the sum being built.
		m_steeringForce = Vector3.zero;
		
		// calcuate the current steering force
		foreach(KeyValuePair<BehaviourType, SteeringBehaviour> behaviourPair in m_behaviours)
		{
			if(!behaviourPair.Value.IsOn)
			{
				continue;
			}
			
			// A behaviour that reports no force, such as a route that has just ended, is skipped
			// and leaves the sum untouched.
			if(!behaviourPair.Value.CalculateForce(out force))
			{
				continue;
			}
			
			force *= behaviourPair.Value.Weight;
			
			if(!AccumulateForce(ref steeringForce, force))
			{
				break;
			}
		}	
	}
	
	// defines the max force the character can apply at once
	private bool AccumulateForce(ref Vector3 accumulatedForce, Vector3 forceToAccumulate)
	{
		float maxForce = 1;
		
		float magnitudeSoFar = accumulatedForce.magnitude;
		float magnitudeLeft = maxForce - magnitudeSoFar;
		
		if(magnitudeLeft <= 0)
		{
			return false;
		}
		
		float magnitudeToAccumulate = forceToAccumulate.magnitude;
		
		// For example, with 0.6 already summed and a new force of magnitude 1, 0.4 is left, so the
		// force is scaled to length 0.4 and accumulation stops. A zero force takes this branch, so
		// the division below never divides by zero.
		if ( magnitudeToAccumulate < magnitudeLeft) 
		{
			accumulatedForce += forceToAccumulate;
		}
		else
		{
			Vector3 unitForceToAccumulate = forceToAccumulate / magnitudeToAccumulate;
			Vector3 force = unitForceToAccumulate * magnitudeLeft;
			accumulatedForce += force;
			return false;
		}
		
		return true;
	}

	public void EnableBehaviour(BehaviourType behaviourType, bool value)
	{
		SteeringBehaviour behaviour;
		if(m_behaviours.TryGetValue(behaviourType, out behaviour))
		{
			behaviour.IsOn = value;
		}
	}
	
	public SteeringBehaviour_FollowRoute FollowRoute
	{
		get
		{
			return m_behaviour_FollowRoute;
		}
	}
	
	public Vector3 SteeringForce
	{
		get
		{
			return m_steeringForce;
		}
	}
}
