using UnityEngine;

/// <summary>
/// The location's service rank goes up one: the new rank is saved on entry and the gathered
/// satisfaction and excitement start again, then the location's rank-up sequence for the new rank
/// plays, one action after another (a dialog waits until it has closed). Then the dialogs.
/// </summary>
public class GameModeWorldMapState_RankUp : GameModeWorldMapState
{
	private GameModeWorldMap.RankUpSequence m_rankUpSequence;
	private int m_actionIndex;
	private WorldMapRankUpDialog m_currentDialog;
	
	public GameModeWorldMapState_RankUp(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}

	public override void Enter(object param1, object param2)
	{
		ProfileManager.PlayerProfile.LocationData locationData = ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation);
		// The rank is earned on entry, so leaving during the sequence keeps it.
		locationData.m_serviceRank = locationData.m_serviceRank + 1;
		RankManager.ResetProgress();
		ProfileManager.Instance.WriteProfiles();
		
		m_rankUpSequence = ((GameModeWorldMap)m_gameMode).GetRankUpSequence(Game.CurrentLocation, locationData.m_serviceRank);
		m_actionIndex = -1;
		m_currentDialog = null;
		
		StartNextAction();
	}

	public override void Exit()
	{
		m_rankUpSequence = null;
		m_currentDialog = null;
	}

	public override void Update()
	{
		// A closed dialog is hidden once its close transition ends.
		if (m_currentDialog != null && !m_currentDialog.gameObject.active)
		{
			StartNextAction();
		}
	}
	
	/// <summary>
	/// A location without a sequence for the new rank plays nothing.
	/// </summary>
	void StartNextAction()
	{
		m_actionIndex++;
		m_currentDialog = null;
		
		if (m_rankUpSequence == null || m_actionIndex >= m_rankUpSequence.m_actions.Length)
		{
			m_gameMode.GameStateController.ChangeState("ShowDialogs", null, null);
			return;
		}
		
		GameModeWorldMap.RankUpAction action = m_rankUpSequence.m_actions[m_actionIndex];
		switch (action.m_actionType)
		{
		case GameModeWorldMap.RankUpActionType.ShowDialog:
			m_currentDialog = action.m_dialog;
			m_currentDialog.ShowRankUpAction(action);
			break;
		}
	}
}
