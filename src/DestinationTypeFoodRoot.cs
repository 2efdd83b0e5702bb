using UnityEngine;

/// <summary>
/// Food destination root: the barista micro-game the coffee station runs and the take-order
/// prompt shown until the first order is taken.
/// </summary>
public class DestinationTypeFoodRoot : DestinationTypeRoot
{
	public MicroGameBarista m_microGameBarista;
	public GameObject m_takeOrderTutorial;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_microGameBarista = null;
		m_takeOrderTutorial = null;
	}
	#endregion
}
