/*
 * A Station that only marks its type as Planning.
 */
using UnityEngine;

public class PlanningStation : Station {
	
	public override void Awake()
	{
		base.Awake();
		m_stationType = StationType.Planning;
	}
	
}
