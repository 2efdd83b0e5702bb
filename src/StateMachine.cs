using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds states by name and runs the current one. A change exits the current state and enters the
/// new one with up to two parameters.
/// </summary>
public class StateMachine
{
	object m_parent;
	Dictionary<string, State> m_states;
	State m_currentState;

	public StateMachine(object parent)
	{
		m_parent = parent;
		m_states = new Dictionary<string, State>();
		m_currentState = null;
	}

	~StateMachine()
	{
		m_parent = null;
		m_states = null;
		m_currentState = null;
	}

	/// <summary>
	/// Called by the State constructor; a later state with the same name replaces the earlier one.
	/// </summary>
	public void AddState(State state)
	{
		m_states[state.Name] = state;
	}

	public State GetState(string name)
	{
		State state = null;
		m_states.TryGetValue(name, out state);
		return state;
	}

	public void UpdateStateMachine()
	{
		if (m_currentState != null)
		{
			m_currentState.Update();
		}
	}

	/// <summary>
	/// Changes state unless the machine is already in it or the current state's OkToChangeToState
	/// refuses the new one.
	/// </summary>
	public void ChangeState(string name, object param1 = null, object param2 = null)
	{
		State newState = GetState(name);

		if (newState == m_currentState)
		{
			return;
		}

		if (m_currentState != null && !m_currentState.OkToChangeToState(newState))
		{
			return;
		}

		SwitchTo(newState, param1, param2);
	}

	/// <summary>
	/// Changes state without asking the current state; the current state itself is entered again.
	/// </summary>
	public void ForceChangeState(string name, object param1 = null, object param2 = null)
	{
		State newState = GetState(name);

		SwitchTo(newState, param1, param2);
	}

	void SwitchTo(State newState, object param1, object param2)
	{
		if (m_currentState != null)
		{
			m_currentState.Exit();
		}
		m_currentState = newState;
		m_currentState.Enter(param1, param2);
	}

	#region Properties
	public object Parent
	{
		get { return m_parent; }
	}

	public State CurrentState
	{
		get { return m_currentState; }
	}
	#endregion
}
