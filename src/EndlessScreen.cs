/*
 * Extends the in-game screen for endless mode. Awake adds "EndlessRoot" to the base list of nodes
 * destroyed on shutdown. The EndlessRoot property finds the scene's root on first use and caches
 * it, and OnDestroy clears that cache.
 */
using UnityEngine;

public class EndlessScreen : InGameScreen 
{
	//*************************************************************
	private EndlessRoot m_endlessRoot;
	/// <summary>
	/// Unity's overloaded == treats a destroyed root as null, so the next access searches the scene
	/// again; it returns null if no EndlessRoot exists.
	/// </summary>
	public EndlessRoot EndlessRoot { get { if(m_endlessRoot == null) { m_endlessRoot = (EndlessRoot)(FindObjectOfType(typeof(EndlessRoot))); } return m_endlessRoot; } }
			
	//*************************************************************
	public EndlessScreen() : base()
	{
	}
	
	//*************************************************************
	public override void Awake()
	{
		base.Awake();

        m_nodesToDestroyOnShutdown.Add("EndlessRoot");
	}
	
	//*************************************************************
	public override void OnDestroy()
	{
		base.OnDestroy();

        m_endlessRoot = null;
	}
}
