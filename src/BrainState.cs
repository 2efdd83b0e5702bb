/*
 * The abstract base for a character's brain states, with empty Enter, Exit and Update methods. By
 * default it ignores mouse input and accepts any state change.
 */
using UnityEngine;

public abstract class BrainState : State
{
	protected Character m_character;

	public BrainState(string name, BrainController brainController) : base(name, brainController)
	{
		// Requires the controller's Parent to be a Character; the cast throws otherwise.
		m_character = (Character)brainController.Parent;
	}

	~BrainState()
	{
		m_character = null;
	}

	#region Base
	public override void Enter(object param1, object param2)
	{
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
	}
	#endregion

	/// <summary>
	/// Returning false tells the caller the press was not taken.
	/// </summary>
	public virtual bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		return false;
	}

	public virtual void MouseReleased(int button)
	{
	}

	public override bool OkToChangeToState(State newState)
	{
		return true;
	}
}
