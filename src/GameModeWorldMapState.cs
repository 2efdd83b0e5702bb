/*
 * Defines the world map's entry and resting states. Intro decides on entry whether to go straight
 * to RankUp or to ShowDialogs, based on the profile data for the current location and the three
 * rank progress values. Idle does nothing on entry, exit or update.
 */
using UnityEngine;

public abstract class GameModeWorldMapState : GameState
{
	public GameModeWorldMapState(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
}

//------------------------------------------------------------
// GameModeWorldMapState_Intro
//------------------------------------------------------------
public class GameModeWorldMapState_Intro : GameModeWorldMapState
{	
	public GameModeWorldMapState_Intro(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}

	public override void Enter(object param1, object param2)
	{ 
		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		ProfileManager.PlayerProfile.LocationData locationData = playerProfile.GetLocationData(Game.CurrentLocation);
	  
		// Ranks that are not below Worst in enum order skip the progress check and go straight to
		// ShowDialogs.
		if (locationData.m_serviceRank < RankManager.ServiceRank.Worst)
		{
			float appealProgress = RankManager.GetAppealProgress();
		    float satisfactionProgress = RankManager.GetSatisfactionProgress();
		    float excitementProgress = RankManager.GetExcitementProgress();
			// All three values must reach 1.0; for example, progress of 1.0, 1.0 and 0.9 leads to
			// ShowDialogs.
			if (appealProgress >= 1.0f && satisfactionProgress >= 1.0f && excitementProgress >= 1.0f)
		    {
				m_gameMode.GameStateController.ChangeState("RankUp", null, null);
		    }
		    else
		    {
			    m_gameMode.GameStateController.ChangeState("ShowDialogs", null, null);
		    }
		}
		else
		{
			m_gameMode.GameStateController.ChangeState("ShowDialogs", null, null);
		}
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
	}
}

//------------------------------------------------------------
// GameModeWorldMapState_Idle
//------------------------------------------------------------
public class GameModeWorldMapState_Idle : GameModeWorldMapState
{	
	public GameModeWorldMapState_Idle(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{	
	}
	
	public override void Exit()
	{
	}

	/// <summary>
	/// Idle has no per-frame logic, so leaving it takes a ChangeState call made from outside this
	/// class.
	/// </summary>
	public override void Update()
	{
	}
}
