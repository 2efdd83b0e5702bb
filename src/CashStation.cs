/*
 * A cash station that turns off highlighting on each customer when the customer arrives and again
 * when a service completes here. The station itself highlights on hover only while it has
 * customers.
 */
using UnityEngine;

public class CashStation : Station
{
	public CashStation()
	{
	}

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_stationType = StationType.Cash;
	}

	public override void CustomerJustArrivedAtThisStation(Customer customer)
	{
		base.CustomerJustArrivedAtThisStation(customer);
		// Set after the base call, so the customer stays unhighlightable whatever the base did.
		customer.IsHighlightable = false;
	}

	public override void JustCompletedServiceOnCustomerThisStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
		base.JustCompletedServiceOnCustomerThisStation(serviceType, customer);
		customer.IsHighlightable = false;
	}
	#endregion

	#region EventHandlers
	public void MouseEnter()
	{
		// With no customers in m_customerOccupants, hovering shows nothing, but MouseExit still
		// clears any highlight.
		if (m_customerOccupants.Count > 0)
		{
			Highlight(true);
		}
	}

	public void MouseExit()
	{
		Highlight(false);
	}
	#endregion


}
