using UnityEngine;

/// <summary>
/// Scene object of the "TravelMap" scene: the top bar, the interface screen, and the destination
/// type (the kind of stage) of each flight destination, indexed by the flight destination.
/// </summary>
public class TravelMapRoot : Base
{
	public TravelMapTopInterfaceBar m_travelMapTopInterfaceBar;
	public TravelMapInterfaceScreen m_travelMapInterfaceScreen;
	public Global.DestinationType[] m_destinationTypes;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_travelMapTopInterfaceBar = null;
		m_travelMapInterfaceScreen = null;
		m_destinationTypes = null;
	}
}
