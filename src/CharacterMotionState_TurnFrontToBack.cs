/*
 * Mirror of the back-to-front turn: spins the front direction object away, switches to the back
 * object at the halfway point, and finishes on the back view. At 3.5 per second the whole turn
 * takes about 0.29 seconds, after which the rotations and the default scale are restored.
 */
using System;
using UnityEngine;

public class CharacterMotionState_TurnFrontToBack : CharacterMotionState
{
	private float m_turnFactor;
	private float m_turnFactorDelta;

	private GameObject m_turnGameObject;

	private float m_startAngle;

	public CharacterMotionState_TurnFrontToBack(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}
	
	~CharacterMotionState_TurnFrontToBack()
	{
		m_turnGameObject = null;
	}
	
	public override void Enter(System.Object param1, System.Object param2)
	{
		m_character.ChangeDirection(Character.DirectionType.Front);
		m_character.ChangeMotion(Character.MotionType.Lie);

		m_turnFactor = 0;
		m_turnFactorDelta = 3.5f;

		m_turnGameObject = m_character.CurrentDirectionObject;

		m_startAngle = 0;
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

			// If one long frame carries the factor from below 0.5 straight to 1, both the switch
			// and the final reset happen in that frame.
			if(prevTurnFactor < 0.5f && m_turnFactor >= 0.5f)
			{
				m_character.ChangeDirection(Character.DirectionType.Back);
				m_character.ChangeMotion(Character.MotionType.Lie);

				m_turnGameObject = m_character.CurrentDirectionObject;

				m_startAngle = -180.0f;
			}

			if(m_turnFactor >= 1.0f)
			{
				m_character.FrontObject.transform.rotation = Quaternion.identity;
				m_character.BackObject.transform.rotation = Quaternion.identity;
				m_character.LeftObject.transform.rotation = Quaternion.identity;
				m_character.RightObject.transform.rotation = Quaternion.identity;

				m_character.transform.localScale = m_character.DefaultLocalScale;
			}
			else
			{
				// Adds factor times 180 degrees: the front object turns from 0 to 90 over the
				// first half, and then the back object turns from -90 to 0.
				m_turnGameObject.transform.localEulerAngles = new Vector3(0.0f, m_startAngle + Mathf.Clamp01(m_turnFactor) * Mathf.PI * Mathf.Rad2Deg, 0.0f);
			}
		}
	}
}
