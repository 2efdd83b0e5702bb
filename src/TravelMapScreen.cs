using UnityEngine;

/// <summary>
/// The travel map: a globe (TravelMapBackgroundRoot of the "TravelMapBackground" scene) turning to
/// the current location's flight destinations, and the interface (TravelMapRoot of the "TravelMap"
/// scene) that shows the destination and its flight, turns the globe and flies there.
/// </summary>
public class TravelMapScreen : Screen
{
	private TravelMapRoot m_travelMapRoot;
	private TravelMapBackgroundRoot m_travelMapBackgroundRoot;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("TravelMapRoot");
		m_nodesToDestroyOnShutdown.Add("TravelMapBackgroundRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_travelMapRoot = null;
		m_travelMapBackgroundRoot = null;
	}
	
	/// <summary>
	/// The globe starts on the location's first destination.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		TravelMapBackgroundRoot.m_travelMapGlobe.ScrollToDestination(Global.GetAvailableFlightDestinationTypeArray()[0], true);
	}
	#endregion
	
	#region Properties
	/// <summary>
	/// Found on first use and cached; while none is found every access searches again.
	/// </summary>
	public TravelMapRoot TravelMapRoot
	{
		get
		{
			if (m_travelMapRoot == null)
			{
				m_travelMapRoot = FindObjectOfType(typeof(TravelMapRoot)) as TravelMapRoot;
			}
			return m_travelMapRoot;
		}
	}
	
	public TravelMapBackgroundRoot TravelMapBackgroundRoot
	{
		get
		{
			if (m_travelMapBackgroundRoot == null)
			{
				m_travelMapBackgroundRoot = FindObjectOfType(typeof(TravelMapBackgroundRoot)) as TravelMapBackgroundRoot;
			}
			return m_travelMapBackgroundRoot;
		}
	}
	#endregion
}
