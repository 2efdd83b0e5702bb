/*
 * A beach umbrella station that tags itself BeachUmbrella in Awake and does not let characters
 * wait at it before their service.
 */
using UnityEngine;

public class BeachUmbrellaStation : Station
{
	public BeachUmbrellaStation()
	{
	}

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_stationType = StationType.BeachUmbrella;
	}

	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}
	#endregion
}
