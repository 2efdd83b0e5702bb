using UnityEngine;

/// <summary>
/// World map tutorial stage 6: shows tutorial group 5; Continue goes on to TutorialStage7PlaneFull.
/// </summary>
public class GameModeWorldMapState_TutorialStage6BackToAgency : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage6BackToAgency(string name, GameStateController gameStateController) :
		base(name, gameStateController, 5, "TutorialStage7PlaneFull")
	{
	}
}
