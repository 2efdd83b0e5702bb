/*
 * Holds the travel map globe reference for other scripts and drops it when destroyed.
 */
using UnityEngine;

public class TravelMapBackgroundRoot : Base
{
	// scripts
	public TravelMapGlobe m_travelMapGlobe;
	
	public TravelMapBackgroundRoot()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_travelMapGlobe = null;
	}
}
