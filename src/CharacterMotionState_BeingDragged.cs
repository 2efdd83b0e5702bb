/*
 * Motion state for a dragged character: on entry it faces front and starts the drag motion, and it
 * ends only when something else changes the state.
 */
using System;
using UnityEngine;

public class CharacterMotionState_BeingDragged : CharacterMotionState
{
	public CharacterMotionState_BeingDragged(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}

	public override void Enter(System.Object param1, System.Object param2)
	{
		m_character.ChangeDirection(Character.DirectionType.Front);
		m_character.ChangeMotion(Character.MotionType.DraggedStart);
	}

	public override void Exit()
	{

	}

	public override void Update()
	{

	}
}
