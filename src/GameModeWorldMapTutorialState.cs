using UnityEngine;

/// <summary>
/// A stage of the world map's tutorial: it shows its tutorial group of the WorldMapRoot (modal)
/// and, when an info window's Continue is tapped, closes the group's windows and goes on to the
/// next stage.
/// </summary>
public abstract class GameModeWorldMapTutorialState : GameModeWorldMapState
{
	private int m_groupIndex;
	private string m_nextStateName;
	private InGameTutorialGroup m_group;
	
	public GameModeWorldMapTutorialState(string name, GameStateController gameStateController, int groupIndex, string nextStateName) :
		base(name, gameStateController)
	{
		m_groupIndex = groupIndex;
		m_nextStateName = nextStateName;
	}

	public override void Enter(object param1, object param2)
	{
		WorldMapRoot worldMapRoot = ((WorldMapScreen)ScreenManager.Instance.CurrentScreen).WorldMapRoot;
		m_group = worldMapRoot.m_tutorialGroups[m_groupIndex];
		
		// Showing a group hides the one before it.
		((GameModeWorldMap)m_gameMode).ShowTutorialGroup(m_group, true);
		
		foreach (InGameTutorialInfoWindow infoWindow in m_group.m_infoWindows)
		{
			infoWindow.m_continueButton.SetInputDelegate(ContinueButtonInputDelegate);
		}
	}

	public override void Exit()
	{
		m_group = null;
	}

	public override void Update()
	{
	}
	
	/// <summary>
	/// Goes on to the next stage; the last stage overrides it to end the tutorial.
	/// </summary>
	protected virtual void Continue()
	{
		m_gameMode.GameStateController.ChangeState(m_nextStateName, null, null);
	}
	
	void ContinueButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			
			// Each window took the focus as it was shown, and only the top one gives it back, so
			// they close last shown first.
			for (int i = m_group.m_infoWindows.Length - 1; i >= 0; i--)
			{
				m_group.m_infoWindows[i].CloseWindow();
			}
			
			Continue();
		}
	}
}
