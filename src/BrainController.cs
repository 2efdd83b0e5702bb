/*
 * A per-character state machine that advances the current BrainState each Update and forwards
 * mouse presses and releases to it.
 */
using UnityEngine;

public class BrainController : StateMachine
{
	Character m_character;

	public BrainController(Character character) : base(character)
	{
		m_character = character;
	}

	~BrainController()
	{
		m_character = null;
	}

	public void Update()
	{
		UpdateStateMachine();
	}

	public bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		// With no current state, a press reports false and a release does nothing.
		BrainState brainState = (BrainState)CurrentState;
		if (brainState != null)
		{
			return brainState.MousePressed(button, hitPositionOnObject);
		}
		return false;
	}

	public void MouseReleased(int button)
	{
		BrainState brainState = (BrainState)CurrentState;
		if (brainState != null)
		{
			brainState.MouseReleased(button);
		}
	}

	#region Properties
	public Character Character
	{
		get { return m_character; }
	}
	#endregion
}
