using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the screens. A screen lives on its own object made by the ScreenManager; its scene
/// roots are named in m_nodesToDestroyOnShutdown and destroyed with it when it shuts down.
/// </summary>
public class Screen : Base
{
	#region Member Variables
	protected List<string> m_nodesToDestroyOnShutdown = new List<string>();
	
	private GameMode m_gameMode;
	#endregion
	
	#region Initialization
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_gameMode = null;
	}
	#endregion
	
	/// <summary>
	/// Destroys the scene roots named in m_nodesToDestroyOnShutdown (found by name) and then the
	/// screen itself.
	/// </summary>
	public virtual void Shutdown()
	{
		foreach (string nodeName in m_nodesToDestroyOnShutdown)
		{
			GameObject node = GameObject.Find(nodeName);
			if (node != null)
			{
				Destroy(node);
			}
		}
		m_nodesToDestroyOnShutdown.Clear();
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The game mode loaded with the screen's scenes; looked up on first use and cached.
	/// </summary>
	public GameMode GameMode
	{
		get
		{
			if (m_gameMode == null)
			{
				m_gameMode = FindObjectOfType(typeof(GameMode)) as GameMode;
			}
			return m_gameMode;
		}
	}
}
