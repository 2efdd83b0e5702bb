/*
 * Marks this station as the tickets type once the base Awake has run.
 */
using UnityEngine;

public class TicketsStation : Station
{
	public TicketsStation()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_stationType = Station.StationType.Tickets;
	}
}
