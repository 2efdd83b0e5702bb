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

	public override void Start()
	{
		base.Start();

		// The skip button joins the top bar's panel, so a window with the focus blocks it as it
		// blocks the bar's own buttons.
		InterfaceManager.Instance.AddButton(InGameRoot.m_inGameTopInterfaceBar.gameObject, InGameTutorialRoot.m_skipButton);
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
