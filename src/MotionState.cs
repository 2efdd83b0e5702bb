using UnityEngine;

/// <summary>
/// State of a character's motion (idle, walk, sit...); m_character is the MotionController's
/// character.
/// </summary>
public abstract class MotionState : State
{
	protected Character m_character;

	public MotionState(string name, MotionController motionController) : base(name, motionController)
	{
		m_character = motionController.Character;
	}

	~MotionState()
	{
		m_character = null;
	}
}
