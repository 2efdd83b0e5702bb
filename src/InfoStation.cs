/*
 * Station tagged as the info type, at which no character may wait before being served, since the
 * override returns false for everyone.
 */
using UnityEngine;

public class InfoStation : Station
{
	#region Initialization Methods
	public override void Awake()
	{
		base.Awake();
		
		m_stationType = StationType.Info;
	}
	#endregion
	
	#region Override Functions
	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}
	#endregion
}
