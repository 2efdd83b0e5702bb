/*
 * Runs a table where customers sit. It shows the satisfaction display while at least one customer
 * is an occupant and hides it when the last customer leaves. Customers at the table are set not
 * highlightable, both when they arrive and after each completed service. The
 * SatisfactionController property must be assigned before any customer is added.
 */
using UnityEngine;

public class FoodTableStation : Station
{
	public override void Awake()
	{
		base.Awake();
		this.m_stationType = Station.StationType.FoodTable;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_satisfactionController = null;
	}

	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}

	public override void CustomerJustArrivedAtThisStation(Customer customer)
	{
		base.CustomerJustArrivedAtThisStation(customer);
		customer.IsHighlightable = false;
	}

	public override void JustCompletedServiceOnCustomerThisStation(ServicesManager.ServiceType serviceType, Customer customer)
	{
		base.JustCompletedServiceOnCustomerThisStation(serviceType, customer);
		customer.IsHighlightable = false;
	}

	public void MouseEnter()
	{
	}

	public void MouseExit()
	{
	}

	public override bool AddOccupant(Character character)
	{
		if (!base.AddOccupant(character))
		{
			return false;
		}
		// The occupant must first be accepted by the base class. A count of 1 means this is the
		// first customer, who starts the display at 0.5. Customers who join later do not reset it.
		if (character is Customer && this.m_customerOccupants.Count == 1)
		{
			this.m_satisfactionController.SetSatisfaction(0.5f);
			this.m_satisfactionController.Show();
		}
		return true;
	}

	public override void RemoveOccupant(Character character)
	{
		base.RemoveOccupant(character);
		if (character is Customer && this.m_customerOccupants.Count == 0)
		{
			this.m_satisfactionController.Hide();
		}
	}

	public SatisfactionController SatisfactionController
	{
		get
		{
			return this.m_satisfactionController;
		}
		set
		{
			this.m_satisfactionController = value;
		}
	}

	private SatisfactionController m_satisfactionController;
}
