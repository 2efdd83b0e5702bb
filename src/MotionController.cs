using UnityEngine;

/// <summary>
/// The state machine of a character's motion; the character updates it every frame.
/// </summary>
public class MotionController : StateMachine
{
	Character m_character;

	public MotionController(Character character) : base(character)
	{
		m_character = character;
	}

	~MotionController()
	{
		m_character = null;
	}

	public void Update()
	{
		UpdateStateMachine();
	}

	#region Properties
	public Character Character
	{
		get { return m_character; }
	}
	#endregion
}
