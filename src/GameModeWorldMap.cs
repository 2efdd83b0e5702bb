/*
 * Runs the world map mode: Awake builds the Intro, Idle, RankUp and ShowDialogs states plus eight
 * tutorial states on the shared controller, and Update ticks that controller every frame.
 * Inspector data in m_rankUpLocations maps each location to rank-up sequences of dialog actions,
 * and GetRankUpSequence looks them up. ShowTutorialGroup keeps one tutorial group visible at a
 * time, hiding the previous group before it shows the new group's windows and arrows. The audio
 * clips and the star effect are exposed as inspector fields.
 */
using UnityEngine;

public class GameModeWorldMap : GameMode
{
	/// <summary>
	/// One step of a rank-up sequence. RankUpActionType has only ShowDialog, so every action
	/// describes a dialog: a header, two body strings and up to two image animations, whose names
	/// default to "default" and frames to -1.
	/// </summary>
	[System.Serializable]
	public class RankUpAction
	{	
		public GameModeWorldMap.RankUpActionType m_actionType;
		public WorldMapRankUpDialog m_dialog;
		public string m_headerString = string.Empty;
		public string m_body1String = string.Empty;
		public string m_body2String = string.Empty;
		public string m_imageAnimationName = "default";
		public int m_imageAnimationFrame = -1;
		public string m_imageAnimationName2 = "default";
		public int m_imageAnimationFrame2 = -1;
		
		~RankUpAction()
		{
			m_dialog = null;
			m_headerString = null;
			m_body1String = null;
			m_body2String = null;
			m_imageAnimationName = null;
			m_imageAnimationName2 = null;
		}
	}
	
	[System.Serializable]
	public class RankUpSequence
	{
		/// <summary>
		/// The rank this sequence plays for, matched against the rank passed to GetRankUpSequence.
		/// </summary>
		public RankManager.ServiceRank m_newRank;
		public RankUpAction[] m_actions;
		
		~RankUpSequence()
		{
			m_actions = null;
		}
	}
	
	[System.Serializable]
	public class RankUpLocation
	{
		public Global.LocationType m_location;
		public RankUpSequence[] m_rankUpSequences;
	}
	
	public enum RankUpActionType
	{	
		ShowDialog
	}
	
	public RankUpLocation[] m_rankUpLocations;
	public GameObject m_rankUpStarAddEffect;
	
	public AudioClip m_barDrainLoopAudioClip;
	public AudioClip m_badgeSpawnAudioClip;
	public AudioClip m_badgeLandAudioClip;
	public AudioClip m_badgeFlipAudioClip;
	public AudioClip m_badgeBuildAudioClip;
	
	protected GameModeWorldMapState_Intro m_worldMapStateIntro;
	protected GameModeWorldMapState_Idle m_worldMapStateIdle;
	protected GameModeWorldMapState_RankUp m_worldMapStateRankUp;
	protected GameModeWorldMapState_ShowDialogs m_worldMapStateShowDialogs;
	
	// tutorial states
	protected GameModeWorldMapState_TutorialStage1ExplainBars m_worldMapStateTutorialStage1ExplainBars;
	protected GameModeWorldMapState_TutorialStage2ExplainAgencyButton m_worldMapStateTutorialStage2ExplainAgencyButton;
	protected GameModeWorldMapState_TutorialStage3MoneyEarned m_worldMapStateTutorialStage3MoneyEarned;
	protected GameModeWorldMapState_TutorialStage4ExplainShoppingButton m_worldMapStateTutorialStage4ExplainShoppingButton;
	protected GameModeWorldMapState_TutorialStage5ExplainSatisfaction m_worldMapStateTutorialStage5ExplainSatisfaction;
	protected GameModeWorldMapState_TutorialStage6BackToAgency m_worldMapStateTutorialStage6BackToAgency;
	protected GameModeWorldMapState_TutorialStage7PlaneFull m_worldMapStateTutorialStage7PlaneFull;
	protected GameModeWorldMapState_TutorialStage8GoTravel m_worldMapStateTutorialStage8GoTravel;
	
	/// <summary>
	/// Remembered so that the next ShowTutorialGroup call can hide it.
	/// </summary>
	private InGameTutorialGroup m_currentTutorialGroup;
	
	public override void Awake()
	{	
		base.Awake();
		
		m_worldMapStateIntro = new GameModeWorldMapState_Intro("Intro", m_gameStateController);
		m_worldMapStateIdle = new GameModeWorldMapState_Idle("Idle", m_gameStateController);
		m_worldMapStateRankUp = new GameModeWorldMapState_RankUp("RankUp", m_gameStateController);
		m_worldMapStateShowDialogs = new GameModeWorldMapState_ShowDialogs("ShowDialogs", m_gameStateController);
		
		// tutorial states
		m_worldMapStateTutorialStage1ExplainBars = new GameModeWorldMapState_TutorialStage1ExplainBars("TutorialStage1ExplainBars", m_gameStateController);
		m_worldMapStateTutorialStage2ExplainAgencyButton = new GameModeWorldMapState_TutorialStage2ExplainAgencyButton("TutorialStage2ExplainAgencyButton", m_gameStateController);
		m_worldMapStateTutorialStage3MoneyEarned = new GameModeWorldMapState_TutorialStage3MoneyEarned("TutorialStage3MoneyEarned", m_gameStateController);
		m_worldMapStateTutorialStage4ExplainShoppingButton = new GameModeWorldMapState_TutorialStage4ExplainShoppingButton("TutorialStage4ExplainShoppingButton", m_gameStateController);
		m_worldMapStateTutorialStage5ExplainSatisfaction = new GameModeWorldMapState_TutorialStage5ExplainSatisfaction("TutorialStage5ExplainSatisfaction", m_gameStateController);
		m_worldMapStateTutorialStage6BackToAgency = new GameModeWorldMapState_TutorialStage6BackToAgency("TutorialStage6BackToAgency", m_gameStateController);
		m_worldMapStateTutorialStage7PlaneFull = new GameModeWorldMapState_TutorialStage7PlaneFull("TutorialStage7PlaneFull", m_gameStateController);
		m_worldMapStateTutorialStage8GoTravel = new GameModeWorldMapState_TutorialStage8GoTravel("TutorialStage8GoTravel", m_gameStateController);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_rankUpLocations = null;
		m_rankUpStarAddEffect = null;
		
		m_barDrainLoopAudioClip = null;
		m_badgeSpawnAudioClip = null;
		m_badgeLandAudioClip = null;
		m_badgeFlipAudioClip = null;
		m_badgeBuildAudioClip = null;
		
		m_worldMapStateIntro = null;
		m_worldMapStateIdle = null;
		m_worldMapStateRankUp = null;
		m_worldMapStateShowDialogs = null;
	}

	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Update()
	{
		m_gameStateController.Update();
	}
	
	public RankUpSequence GetRankUpSequence(Global.LocationType location, RankManager.ServiceRank serviceRank)
	{
		// The search does not stop at the first matching location. If two entries share a location
		// and the first lacks the rank, the second is also searched. The first match found wins.
		foreach (RankUpLocation rankUpLocation in m_rankUpLocations)
		{
			if (rankUpLocation.m_location == location)
			{
				foreach (RankUpSequence rankUpSequence in rankUpLocation.m_rankUpSequences)
				{
					if (rankUpSequence.m_newRank == serviceRank)
					{
						return rankUpSequence;
					}
				}
			}
		}
		
		// Reached when no location entry holds a sequence for the given rank.
		return null;
	}
	
	public void ShowTutorialGroup(InGameTutorialGroup group, bool modal)
	{
		// hide existing group
		if (m_currentTutorialGroup)
		{
			// Deactivates the whole hierarchy, including the info windows and arrows shown
			// earlier. Passing a null group therefore just clears the screen.
			m_currentTutorialGroup.gameObject.SetActiveRecursively(false);
		}
		
		m_currentTutorialGroup = group;
		
		if (m_currentTutorialGroup != null)
		{
			foreach (InGameTutorialInfoWindow infoWindow in m_currentTutorialGroup.m_infoWindows)
			{
				// Each window is shown with the same modal flag.
				infoWindow.ShowWindow(modal);
			}
			
			foreach (PackedSprite arrow in m_currentTutorialGroup.m_arrows)
			{
				arrow.gameObject.SetActiveRecursively(true);
			}
		}
	}
}
