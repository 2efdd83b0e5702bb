using UnityEngine;

/// <summary>
/// The travel map's top bar: the name of the destination the globe shows.
/// </summary>
public class TravelMapTopInterfaceBar : Window
{
	public BMTextMesh m_headerLabel;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_headerLabel = null;
	}
	
	/// <summary>
	/// The name changes at once, snapped or not.
	/// </summary>
	public void ShowHeader(Global.FlightDestinationType flightDestination, bool snap)
	{
		m_headerLabel.Text = Global.GetFlightDestinationNameString(flightDestination);
	}
}
