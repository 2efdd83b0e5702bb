using UnityEngine;

/// <summary>
/// Beach destination root: the slush micro-game the drink maker runs and the start-slush prompt
/// shown until the first slush is made.
/// </summary>
public class DestinationTypeBeachRoot : DestinationTypeRoot
{
	public MicroGameSlush m_microGameSlush;
	public GameObject m_startSlushTutorial;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_microGameSlush = null;
		m_startSlushTutorial = null;
	}
	#endregion
}
