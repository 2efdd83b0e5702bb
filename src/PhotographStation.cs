/*
 * A Station of type Photograph where characters cannot wait before being served; showing a
 * micro-game is left to the base class.
 */
using UnityEngine;

public class PhotographStation : Station
{
	public override void Awake()
	{
		base.Awake();
		m_stationType = StationType.Photograph;
	}
	
	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}
	
	public override void ShowMicroGame(BaseMicroGame baseMicroGame, Customer customer)
	{
		base.ShowMicroGame(baseMicroGame, customer);
	}
		
}
