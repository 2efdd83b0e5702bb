using UnityEngine;

public class InGameTutorialScreen : InGameScreen
{
	InGameTutorialRoot m_inGameTutorialRoot;

	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_nodesToDestroyOnShutdown.Add("InGameTutorialRoot");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_inGameTutorialRoot = null;
	}
	#endregion
	
	public InGameTutorialRoot InGameTutorialRoot
	{
		get
		{
			// Resolved lazily on first access and cached, because the tutorial root arrives in a
			// separately loaded scene.
			if(m_inGameTutorialRoot == null)
			{
				m_inGameTutorialRoot = FindObjectOfType(typeof(InGameTutorialRoot)) as InGameTutorialRoot;
			}
		
			return m_inGameTutorialRoot;
		}
	}
}
