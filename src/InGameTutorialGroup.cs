using UnityEngine;

/// <summary>
/// A group of tutorial info windows and arrows shown together (GameModeWorldMap.ShowTutorialGroup).
/// The group's object stays active in the scene; its windows and arrows start hidden.
/// </summary>
public class InGameTutorialGroup : Base
{
	public InGameTutorialInfoWindow[] m_infoWindows;
	public PackedSprite[] m_arrows;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_infoWindows = null;
		m_arrows = null;
	}
}
