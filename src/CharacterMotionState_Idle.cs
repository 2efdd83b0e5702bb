/*
 * Idle state that faces the character in a given or default direction, snaps it to whole-unit
 * coordinates, and plays random stand actions at random intervals until a steering force starts it
 * walking.
 */
using System;
using UnityEngine;

public class CharacterMotionState_Idle : CharacterMotionState
{
	private float m_idleTimer;

	public CharacterMotionState_Idle(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}

	public override void Enter(System.Object directionParam, System.Object motionParam)
	{
		// Both parameters are optional; anything that is not the matching enum falls back to Front
		// and StandIdle.
		if(directionParam != null && directionParam is Character.DirectionType)
		{
			m_character.ChangeDirection((Character.DirectionType) directionParam);
		}
		else
		{
			m_character.ChangeDirection(Character.DirectionType.Front);
		}

		if(motionParam != null && motionParam is Character.MotionType)
		{
			m_character.ChangeMotion((Character.MotionType) motionParam);
		}
		else
		{
			m_character.ChangeMotion(Character.MotionType.StandIdle);
		}

		Vector3 newPosition = m_character.transform.position;
		// Example: a position of (3.4, -1.6, 2.0) becomes (3, -2, 2).
		newPosition.x = Mathf.RoundToInt(newPosition.x);
		newPosition.y = Mathf.RoundToInt(newPosition.y);
		newPosition.z = Mathf.RoundToInt(newPosition.z);

		m_character.transform.position = newPosition;
	
		m_idleTimer = UnityEngine.Random.Range(m_character.m_minStandActionTime, m_character.m_maxStandActionTime);
	}

	public override void Exit()
	{

	}

	public override void Update()
	{
		// A squared magnitude above 0.01 means a steering force stronger than 0.1.
		if(m_character.SteeringController.SteeringForce.sqrMagnitude > 0.01f)
		{
			m_character.MotionController.ChangeState("Walk");
		}
		else if(m_character.m_numStandActions > 0 && m_character.IdleActionsEnabled)
		{	
			// The timer counts down only while stand actions are possible, so it pauses while idle
			// actions are disabled.
			m_idleTimer -= Time.deltaTime;
			if(m_idleTimer <= 0)
			{
				m_idleTimer = UnityEngine.Random.Range(m_character.m_minStandActionTime, m_character.m_maxStandActionTime);
				// The integer Range excludes its upper bound, so with three stand actions the
				// choice is Stand1, Stand1+1 or Stand1+2.
				int choice = UnityEngine.Random.Range((int) Character.MotionType.Stand1, (int) Character.MotionType.Stand1 + m_character.m_numStandActions);

				m_character.ChangeMotion((Character.MotionType) choice);
			}
		}
	}
}
