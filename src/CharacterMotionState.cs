/*
 * Shared base for character motion states; adds nothing to MotionState.
 */
using UnityEngine;

public abstract class CharacterMotionState : MotionState
{
	public CharacterMotionState(string name, MotionController motionController) 
	: base(name, motionController)
	{ 

	}
}
