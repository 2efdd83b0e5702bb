/*
 * Sitting state: faces a given or default direction, starts the given motion or SitStart, snaps
 * the character to whole units and then plays random sit actions at random intervals. Update never
 * checks steering, so the character stays seated until another state is set from outside.
 */
using System;
using UnityEngine;

public class CharacterMotionState_SitDown : CharacterMotionState
{
	private float m_idleTimer;

	public CharacterMotionState_SitDown(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}

	public override void Enter(System.Object directionParam, System.Object motionParam)
	{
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
			m_character.ChangeMotion(Character.MotionType.SitStart);
		}

		Vector3 newPosition = m_character.transform.position;
		newPosition.x = Mathf.RoundToInt(newPosition.x);
		newPosition.y = Mathf.RoundToInt(newPosition.y);
		newPosition.z = Mathf.RoundToInt(newPosition.z);

		m_character.transform.position = newPosition;
		
		// The first sit action waits a random time between the character's min and max sit times.
		m_idleTimer = UnityEngine.Random.Range(m_character.m_minSitActionTime, m_character.m_maxSitActionTime);
	}

	public override void Exit()
	{

	}

	public override void Update()
	{
		if(m_character.m_numSitActions > 0)
		{	
			m_idleTimer -= Time.deltaTime;
			if(m_idleTimer <= 0)
			{
				m_idleTimer = UnityEngine.Random.Range(m_character.m_minSitActionTime, m_character.m_maxSitActionTime);
				// Picks one of the m_numSitActions motions starting at Sit1; the integer upper
				// bound is exclusive.
				int choice = UnityEngine.Random.Range((int) Character.MotionType.Sit1, (int) Character.MotionType.Sit1 + m_character.m_numSitActions);
				
				m_character.ChangeMotion((Character.MotionType) choice);
			}
		}
	}
}
