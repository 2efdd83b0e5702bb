/*
 * Plays a front-facing cheer and then returns the character to Idle.
 */
using System;
using UnityEngine;

public class CharacterMotionState_Cheer : CharacterMotionState
{
	public CharacterMotionState_Cheer(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}

	public override void Enter(System.Object param1, System.Object param2)
	{
		m_character.ChangeDirection(Character.DirectionType.Front);
		m_character.ChangeMotion(Character.MotionType.Cheer);
	}

	public override void Exit()
	{

	}

	public override void Update()
	{
		if(m_character.IsCurrentMotionFinished())
		{
			// This runs once the cheer motion reports it has finished, so the cheer plays a single
			// time per entry.
			m_character.MotionController.ForceChangeState("Idle");
		}
	}
}
