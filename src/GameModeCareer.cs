/*
 * Career mode: Awake creates four states on the shared controller, Update ticks it each frame, and
 * score and life changes go to the top interface bar of the current in-game screen.
 */
using UnityEngine;

public class GameModeCareer : GameMode
{
	protected GameModeCareerState_Intro m_careerStateIntro;
	protected GameModeCareerState_InGame m_careerStateInGame;
	protected GameModeCareerState_GameOver m_careerStateGameOver;
	protected GameModeCareerState_Failed m_careerStateFailed;
	
	public override void Awake()
	{
		// Creates m_gameStateController, which the states below need.
		base.Awake();
		
		m_careerStateIntro = new GameModeCareerState_Intro("Intro", m_gameStateController);
		m_careerStateInGame = new GameModeCareerState_InGame("InGame", m_gameStateController);
		m_careerStateGameOver = new GameModeCareerState_GameOver("GameOver", m_gameStateController);
		m_careerStateFailed = new GameModeCareerState_Failed("Failed", m_gameStateController);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_careerStateIntro = null;
		m_careerStateInGame = null;
		m_careerStateGameOver = null;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Update()
	{
		m_gameStateController.Update();
	}

	public override void AddToScore(int value)
	{
		// Needs the current screen to be an InGameScreen; otherwise the as cast gives null and
		// reading InGameRoot throws.
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
		inGameRoot.m_inGameTopInterfaceBar.AddToScore(value);
	}

	public override void LoseLife(GameObject fromGameObject)
	{
		InGameRoot inGameRoot = (ScreenManager.Instance.CurrentScreen as InGameScreen).InGameRoot;
		inGameRoot.m_inGameTopInterfaceBar.LoseLife(fromGameObject);
	}
}
