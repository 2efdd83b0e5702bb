using UnityEngine;

/// <summary>
/// World map tutorial stage 7: shows tutorial group 6; Continue goes on to TutorialStage8GoTravel.
/// </summary>
public class GameModeWorldMapState_TutorialStage7PlaneFull : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage7PlaneFull(string name, GameStateController gameStateController) :
		base(name, gameStateController, 6, "TutorialStage8GoTravel")
	{
	}
}
