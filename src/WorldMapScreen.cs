using UnityEngine;

/// <summary>
/// The world map of the current location. It finds the WorldMapRoot of the "WorldMap" scene and
/// starts its game mode with "Intro", which picks a rank-up or the dialogs.
/// </summary>
public class WorldMapScreen : Screen
{
	private WorldMapRoot m_worldMapRoot;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("WorldMapRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_worldMapRoot = null;
	}
	
	public override void Start()
	{
		base.Start();
		
		GameMode.GameStateController.ChangeState("Intro");
	}
	#endregion
	
	/// <summary>
	/// Found on first use and cached; while none is found every access searches again.
	/// </summary>
	public WorldMapRoot WorldMapRoot
	{
		get
		{
			if (m_worldMapRoot == null)
			{
				m_worldMapRoot = FindObjectOfType(typeof(WorldMapRoot)) as WorldMapRoot;
			}
			return m_worldMapRoot;
		}
	}
}
