using UnityEngine;

/// <summary>
/// One named state of a StateMachine. Constructing a state registers it with its machine under its
/// name, so ChangeState can find it by that name.
/// </summary>
public abstract class State
{
	protected string m_name;
	protected StateMachine m_stateMachine;

	public State(string name, StateMachine stateMachine)
	{
		m_name = name;
		m_stateMachine = stateMachine;
		m_stateMachine.AddState(this);
	}

	~State()
	{
		m_stateMachine = null;
	}

	#region Virtual Methods
	public virtual void Enter(object param1, object param2)
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Asked by ChangeState before leaving this state; false keeps the machine in this state.
	/// ForceChangeState does not ask.
	/// </summary>
	public virtual bool OkToChangeToState(State newState)
	{
		return true;
	}
	#endregion

	#region Properties
	public string Name
	{
		get { return m_name; }
	}
	#endregion
}
