/*
 * Singleton for posting per-location earnings and endless-mode scores and for syncing
 * leaderboards. It is found in the scene or created on first access.
 */
using UnityEngine;

public class LeaderboardManager : Base
{
	#region Singleton
	static LeaderboardManager m_instance = null; 
	public static LeaderboardManager Instance 
	{ 
		get 
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(LeaderboardManager)) as LeaderboardManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("LeaderboardManager");
					m_instance = gameObject.AddComponent<LeaderboardManager>();
				}
			}
			return m_instance; 
		} 
	}
	
	void OnApplicationQuit() 
	{
		m_instance = null;
	}
	#endregion
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		// Survives scene loads, so the instance found or created once stays valid as screens
		// change.
		DontDestroyOnLoad(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		// Clearing the static lets the next Instance access find or create a fresh manager.
		m_instance = null;
	}
	#endregion
	
	public void PostMoneyEarnedAtLocation(Global.LocationType locationType, int moneyEarned)
	{
	}
	
	public void PostEndlessModeScoreForLocation(Global.LocationType locationType, int score)
	{
		
	}
	
	public void SyncUpLeaderboards()
	{
		
	}
}
