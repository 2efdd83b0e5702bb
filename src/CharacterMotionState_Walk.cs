using System;
using UnityEngine;

public class CharacterMotionState_Walk : CharacterMotionState
{	
	private int m_numFramesIdle;
	private Vector3 m_previousMotionVector;
	private Character.DirectionType m_currentDirection;

	public CharacterMotionState_Walk(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}
	
	public override void Enter(System.Object param1, System.Object param2)
	{
		m_numFramesIdle = 0;
		m_previousMotionVector = Vector3.zero;
		m_currentDirection = Character.DirectionType.None;
	}

	public override void Exit()
	{

	}

	public override void Update()
	{
		// Steering must stay below the threshold for two frames in a row before switching to Idle,
		// so a single dip does not stop the walk.
		if(m_character.SteeringController.SteeringForce.sqrMagnitude <= 0.01f)
		{
			m_numFramesIdle++;
		}
		else
		{
			m_numFramesIdle = 0;
		}
			
		if(m_numFramesIdle > 1)
		{
			m_character.MotionController.ChangeState("Idle");
		}
		else
		{
			Vector3 newMove = m_character.SteeringController.SteeringForce * Time.deltaTime;
			
			newMove.x *= m_character.m_walkSpeed;
			newMove.y *= m_character.m_walkSpeed;
			// Depth moves at twice the walk speed.
			newMove.z *= m_character.m_walkSpeed * 2;	// R 2d sprites push forward less aggresively
			
			Vector3 endPosition;
			if(m_character.SteeringController.FollowRoute.IsOn && m_character.SteeringController.FollowRoute.GetEndPosition(out endPosition))
			{
				Vector3 desiredMovement = endPosition - m_character.Position;
				float desiredMove2 = newMove.sqrMagnitude;
				float destMove2 = desiredMovement.sqrMagnitude;
				
				// Clamps the step to the remaining distance so the character does not overshoot
				// the route end; the zero check avoids dividing by zero.
				if(destMove2 < desiredMove2 && desiredMove2 > 0)
				{
					newMove /= (float)Math.Sqrt(desiredMove2);	// normalize
					newMove *= (float)Math.Sqrt(destMove2);
				}
			}
			
			// Move the character
			m_character.Move(newMove);
			
			// Once we've moved, handle deciding the direction we're facing
			Character.DirectionType newDirection = m_currentDirection;

			// Facing is left unchanged when steering is near zero.
			if(m_character.SteeringController.SteeringForce.sqrMagnitude >= 0.01f)
			{
				// If we're facing forward or back
				if(m_previousMotionVector.y > 0.0f)
				{
					// Check for stronger x motion, otherwise use back or front
					if(Mathf.Abs(newMove.x) > Mathf.Abs(newMove.y))
					{
						if(newMove.x >= 0.0f)
						{
							newDirection = Character.DirectionType.Left;	
						}
						else
						{
							newDirection = Character.DirectionType.Right;
						}
					}
					else
					{
						if(newMove.y >= 0.0f)
						{
							newDirection = Character.DirectionType.Back;
						}
						else
						{
							newDirection = Character.DirectionType.Front;
						}
					}	
				}	
				// If we're facing left or right
				else
				{
					// Check for stronger y motion, otherwise use left or right
					if(Mathf.Abs(newMove.x) > Mathf.Abs(newMove.y))
					{
						if(newMove.x <= 0.0f)
						{
							newDirection = Character.DirectionType.Right;	
						}
						else
						{
							newDirection = Character.DirectionType.Left;
						}
					}
					else
					{
						if(newMove.y <= 0.0f)
						{
							newDirection = Character.DirectionType.Front;
						}
						else
						{
							newDirection = Character.DirectionType.Back;
						}
					}	
				}
			}
		
			// The walk animation restarts only when facing changes, not every frame.
			if(newDirection != m_currentDirection)	// if we have a new direction, handle the them/anim
			{
				m_currentDirection = newDirection;
				m_character.ChangeDirection(newDirection);
				m_character.ChangeMotion(Character.MotionType.Walk);
			}
			
			m_previousMotionVector = newMove;
		}					
	}
}
