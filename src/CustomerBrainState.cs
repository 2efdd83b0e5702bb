/*
 * Base for customer brain states: stores the owning character cast to Customer, so that character
 * must be a Customer.
 */
using UnityEngine;

public abstract class CustomerBrainState : BrainState
{
	protected Customer m_customer;
	
	public CustomerBrainState(string name, BrainController brainController) : base(name, brainController)
	{
		m_customer = (Customer)brainController.Character;
	}
	
	~CustomerBrainState()
	{
		m_customer = null;
	}
}
