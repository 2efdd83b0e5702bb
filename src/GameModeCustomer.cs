using UnityEngine;

/// <summary>
/// Per-customer driver a destination game mode attaches to a Customer. The customer's station
/// passes arrivals and completed services on to it, and the customer asks it whether a service
/// may be performed now.
/// </summary>
public class GameModeCustomer : Base
{
	protected Customer m_customer;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_customer = null;
	}
	#endregion

	#region Hooks
	public virtual void JustArrivedAtStation(Station station)
	{
	}

	public virtual void JustCompletedServiceAtStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
	}

	/// <summary>
	/// Every service is allowed unless the game mode says otherwise.
	/// </summary>
	public virtual bool CanCharacterPerformThisServiceAtThisTime(Character characterPerformingService, ServicesManager.ServiceType serviceType, Station station)
	{
		return true;
	}
	#endregion

	#region Properties
	public Customer Customer
	{
		get { return m_customer; }
		set { m_customer = value; }
	}
	#endregion
}
