/*
 * Agency map mode: Awake adds Intro and Idle states to the controller that GameMode.Awake creates,
 * and Update forwards each frame to that controller.
 */
using UnityEngine;

public class GameModeAgencyMap : GameMode
{
	protected GameModeAgencyMapState_Intro m_agencyMapStateIntro;
	protected GameModeAgencyMapState_Idle m_agencyMapStateIdle;

	public override void Awake()
	{
		// Must run first, since m_gameStateController is created here.
		base.Awake();
		
		m_agencyMapStateIntro = new GameModeAgencyMapState_Intro("Intro", m_gameStateController);
		m_agencyMapStateIdle = new GameModeAgencyMapState_Idle("Idle", m_gameStateController);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_agencyMapStateIntro = null;
		m_agencyMapStateIdle = null;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Update()
	{
		m_gameStateController.Update();
	}
}
