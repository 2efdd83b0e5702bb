/*
 * Turns a lying character from its back view to its front view by spinning the visible direction
 * object about the y axis. m_turnFactor rises from 0 to 1 at 3.5 per second, so the turn takes
 * about 0.29 seconds; at the halfway point the character switches to its front direction object
 * and the base angle changes. When the factor reaches 1, or when the state exits, the rotations of
 * all four direction objects are reset.
 */
using System;
using UnityEngine;

// Used to turn one direction around
public class CharacterMotionState_TurnBackToFront : CharacterMotionState
{
	private float m_turnFactor;
	private float m_turnFactorDelta;

	private GameObject m_turnGameObject;

	private float m_startAngle;

	public CharacterMotionState_TurnBackToFront(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}
	
	~CharacterMotionState_TurnBackToFront()
	{
		m_turnGameObject = null;
	}
	
	public override void Enter(System.Object param1, System.Object param2)
	{
		m_character.ChangeDirection(Character.DirectionType.Back);
		m_character.ChangeMotion(Character.MotionType.Lie);

		m_turnFactor = 0;
		m_turnFactorDelta = 3.5f;

		m_turnGameObject = m_character.CurrentDirectionObject;

		m_startAngle = -180.0f;
	}

	public override void Exit()
	{
		// reset rotations
		m_character.FrontObject.transform.rotation = Quaternion.identity;
		m_character.BackObject.transform.rotation = Quaternion.identity;
		m_character.LeftObject.transform.rotation = Quaternion.identity;
		m_character.RightObject.transform.rotation = Quaternion.identity;
	}
	

	public override void Update()
	{
		float prevTurnFactor = m_turnFactor;

		// Handle rotating our character
		if(m_turnFactor < 1.0f)
		{
			m_turnFactor += m_turnFactorDelta * Time.deltaTime;
			m_turnFactor = Mathf.Clamp01(m_turnFactor);

			if(prevTurnFactor < 0.5f && m_turnFactor >= 0.5f)
			{
				m_character.ChangeDirection(Character.DirectionType.Front);
				m_character.ChangeMotion(Character.MotionType.Lie);

				m_turnGameObject = m_character.CurrentDirectionObject;
				
				m_startAngle = 0;
			}

			if(m_turnFactor >= 1.0f)
			{
				m_character.FrontObject.transform.rotation = Quaternion.identity;
				m_character.BackObject.transform.rotation = Quaternion.identity;
				m_character.LeftObject.transform.rotation = Quaternion.identity;
				m_character.RightObject.transform.rotation = Quaternion.identity;

				// Once the factor stays at 1, later Updates do nothing.
				m_character.transform.localScale = m_character.DefaultLocalScale;
			}
			else
			{
				// Adds (1 - factor) times 180 degrees: the back object goes from 0 at factor 0 to
				// -90 at 0.5, edge-on, and then the front object goes from 90 to 0 as the factor
				// reaches 1.
				m_turnGameObject.transform.localEulerAngles = new Vector3(0.0f, m_startAngle + (1.0f - Mathf.Clamp01(m_turnFactor)) * Mathf.PI * Mathf.Rad2Deg, 0.0f);
			}
		}
	}
}
