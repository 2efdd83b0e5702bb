using UnityEngine;

/// <summary>
/// The location's service rank goes up one: the new rank is saved on entry and the gathered
/// satisfaction and excitement start again. The world map's bars drain to empty while the drain
/// loop plays; then the badge sounds play, the star effect starts and the location's rank-up
/// sequence for the new rank plays, one action after another (a dialog waits until it has closed).
/// Then the dialogs, or, once the last location has reached the last rank, the outro story.
/// </summary>
public class GameModeWorldMapState_RankUp : GameModeWorldMapState
{
	private GameModeWorldMap.RankUpSequence m_rankUpSequence;
	private int m_actionIndex;
	private WorldMapRankUpDialog m_currentDialog;
	private WorldMapRoot m_worldMapRoot;
	private AudioSource m_barDrainLoopAudioSource;
	
	public GameModeWorldMapState_RankUp(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}

	public override void Enter(object param1, object param2)
	{
		ProfileManager.PlayerProfile.LocationData locationData = ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation);
		// The rank is earned on entry, so leaving during the sequence keeps it.
		locationData.m_serviceRank++;
		RankManager.ResetProgress();
		ProfileManager.Instance.WriteProfiles();
		
		m_rankUpSequence = ((GameModeWorldMap)m_gameMode).GetRankUpSequence(Game.CurrentLocation, locationData.m_serviceRank);
		m_actionIndex = -1;
		m_currentDialog = null;
		
		m_worldMapRoot = ((WorldMapScreen)ScreenManager.Instance.CurrentScreen).WorldMapRoot;
		m_worldMapRoot.m_appealBar.SetValue(0.0f, 0.0f, true);
		m_worldMapRoot.m_satisfactionBar.SetValue(0.0f, 0.0f, true);
		m_worldMapRoot.m_excitementBar.SetValue(0.0f, 0.0f, true);
		m_barDrainLoopAudioSource = AudioManager.Instance.PlayLooping(((GameModeWorldMap)m_gameMode).m_barDrainLoopAudioClip, m_worldMapRoot.transform, 1.0f, 1.0f);
		// The loop goes with the world map when it is left during the drain.
		m_barDrainLoopAudioSource.transform.parent = m_worldMapRoot.transform;
	}

	public override void Exit()
	{
		m_rankUpSequence = null;
		m_currentDialog = null;
		m_worldMapRoot = null;
	}

	public override void Update()
	{
		// The sequence starts once the bars have drained.
		if (m_barDrainLoopAudioSource != null)
		{
			if (m_worldMapRoot.m_appealBar.DisplayedValue <= 0.0f && m_worldMapRoot.m_satisfactionBar.DisplayedValue <= 0.0f && m_worldMapRoot.m_excitementBar.DisplayedValue <= 0.0f)
			{
				m_barDrainLoopAudioSource.Stop();
				Object.Destroy(m_barDrainLoopAudioSource.gameObject);
				m_barDrainLoopAudioSource = null;
				
				GameModeWorldMap worldMap = (GameModeWorldMap)m_gameMode;
				AudioManager.Instance.Play(worldMap.m_badgeSpawnAudioClip, m_worldMapRoot.transform);
				AudioManager.Instance.Play(worldMap.m_badgeLandAudioClip, m_worldMapRoot.transform);
				AudioManager.Instance.Play(worldMap.m_badgeFlipAudioClip, m_worldMapRoot.transform);
				AudioManager.Instance.Play(worldMap.m_badgeBuildAudioClip, m_worldMapRoot.transform);
				ParticleSystemManager.Instance.StartSystem(worldMap.m_rankUpStarAddEffect, Vector3.zero, Quaternion.identity, m_worldMapRoot.transform);
				
				StartNextAction();
			}
		}
		// A closed dialog is hidden once its close transition ends.
		else if (m_currentDialog != null && !m_currentDialog.gameObject.active)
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
			// The last location at the last rank ends the game with the outro.
			if (Game.CurrentLocation == Global.LocationType.Location3 && ProfileManager.Instance.CurrentPlayerProfile.GetServiceRank(Game.CurrentLocation) == RankManager.ServiceRank.Worst)
			{
				Game.CurrentStoryType = Global.StoryType.Outro;
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Story, false);
				return;
			}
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
