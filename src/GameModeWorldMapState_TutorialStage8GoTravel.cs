using UnityEngine;

/// <summary>
/// World map tutorial stage 8, the last: shows tutorial group 7; Continue hides it, remembers the
/// tutorial as seen and leaves the map to its buttons.
/// </summary>
public class GameModeWorldMapState_TutorialStage8GoTravel : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage8GoTravel(string name, GameStateController gameStateController) :
		base(name, gameStateController, 7, "Idle")
	{
	}
	
	protected override void Continue()
	{
		((GameModeWorldMap)m_gameMode).ShowTutorialGroup(null, false);
		
		ProfileManager.Instance.CurrentPlayerProfile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);
		ProfileManager.Instance.WriteProfiles();
		
		base.Continue();
	}
}
