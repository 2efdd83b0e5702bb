using UnityEngine;

/// <summary>
/// The agency map: one agency for each location. Its scene root (AgencyMapRoot) holds the
/// buttons that lead to a location's career and endless mode.
/// </summary>
public class AgencyMapScreen : Screen
{
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("AgencyMapRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	/// <summary>
	/// The agency map's intro has nothing to wait for, so the mode goes on to Idle at once.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		GameMode.GameStateController.ChangeState("Intro");
		GameMode.GameStateController.ChangeState("Idle");
	}
	#endregion
}
