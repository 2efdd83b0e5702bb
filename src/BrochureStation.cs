/*
 * A station that only sets its type to Brochure in Awake.
 */
using UnityEngine;

public class BrochureStation : Station
{
	public BrochureStation()
	{
	}

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_stationType = StationType.Brochure;
	}
	#endregion
}
