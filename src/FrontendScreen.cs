using UnityEngine;

/// <summary>
/// The title screen. Its scene root (FrontendRoot) holds the title menu and its dialogs.
/// </summary>
public class FrontendScreen : Screen
{
	private FrontendRoot m_frontendRoot;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		AudioClip musicTrack = null;
		if (FrontendRoot != null)
		{
			musicTrack = FrontendRoot.GetMusicTrack();
		}
		
		if (musicTrack != null)
		{
			AudioManager.Instance.ChangeMusicTrack(musicTrack, false);
		}
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("FrontendRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_frontendRoot = null;
	}
	
	public override void Start()
	{
		base.Start();
		
		// The title shows the name of the profile selected when the game was last left. Without
		// a loaded frontend scene there is no root.
		if (FrontendRoot != null)
		{
			FrontendRoot.m_frontendTitleScreen.PlayerProfileChanged();
		}
	}
	#endregion
	
	/// <summary>
	/// Found on first use and cached; while none is found every access searches again.
	/// </summary>
	public FrontendRoot FrontendRoot
	{
		get
		{
			if (m_frontendRoot == null)
			{
				m_frontendRoot = FindObjectOfType(typeof(FrontendRoot)) as FrontendRoot;
			}
			return m_frontendRoot;
		}
	}
}
