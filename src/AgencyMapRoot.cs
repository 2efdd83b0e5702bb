using UnityEngine;

/// <summary>
/// Scene object of the "AgencyMap" scene: for each location its agency's career and endless
/// buttons. A career starts with the career tutorial until the profile has seen it (the tutorial
/// goes on to the career's first day), then leads to the location's world map.
/// </summary>
public class AgencyMapRoot : Base
{
	[System.Serializable]
	public class Agency
	{
		public Global.LocationType m_location;
		public UIButton m_careerButton;
		public UIButton m_endlessButton;
	}
	
	public Agency[] m_agencies;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		foreach (Agency agency in m_agencies)
		{
			agency.m_careerButton.SetInputDelegate(ButtonInputDelegate);
			agency.m_endlessButton.SetInputDelegate(ButtonInputDelegate);
		}
		
		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_agencies = null;
	}
	#endregion
	
	/// <summary>
	/// The tapped agency's location becomes the current location before its screen loads, as the
	/// loading screen picks the location's scenes.
	/// </summary>
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		foreach (Agency agency in m_agencies)
		{
			if (pointerInfo.targetObj == agency.m_careerButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				Game.CurrentLocation = agency.m_location;
				
				if (!ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.Career))
				{
					Game.LoadedTutorialFromHowToPlay = false;
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGameTutorial);
				}
				else
				{
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
				}
				return;
			}
			else if (pointerInfo.targetObj == agency.m_endlessButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				Game.CurrentLocation = agency.m_location;
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Endless);
				return;
			}
		}
	}
}
