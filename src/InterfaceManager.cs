/*
 * Keeps groups of buttons, keyed by their owning GameObject, and enables only the group on top of
 * a focus stack. AddGameObject or AddButton registers a group and disables its child buttons.
 * PushFocus disables the current top and enables the pushed group; PopFocus removes the top and
 * re-enables the one beneath. The instance is found in the scene or created on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterfaceManager : Base
{
	#region Singleton
	static InterfaceManager m_instance = null; 
	public static InterfaceManager Instance 
	{ 
		get 
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(InterfaceManager)) as InterfaceManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("InterfaceManager");
					m_instance = gameObject.AddComponent<InterfaceManager>();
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
	
	#region Member Variables
	/// <summary>
	/// Keyed by GameObject.GetHashCode(), so each GameObject has at most one panel and repeat
	/// registrations are ignored.
	/// </summary>
	Dictionary<int, Panel> m_panels;
	/// <summary>
	/// The last element is the top of the focus stack.
	/// </summary>
	List<Panel> m_focusStack;
	#endregion
	
	private class Panel
	{
		public GameObject m_gameObject;
		public List<UIButton> m_controls;
		
		~Panel()
		{
			m_gameObject = null;
			m_controls = null;
		}
	}
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_panels = new Dictionary<int, Panel>();
		m_focusStack = new List<Panel>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_panels = null;
		m_focusStack = null;
		m_instance = null;
	}
	#endregion
	
	#region Panel Methods
	public void AddGameObject(GameObject gameObject)
	{
		int hash = gameObject.GetHashCode();

		if (m_panels.ContainsKey(hash) == false)
		{
			Panel panel = new Panel();
			panel.m_gameObject = gameObject;
			panel.m_controls = new List<UIButton>();

			// Child buttons start disabled and stay so until a push, or a pop that uncovers this
			// panel, activates it.
			UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();
			foreach (UIButton button in buttons)
			{
				button.controlIsEnabled = false;
				panel.m_controls.Add(button);
			}
			

			m_panels.Add(hash, panel);
		}
	}
	public void AddButton(GameObject gameObject, UIButton button)
	{
		int gameObjectHash = gameObject.GetHashCode();
		
		// Ensures the panel exists first. The button need not be a child, and it keeps its current
		// enabled state until the panel is next activated or deactivated.
		AddGameObject(gameObject);
		
		Panel panel;
		if(m_panels.TryGetValue(gameObjectHash, out panel))
		{
			if(panel.m_controls.Contains(button) == false)
			{
				panel.m_controls.Add(button);
			}
		}	
	}
	
	public void PushFocus(GameObject gameObject)
	{
		if(m_focusStack.Count > 0)
		{
			DeactivatePanel(m_focusStack[m_focusStack.Count-1]);
		}
	
		int hash = gameObject.GetHashCode();
		Panel panel;
		if(m_panels.TryGetValue(hash, out panel))
		{	
			// Remove then Add moves an already stacked panel to the top instead of duplicating it.
			// An unregistered object leaves the stack as it is, but the old top stays disabled.
			m_focusStack.Remove(panel);
			m_focusStack.Add(panel);

			ActivatePanel(panel);
		}
	}
	public void PopFocus(GameObject gameObject)
	{
		if(m_focusStack.Count <= 0)
		{
			return;
		}
		
		int gameObjectHash = gameObject.GetHashCode();

		// Only the top panel can be popped; a call for any other object does nothing.
		if(gameObjectHash != m_focusStack[m_focusStack.Count-1].m_gameObject.GetHashCode())
		{
			return;
		}

        DeactivatePanel(m_focusStack[m_focusStack.Count-1]);
		m_focusStack.RemoveAt(m_focusStack.Count-1);
		
		if(m_focusStack.Count <= 0)
		{
			return;
		}
		
		ActivatePanel(m_focusStack[m_focusStack.Count-1]);
	}
	public bool HasTopFocus(GameObject gameObject)
	{
		if(m_focusStack.Count <= 0)
		{
			return false;
		}
		
		int gameObjectHash = gameObject.GetHashCode();
		
		Panel panel;
		if(m_panels.TryGetValue(gameObjectHash, out panel))
		{
			if(m_focusStack[m_focusStack.Count-1] == panel)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void ActivatePanel(Panel panel)
	{
		foreach(UIButton button in panel.m_controls)
		{
			button.controlIsEnabled = true;
		}
	}
	void DeactivatePanel(Panel panel)
	{
		foreach(UIButton button in panel.m_controls)
		{
			button.controlIsEnabled = false;
		}
	}
	#endregion
	
	public static bool DoesWindowAlreadyHaveFocus
	{
		get
		{
			// True once two or more panels are on the focus stack.
			return Instance.m_focusStack.Count > 1;
		}
	}
	
}
